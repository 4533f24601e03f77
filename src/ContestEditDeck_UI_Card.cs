/*
 * Draws one card tile in the library list: its sprite by id, attack, defense and the copies still
 * free.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContestEditDeck_UI_Card:MonoBehaviour{
	
	[SerializeField]
	private Image _imgComponent;
	[SerializeField]
	private OM_ShaderManager _shader;

	[SerializeField]
	private Text
		_txtAttack,
		_txtDefense,
		_txtQuantity;
	
	public void UpdateCardImage(int cardId, int attackValue, int defenseValue, int quantity){
		_imgComponent.sprite = SpriteLib.Game.GetCardOpen(cardId);
		
		// With copies left, the counter badge (the text's parent) is shown and the shader is
		// removed. At 0 the badge is hidden and the shader is applied to mark the card as not
		// addable.
		if(quantity > 0){
            _txtQuantity.gameObject.transform.parent.gameObject.SetActive(true);
            _txtQuantity.text = string.Empty + quantity;
			_shader.RemoveShader();
		}else{
			_shader.ApplyShader();

            _txtQuantity.gameObject.transform.parent.gameObject.SetActive(false);
		}
		
		_txtAttack.text = string.Empty + attackValue;
		_txtDefense.text = string.Empty + defenseValue;
	}
}
