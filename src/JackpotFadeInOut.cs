/*
 * Fades the object's material alpha by 0.05 per frame toward 1 after ShowTransitionScreen or
 * toward 0 after HideTransitionScreen, keeping the colour's RGB. Reaching 0 stops the fade and
 * deactivates the object; reaching 1 just stops it. From 0, a fade-in takes 20 frames.
 */
using UnityEngine;

public class JackpotFadeInOut : MonoBehaviour
{
    private const float FadeStep = 0.05f;

    private float _alpha;
    private int _direction;

    public void ShowTransitionScreen()
    {
        _direction = 1;
    }

    public void HideTransitionScreen()
    {
        _direction = -1;
    }

    private void Update()
    {
        if (_direction == 0)
            return;

        _alpha = Mathf.Clamp(_alpha + _direction * FadeStep, 0f, 1f);

        Material material = GetComponent<Renderer>().material;
        material.color = new Color(material.color.r, material.color.g, material.color.b, _alpha);

        if (_alpha <= 0f)
        {
            _direction = 0;
            gameObject.SetActive(false);
        }
        else if (_alpha >= 1f)
        {
            _direction = 0;
        }
    }
}
