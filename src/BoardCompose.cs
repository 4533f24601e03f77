/*
 * Skins the board for the current enemy at start: it sets the field background and puts one shared
 * card-back sprite on every hand and field slot image.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoardCompose : MonoBehaviour {
    [SerializeField]
    private Image _bg;
    [SerializeField]
    private Image[] _handPlayer;
    [SerializeField]
    private Image[] _handAI;
    [SerializeField]
    private Image[] _fieldPlayer;
    [SerializeField]
    private Image[] _fieldAI;

    // Use this for initialization
    void Start () {
        _bg.sprite  = SpriteLib.Game.GetFieldBG(GameValues.CurrentEnemy);
        Sprite cardBackSp = SpriteLib.Game.GetCardBack(GameValues.CurrentEnemy);
        // Each of the four image arrays must hold at least five entries, or the loop throws an
        // IndexOutOfRangeException.
        for (int i = 0; i < 5; i++) {
            _handPlayer[i].sprite = cardBackSp;
            _handAI[i].sprite = cardBackSp;
            _fieldPlayer[i].sprite = cardBackSp;
            _fieldAI[i].sprite = cardBackSp;
        }
    }
	
}
