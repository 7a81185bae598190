/*
 * Fades a full-screen renderer's alpha between opaque and transparent on each physics step. Start
 * makes it opaque black and begins fading in. Out and FadeOutAndLoad raise alpha instead, and once
 * a fade-out that requests a load passes 1, FadeFinishedSignal fires once. Initialize must run
 * before that signal can be dispatched.
 */
using System;
using Assets.Scripts._Views.Signals;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace Assets.Scripts._Views.UIs.Core
{
  public class FadeUI : View
  {
    private Boolean _fadeIn;
    private Boolean _fadeOut;

    public Boolean IsFadeOut;
    public Boolean LoadLevel;
    public Boolean Exit;
    public Boolean ResetObjects;
    public String LevelToLoad;
    private Single _fadeInDelay;
    private Single _alpha = 1f;

    public Single Alpha
    {
      get
      {
        return _alpha;
      }
      set
      {
        _alpha = value;
      }
    }

    public FadeFinishedSignal FadeFinishedSignal { get; set; }

    public void Initialize()
    {
      FadeFinishedSignal = new FadeFinishedSignal();
    }
    
    protected override void OnDestroy()
    {
      base.OnDestroy();
      FadeFinishedSignal = null;
    }

    protected override void Start()
    {
      _fadeIn = true;
      _fadeOut = false;
      IsFadeOut = false;
      LoadLevel = false;
      Exit = false;
      ResetObjects = false;
      _alpha = 1f;
      GetComponent<Renderer>().material.color = new Color(0f, 0f, 0f, 1f);

      base.Start();
    }

    private void FixedUpdate()
    {
      if (_fadeOut)
      {
        // Lerping toward 1.1 rather than 1 lets alpha exceed 1 and trigger the load check; with a
        // 0.02 step, t is 0.24, so alpha 0 becomes 0.264 after one step.
        _alpha = Mathf.Lerp(_alpha, 1.1f, 12f * Time.deltaTime);
      }

      if (LoadLevel && _alpha > 1)
      {        
        LoadLevel = false;
        FadeFinishedSignal.Dispatch();
      }

      if (_fadeInDelay > 0f)
      {
        _fadeInDelay -= Time.deltaTime;
      }

      // After the 0.5 set by ResetFade, the delay drops below zero and the fade-in resumes.
      if (_fadeInDelay < 0)
      {
        _fadeOut = false;
        _fadeIn = true;
        _fadeInDelay = 0f;
      }

      if (_fadeIn)
      {
        // The target of -0.1 lets alpha pass below zero, which ends the fade-in.
        _alpha = Mathf.Lerp(_alpha, -0.1f, 5f * Time.deltaTime);
      }

      if (_alpha < 0f)
      {
        _fadeIn = false;
      }

      // From here on the tint is white, so only alpha changes how much of the texture shows.
      GetComponent<Renderer>().material.color = new Color(1.0f, 1.0f, 1.0f, _alpha);
    }

    public void In()
    {
      _fadeIn = true;
      _fadeOut = false;
    }

    public void Out()
    {
      // A fade-out only starts from a fully transparent screen.
      if (Alpha <= 0.0f)
      {
        _fadeOut = true;
      }
    }
    
    public void FadeOutAndLoad(String levelToLoad, String fadeTexture)
    {
      // The texture is loaded from Resources under FadeTextures; LevelToLoad is only stored here.
      GetComponent<Renderer>().material.mainTexture = Resources.Load<Texture2D>("FadeTextures/" + fadeTexture);
      SetPosition();
      LevelToLoad = levelToLoad;
      LoadLevel = true;
      _fadeOut = true;
      _fadeIn = false;
    }

    public void ResetFade()
    {
      _fadeInDelay = 0.5f;
      SetPosition();
    }

    private void SetPosition()
    {
      // Moves to the position of the object with this name when it exists; otherwise the position
      // stays as it is.
      var main = GameObject.Find("1_Cam_Background");
      if (main != null)
      {
        transform.position = main.transform.position;
      }
    }
  }
}
