/*
 * Steps the player through numbered tutorial screens during the T_HAYDEN match and destroys itself
 * in any other match. Each Display method sets a range of screen indexes and a callback, activates
 * the guide and shows the first screen. ListenerNextImg advances through the range; stepping past
 * its end hides the guide and runs the callback, which moves the match on, for example to the
 * player's draw phase, an AI summon or an end of turn. Turn-number checks and one-shot flags keep
 * groups off the wrong turn and stop some from showing twice.
 */
using System.Collections;
using System.Collections.Generic;
using static GameConstants;
using UnityEngine;
using UnityEngine.UI;

public class TutorialGuideDisplay : MonoBehaviour {

    private enum EnumCallbacks {
        None,
        FirstGroup,
        FourthGroup,
        SeventhGroup,
        EightGroup,
        ElevenGroup,
    }

    [Header("Object references")]
    [SerializeField] private GameObject _refBtnSkipTutorial;
    [SerializeField] private GameObject _refBtnContinue;

    [SerializeField] private Image _refAIHealthBarImage;
    /// <summary>
    /// Read-only access to the AI health bar image and text held by the guide.
    /// </summary>
    public Image RefAIHealthBarImage {
        get { return _refAIHealthBarImage; }
    }

    [SerializeField] private Text _refAIHealthText;
    public Text RefAIHealthText {
        get { return _refAIHealthText; }
    }

    /// <summary>
    /// currentImgIndex and maxImgIndexPerGroup bound the current group inclusively; each screen
    /// shown is numbered one higher than its index.
    /// </summary>
    private int currentImgIndex;
    private int maxImgIndexPerGroup;
    private EnumCallbacks callback;

    private bool fourthGrouphasShowed;
    private bool tenthGrouphasShowed;

    private float secondsFromGraveyardToTutorial = 0.25f;

    private void Awake()
    {
        if(GameValues.CurrentEnemy != EnumEnemies.T_HAYDEN) {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Runs only on turn 0 and is the only group that turns the skip button on. With indexes 3 to
    /// 5, screens 4, 5 and 6 appear; the third Next press hides the guide, and the callback moves
    /// to the player's draw phase.
    /// </summary>
    public void DisplayFirstGroup()
    {
        if (GameValues.CurrentTurnNumber != 0)
        {
            return;
        }
        if(BoardGameObjects.StaticInstance.InfoDisplay.gameObject.activeSelf) {
            BoardGameObjects.StaticInstance.InfoDisplay.ListenerHideThisShit();
        }
        this._refBtnSkipTutorial.SetActive(true);
        this.callback = EnumCallbacks.FirstGroup;
        this.gameObject.SetActive(true);
        this.currentImgIndex = 3;
        this.maxImgIndexPerGroup = 5;
        this.setImage();
    }
    public void DisplaySecondGroup()
    {
        if (GameValues.CurrentTurnNumber != 1)
        {
            return;
        }
        if(BoardGameObjects.StaticInstance.InfoDisplay.gameObject.activeSelf) {
            BoardGameObjects.StaticInstance.InfoDisplay.ListenerHideThisShit();
        }
        // The skip button is turned off from here on; later groups leave it as it is.
        this._refBtnSkipTutorial.SetActive(false);
        this.callback = EnumCallbacks.None;
        this.gameObject.SetActive(true);
        this.currentImgIndex = 6;
        this.maxImgIndexPerGroup = 7;
        this.setImage();
    }
    public void DisplayThirdGroup()
    {
        if (GameValues.CurrentTurnNumber != 1)
        {
            return;
        }
        if(BoardGameObjects.StaticInstance.InfoDisplay.gameObject.activeSelf) {
            BoardGameObjects.StaticInstance.InfoDisplay.ListenerHideThisShit();
        }
        this.callback = EnumCallbacks.None;
        this.gameObject.SetActive(true);
        this.currentImgIndex = 8;
        this.maxImgIndexPerGroup = 11;
        this.setImage();
    }
    public void DisplayFourthGroup()
    {
        if (GameValues.CurrentTurnNumber != 1)
        {
            return;
        }
        // Shown at most once. Unlike the other groups it leaves the info display open; its
        // callback closes that display and chains straight into the fifth group.
        if (this.fourthGrouphasShowed)
        {
            return;
        }
        this.fourthGrouphasShowed = true;
        this.callback = EnumCallbacks.FourthGroup;
        this.gameObject.SetActive(true);
        this.currentImgIndex = 12;
        this.maxImgIndexPerGroup = 17;
        this.setImage();
    }
    public void DisplayFifthGroup()
    {
        if (GameValues.CurrentTurnNumber != 1)
        {
            return;
        }
        if(BoardGameObjects.StaticInstance.InfoDisplay.gameObject.activeSelf) {
            BoardGameObjects.StaticInstance.InfoDisplay.ListenerHideThisShit();
        }
        this.callback = EnumCallbacks.None;
        this.gameObject.SetActive(true);
        this.currentImgIndex = 18;
        this.maxImgIndexPerGroup = 19;
        this.setImage();
    }
    public void DisplaySixthGroup()
    {
        if (GameValues.CurrentTurnNumber != 1)
        {
            return;
        }
        if(BoardGameObjects.StaticInstance.InfoDisplay.gameObject.activeSelf) {
            BoardGameObjects.StaticInstance.InfoDisplay.ListenerHideThisShit();
        }
        this.callback = EnumCallbacks.None;
        this.gameObject.SetActive(true);
        this.currentImgIndex = 20;
        this.maxImgIndexPerGroup = 22;
        this.setImage();
    }
    /// <summary>
    /// Groups from the seventh on have no turn-number check.
    /// </summary>
    public void DisplaySeventhGroup()
    {
        this.callback = EnumCallbacks.SeventhGroup;
        if(BoardGameObjects.StaticInstance.InfoDisplay.gameObject.activeSelf) {
            BoardGameObjects.StaticInstance.InfoDisplay.ListenerHideThisShit();
        }
        this.gameObject.SetActive(true);
        this.currentImgIndex = 23;
        this.maxImgIndexPerGroup = 24;
        this.setImage();
    }
    public void DisplayEigthGroup()
    {
        if(BoardGameObjects.StaticInstance.InfoDisplay.gameObject.activeSelf) {
            BoardGameObjects.StaticInstance.InfoDisplay.ListenerHideThisShit();
        }
        this.callback = EnumCallbacks.EightGroup;
        this.gameObject.SetActive(true);
        this.currentImgIndex = 25;
        this.maxImgIndexPerGroup = 26;
        this.setImage();
    }
    public void DisplayNinethGroup()
    {
        if(BoardGameObjects.StaticInstance.InfoDisplay.gameObject.activeSelf) {
            BoardGameObjects.StaticInstance.InfoDisplay.ListenerHideThisShit();
        }
        this.callback = EnumCallbacks.None;
        this.gameObject.SetActive(true);
        this.currentImgIndex = 27;
        this.maxImgIndexPerGroup = 27;
        this.setImage();
    }

    public void DisplayTenGroup()
    {
        // Shown at most once per component.
        if (this.tenthGrouphasShowed)
        {
            return;
        }
        this.tenthGrouphasShowed = true;
        if(BoardGameObjects.StaticInstance.InfoDisplay.gameObject.activeSelf) {
            BoardGameObjects.StaticInstance.InfoDisplay.ListenerHideThisShit();
        }
        this.callback = EnumCallbacks.None;
        this.gameObject.SetActive(true);
        this.currentImgIndex = 28;
        this.maxImgIndexPerGroup = 33;
        this.setImage();
    }

    public void DisplayElevenGroup()
    {
        // Runs only until index 34 is reached. Afterwards currentImgIndex stays at 34 or above, so
        // later calls do nothing.
        if(this.currentImgIndex < 34)
        {
            if(BoardGameObjects.StaticInstance.InfoDisplay.gameObject.activeSelf) {
                BoardGameObjects.StaticInstance.InfoDisplay.ListenerHideThisShit();
            }
            this.callback = EnumCallbacks.ElevenGroup;
            this.gameObject.SetActive(true);
            this._refBtnContinue.SetActive(false);
            TutorialFrontConfigurator.Instance.gameObject.SetActive(false);
            // StartCoroutine runs the coroutine only up to its first wait, so the index
            // assignments below still happen before setImage reads them. The continue button and
            // front configurator stay hidden for a quarter second.
            StartCoroutine(WaitAndDisplayElevenGroup());
            this.currentImgIndex = 34;
            this.maxImgIndexPerGroup = 35;
        }
    }

    private IEnumerator WaitAndDisplayElevenGroup()
    {
        yield return new WaitForSeconds(this.secondsFromGraveyardToTutorial);
        this._refBtnContinue.SetActive(true);
        TutorialFrontConfigurator.Instance.gameObject.SetActive(true);
        this.setImage();
    }

    /// <summary>
    /// Skipping still goes through Hide, so the current group's callback runs and the match keeps
    /// moving.
    /// </summary>
    public void ListenerSkipTutorial()
    {
        GameValues.TutorialGuideActivated = false;
        this.Hide();
    }
    public void ListenerNextImg()
    {
        this.currentImgIndex += 1;
        this.setImage();
    }
    /// <summary>
    /// Past the group's end, the index is clamped back to the group's last value before Hide runs
    /// the callback.
    /// </summary>
    private void setImage()
    {
        if (this.currentImgIndex <= this.maxImgIndexPerGroup)
        {
            TutorialFrontConfigurator.ShowTutorialScreen(this.currentImgIndex + 1, this.transform);
        }
        else
        {
            this.currentImgIndex = this.maxImgIndexPerGroup;
            this.Hide();
        }
    }
    /// <summary>
    /// None does nothing. The seventh group makes the AI pick a card from the current hand and
    /// field lists and summon it through that card's CardBtnListener. The eighth ends the AI turn,
    /// and the eleventh turns the tutorial off and gives the player the end-turn phase.
    /// </summary>
    private void doCallback()
    {
        switch (this.callback)
        {
            case EnumCallbacks.FirstGroup:
                CommandBoardStateSwitch.GoStateDrawCardPlayer("");
                break;
            case EnumCallbacks.FourthGroup:
                //Borrar este infoDisplay hasta el final de la demo:
                BoardGameObjects.StaticInstance.InfoDisplay.ListenerHideThisShit();
                this.DisplayFifthGroup();
                break;
            case EnumCallbacks.SeventhGroup:
                List<Info> handAICardsList = BoardCardPositionLibrary.StaticInstance.HandAICardsList();
                List<Info> fieldAICardsList = BoardCardPositionLibrary.StaticInstance.FieldAICardsList();
                List<Info> fieldPlayerCardsList = BoardCardPositionLibrary.StaticInstance.FieldPlayerCardsList();
                Info cardToSummon = BoardGameObjects.StaticInstance.AI.aiLibrary.aiSummon.SelectCardToSummon(handAICardsList, fieldAICardsList, fieldPlayerCardsList);
                cardToSummon.GetComponent<CardBtnListener>().SummonCardAI();
                break;
            case EnumCallbacks.EightGroup:
                PhaseControlDisplayAndListener.StaticInstance.SetEndTurnPhaseAI();
                CommandBoardStateSwitch.GoStateEndTurnAI("");
                break;
            case EnumCallbacks.ElevenGroup:
                GameValues.TutorialGuideActivated = false;
                PhaseControlDisplayAndListener.StaticInstance.SetEndTurnPhasePlayer();
                break;
        }
    }
    /// <summary>
    /// Deactivation comes first, so a callback that opens another group, as the fourth does,
    /// reactivates the guide afterwards.
    /// </summary>
    private void Hide()
    {
        this.gameObject.SetActive(false);
        this.doCallback();
    }

}
