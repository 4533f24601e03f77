/*
 * Builds a two-key gradient in Start, red to blue and opaque to transparent, and logs its colour
 * at a quarter of the way.
 */
using UnityEngine;

[RequireComponent(typeof(UnityEngine.UI.Image))]
public class OM_Gradient : MonoBehaviour {

    [SerializeField] GradientColorKey[] gck;

    void Start()
	{
        Gradient gradient = new Gradient();

        GradientColorKey[] colorKey = new GradientColorKey[2];
        colorKey[0].color = Color.red;
        colorKey[0].time = 0.0f;
        colorKey[1].color = Color.blue;
        colorKey[1].time = 1.0f;

        GradientAlphaKey[] alphaKey = new GradientAlphaKey[2];
        alphaKey[0].alpha = 1.0f;
        alphaKey[0].time = 0.0f;
        alphaKey[1].alpha = 0.0f;
        alphaKey[1].time = 1.0f;

        gradient.SetKeys(colorKey, alphaKey);

        // With the default linear blend, 0.25 gives three quarters red, one quarter blue and alpha
        // 0.75.
        Debug.Log(gradient.Evaluate(0.25f));
	}
}
