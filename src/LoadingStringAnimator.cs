using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Componente destinado al control de la animación de agregar puntos suspensivos en la escena ProfileMenu.
/// </summary>
public class LoadingStringAnimator : MonoBehaviour {
    
    // ================================== Object References
    [SerializeField] private Text _refTextComponent;

    private const string DOT = ".";

    /// <summary>
    /// Zero or fewer dots shows just "Cargando"; 3 shows "Cargando...".
    /// </summary>
    public void Animate(int cantDots) {
        _refTextComponent.text = "Cargando";
        for (var i = 0; i < cantDots; i++) {
            _refTextComponent.text += DOT;
        }
    }
}
