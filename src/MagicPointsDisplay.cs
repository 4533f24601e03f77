/*
 * Shows the channeling point count as text, read from GameValues.ChannelingPoints on start;
 * SetPoints overwrites it later.
 */
using UnityEngine;
using UnityEngine.UI;
using static GameConstants;

public class MagicPointsDisplay : MonoBehaviour {

	[SerializeField] private Text labelPoints;

	public void Start ()
	{
		this.SetPoints (GameValues.ChannelingPoints);
	}

	public void SetPoints(int points)
	{
        this.labelPoints.text = string.Empty + points;
    }

}
