/*
 * Shows the current enemy's avatar sprite at start, except for T_HAYDEN, whose Image keeps its
 * existing sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class AIAvatar : MonoBehaviour {
    [SerializeField]
    private Image _aiAvatar;

	// Use this for initialization
	void Start () {
        if (GameValues.CurrentEnemy != GameConstants.EnumEnemies.T_HAYDEN) {
            _aiAvatar.sprite = SpriteLib.Game.GetEnemyAvatar(GameValues.CurrentEnemy);
        }
	}
}
