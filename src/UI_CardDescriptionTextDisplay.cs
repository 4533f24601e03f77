/*
 * Swaps a description background between its ability and no-ability sprites;
 * EditorDeck_UICardSelected picks one based on HasAbility.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_CardDescriptionTextDisplay : MonoBehaviour
{
    [SerializeField]
    private Image _imgComponent;

    [SerializeField]
    private Sprite _spNoAbility;
    [SerializeField]
    private Sprite _spAbility;

    public void SetupAbility()
    {
        _imgComponent.sprite = _spAbility;
    }
    public void SetupNoAbility()
    {
        _imgComponent.sprite = _spNoAbility;
    }
}
