/*
 * Holds three image references; Awake does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class EditorDeck_UIDeactiveBrightFromAnim : MonoBehaviour
{
    public Image Bright1;
    public Image Bright2;
    public Image Bright3;
    
    private void Awake() {

    }

}
