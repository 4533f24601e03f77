/*
 * Switches a results panel between a processing message and the final contest results.
 * Fill_ContestResults turns the panels back on and writes each number as text. It picks a medal
 * sprite for positions 1 to 3 and hides the medal image for every other position.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContestResults_UI : MonoBehaviour
{
    // Object references
    [Header("Contest Text Data")]
    [SerializeField]
    private Text _refTxtPosition;
    [SerializeField]
    private Text _refTxtCorrectAssignments;
    [SerializeField]
    private Text _refTxtCorrectExercises;
    [SerializeField]
    private Text _refTxtDefeatedEnemies;
    [SerializeField]
    private Text _refTxtTotalScore;

    [Header("Medals")]
    [SerializeField]
    private Image _refImgMedal;
    [SerializeField]
    private Sprite _bronzeMedal;
    [SerializeField]
    private Sprite _silverMedal;
    [SerializeField]
    private Sprite _goldMedal;

    [Header("Other References")]
    [SerializeField]
    private GameObject _refGOPosition;
    [SerializeField]
    private GameObject _refGOContent;
    [SerializeField]
    private GameObject _refGOProcessingMessage;

    // Public methods
    public void SetToProcessing()
    {
        // Hides the position and content panels so that only the processing message is visible.
        _refGOPosition.SetActive(false);
        _refGOContent.SetActive(false);
        _refGOProcessingMessage.SetActive(true);
    }

    /// <summary>
    /// Loads data to UI
    /// </summary>
    /// <param name="position">Position.</param>
    /// <param name="correctExercises">Correct exercises.</param>
    /// <param name="correctAssignments">Correct assignments.</param>
    /// <param name="defeatedEnemies">Defeated enemies.</param>
    /// <param name="totalScore">Total score.</param>
    public void Fill_ContestResults(int position, int correctAssignments, 
                                    int correctExercises, int defeatedEnemies,
                                    float totalScore)
    {
        _refGOPosition.SetActive(true);
        _refGOContent.SetActive(true);
        _refGOProcessingMessage.SetActive(false);

        // The medal is re-enabled on every call because the default case may have hidden it on an
        // earlier call.
        _refImgMedal.gameObject.SetActive(true);

        // The position is shown raw after the label, e.g. 4 becomes "Puesto: 4".
        _refTxtPosition.text = "Puesto: " + position;

        // 1 is gold, 2 silver and 3 bronze; any other value, including 0 or a negative number,
        // hides the medal.
        switch (position)
        {
            case 1:
                _refImgMedal.sprite = _goldMedal;
                break;
            case 2:
                _refImgMedal.sprite = _silverMedal;
                break;
            case 3:
                _refImgMedal.sprite = _bronzeMedal;
                break;
            default:
                _refImgMedal.gameObject.SetActive(false);
                break;
        }

        _refTxtCorrectAssignments.text = "" + correctAssignments;
        _refTxtCorrectExercises.text = "" + correctExercises;
        _refTxtDefeatedEnemies.text = "" + defeatedEnemies;

        // The "0.00" format always shows two decimals, e.g. 12.5 becomes "12.50", with the current
        // culture's decimal separator.
        _refTxtTotalScore.text = totalScore.ToString("0.00");
    }
}
