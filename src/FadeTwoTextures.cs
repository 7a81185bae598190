/*
 * Puts material2 and material1 into the renderer's two material slots, then pulses the alpha of
 * the second slot forever. StartAnimation starts the coroutine, and each further call starts
 * another one that runs alongside it.
 */
using System.Collections;
using UnityEngine;

public class FadeTwoTextures:MonoBehaviour
{
    private const float FadingTime = 1f;
    #region Properties
    public Material material1, material2;

    #endregion

    #region Public methods

    public void StartAnimation()
    {
        StartCoroutine(FadeMaterials());
    }

    #endregion
    #region Private methods

    private IEnumerator FadeMaterials()
    {
        var fadeMats = new Material[2];

        fadeMats[0] = material2;
        fadeMats[1] = material1;
        gameObject.GetComponent<Renderer>().materials = fadeMats;
        Color mat0Color = gameObject.GetComponent<Renderer>().materials[0].color;
        // The RGB of slot 1 is read once here, so every later frame rebuilds its color from these
        // values and only alpha changes.
        Color material1Color = gameObject.GetComponent<Renderer>().materials[1].color;

        gameObject.GetComponent<Renderer>().materials[0].color = new Color(mat0Color.r, mat0Color.g,
            mat0Color.b, 1.0f);
        gameObject.GetComponent<Renderer>().materials[1].color = new Color(material1Color.r, material1Color.g,
            material1Color.b, 1.0f);
        while (true)
        {
            // One cycle fades out over FadingTime (1 s) and back in at twice that rate (0.5 s).
            // Alpha can overshoot just past 0 or 1 by one frame's step before each loop exits.
            while (gameObject.GetComponent<Renderer>().materials[1].color.a > 0.0f)
            {
                gameObject.GetComponent<Renderer>().materials[1].color = new Color(material1Color.r, material1Color.g,
                    material1Color.b, gameObject.GetComponent<Renderer>().materials[1].color.a - (Time.deltaTime / FadingTime));
                yield return null;
            }

            while (gameObject.GetComponent<Renderer>().materials[1].color.a < 1.0f)
            {
                gameObject.GetComponent<Renderer>().materials[1].color = new Color(material1Color.r, material1Color.g,
                    material1Color.b, gameObject.GetComponent<Renderer>().materials[1].color.a + Time.deltaTime / FadingTime * 2);
                yield return null;
            }
        }
    }

    #endregion
}
