/*
 * Greys out an Image: on devices at or below MIN_SHADER_LEVEL it tints the image translucent gray,
 * otherwise it swaps in a grayscale material, and RemoveShader restores white color and the
 * default material.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class OM_ShaderManager : MonoBehaviour
{
    [SerializeField]
    private Image _imgComponent;
    public bool ApplyOnStart = true;
    public const int MIN_SHADER_LEVEL = 30;
    void Start()
    {
        if (_imgComponent == null)
            _imgComponent = gameObject.GetComponent<Image>();

        if (ApplyOnStart)
            ApplyShader();
    }

    public void ApplyShader()
    {
        // The test is inclusive, so a device reporting exactly 30 also takes the tint path.
        if (SystemInfo.graphicsShaderLevel <= MIN_SHADER_LEVEL)
            UseTransparency();
        else
            UseGrayscaleMaterial();
    }

    public void RemoveShader()
    {
        _imgComponent.color = new Color(1, 1, 1, 1);
        _imgComponent.material = null;
    }

    public void UseTransparency()
    {
        if (ProjectValues.AllowDebugging)
            Debug.LogWarning("Shader por debajo del requerido para usar escala de grises.");
        _imgComponent.material = null;
        // Gray at about 59% brightness and 71% opacity (150/255 and 180/255), with no material.
        Color clr = new Color(150/255f, 150/255f, 150/255f, 180/255f);
        _imgComponent.color = clr;
    }

    public void UseGrayscaleMaterial()
    {
        if (ProjectValues.AllowDebugging)
            Debug.Log("Nivel de Shader adecuado.");
        _imgComponent.material = MaterialLib.GetGrayScaleMaterial();
        _imgComponent.color = new Color(1,1,1,1);
    }
}
