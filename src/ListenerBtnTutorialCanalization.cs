/*
 * Runs the channeling tutorial only against T_HAYDEN. In that case it shows tutorial screens 1 to
 * 3, one per click, then hides the tutorial and starts the channeling phase animation. For any
 * other enemy it starts the animation at once and destroys its own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;


//==========================================================================================================================================
public class ListenerBtnTutorialCanalization : MonoBehaviour 
{
    //[-----------------------------------------------------]
    [SerializeField] private Image _tutorialBtnBG;
    [SerializeField] private GameObject _channielingPhaseAnimation;

    [SerializeField] private Button _btnTutorial;

    /// <summary>
    /// Number of the next tutorial screen to show, starting at 1.
    /// </summary>
    private int count = 1;

    //[-----------------------------------------------------]
    void Start()
    {
        if (GameValues.CurrentEnemy.Equals(GameConstants.EnumEnemies.T_HAYDEN))
        {
            _btnTutorial.interactable = true;
            _tutorialBtnBG.gameObject.SetActive(true);
            // The first screen is shown immediately from Start, without a click.
            OnClickTutorial();
        }
        else
        {
            _tutorialBtnBG.gameObject.SetActive(false);
            _channielingPhaseAnimation.SetActive(true);

            // Destroys the whole GameObject this script is on, together with anything else
            // attached to it.
            Destroy(gameObject);
        }    
    }

    //[-----------------------------------------------------]
    public  void OnClickTutorial()
    {
        // For example, Start shows screen 1 (count becomes 2), two clicks show screens 2 and 3
        // (count becomes 4), and the next click ends the tutorial.
        if (count > 3)
        {
            TutorialFrontConfigurator.HideTutorialScreen();
            _btnTutorial.interactable = false;
            _tutorialBtnBG.gameObject.SetActive(false);
            _channielingPhaseAnimation.SetActive(true);
            return;
        }

        TutorialFrontConfigurator.ShowTutorialScreen(count, transform);
        count++;
    }
}
//==========================================================================================================================================
