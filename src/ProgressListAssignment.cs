/*
 * Sets the label of one assignment row in a progress list.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressListAssignment : MonoBehaviour
{
    [SerializeField]
    private Text _txtComponent = null;
    
    public void SetText(string text)
    {
        _txtComponent.text = text;
    }
}
