/*
 * Fades the renderers of all child CounterNumbers and of the child named "Dot" from opaque to
 * transparent. StartFade sets a shared alpha to 1 and each Update lowers it. StopFade cancels the
 * fade and restores full opacity. Initialize must run first so both lookups are filled.
 */
using Assets.Slot_Assets.Scripts.Mechanics;
using UnityEngine;
using UniExtensions;

public class FadeLabels : MonoBehaviour
{
    private CounterNumber[] _numbers;
    private GameObject _dot;
    private float _alpha;
    private bool _isStarted;

    public void Initialize()
    {
        _numbers = GetComponentsInChildren<CounterNumber>();
        _dot = gameObject.FindChild("Dot");
    }

    private void Update()
    {
        if (_isStarted)
        {
            // Alpha falls by 0.5 per second, so 1 reaches 0 in two seconds. The last frame clamps
            // it to 0 and still writes that value.
            _alpha -= Time.deltaTime/2;

            if (_alpha < 0f)
            {
                _alpha = 0f;

                _isStarted = false;
            }

            for (var i = 0; i < _numbers.Length; i++)
            {
                _numbers[i].GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, _alpha);
            }
            _dot.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, _alpha);
        }
    }

    public void StartFade()
    {
        _alpha = 1f;
        _isStarted = true;
    }

    public void StopFade()
    {
        _isStarted = false;

        for (var i = 0; i < _numbers.Length; i++)
        {
            _numbers[i].GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 1f);
        }
        _dot.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 1f);
    }
}
