/*
 * Unlocks the first N enemy portraits, setting each sprite and making its button clickable. N is
 * the last defeated enemy value capped at 6, or 1 when none is defeated; e.g. value 3 unlocks
 * portraits 0 through 2, so both arrays need at least N entries.
 */
using UnityEngine;
using UnityEngine.UI;

public class Unlock_AI : MonoBehaviour
{
    [SerializeField]
    private Image[] _AI_Players;

    [SerializeField]
    private Sprite[] _UnlockedSprites;

    private void Start()
    {
        int Enemigos = 0;
        if ((int)GameValues.LastEnemyDefeated < 7)
        {

            Enemigos = (int)GameValues.LastEnemyDefeated;
        }
        else
        {
            Enemigos = 6;
        }
        if ((int)GameValues.LastEnemyDefeated == 0)
        {
            Enemigos = 1;
        }

        for (int i = 0; i < Enemigos; i++)
        {
            Debug.Log("Activando enemigos");
            _AI_Players[i].sprite = _UnlockedSprites[i];
            _AI_Players[i].gameObject.GetComponent<Button>().interactable = true;
        }
    }
}
