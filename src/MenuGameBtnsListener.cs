/*
 * Handles the main game menu buttons. Awake enables the deck editor button only after some enemy
 * has been defeated and shades it otherwise. Start routes the return button to the back action and
 * releases preloaded enemy resources. Choosing an enemy sends a first-time player straight to the
 * first enemy, T_HAYDEN, and anyone else to the enemy selection scene.
 */
using UnityEngine;

public class MenuGameBtnsListener : MonoBehaviour
{
    [SerializeField]
    private GameObject _refBtnEditDeck;

    [SerializeField] private ReturnButton _refReturnButton;

    private void Awake()
    {
        if (GameValues.LastEnemyDefeated != GameConstants.EnumEnemies.NONE)
        {
            _refBtnEditDeck.GetComponent<OM_ShaderManager>().RemoveShader();
            _refBtnEditDeck.GetComponent<UnityEngine.UI.Button>().interactable = true;
        }
        else
        {
            _refBtnEditDeck.GetComponent<OM_ShaderManager>().ApplyShader();
            _refBtnEditDeck.GetComponent<UnityEngine.UI.Button>().interactable = false;
        }
    }
    private void Start()
    {
        _refReturnButton.Return += ListenerGoBackScreen;

        // Clears any enemy resources that are still preloaded when the menu opens.
        SelectEnemyBtnListener.UnloadEnemyResources();
    }
    public void ListenerGoEditDeckScreen()
    {
        PersistentSFX.PlayButtonSfx(PersistentSFX.SFX.INT_02);

        ComSceneSwitch.GoEditDeckGameScene(gameObject);
    }
    public void ListenerGoBoardScreen()
    {
        PersistentSFX.PlayButtonSfx(PersistentSFX.SFX.INT_13);

        ComSceneSwitch.GoBoardGameScene(gameObject);
    }
    public void ListenerGoSelectEnemyScreen()
    {
        PersistentSFX.PlayButtonSfx(PersistentSFX.SFX.INT_13);
        if (ProjectValues.AllowDebugging)
        {
            Debug.Log("***last enemy " + (int)GameValues.LastEnemyDefeated);
        }
        // With no victory yet there is nothing to choose, so the first enemy is set and preloaded.
        if (GameValues.LastEnemyDefeated == GameConstants.EnumEnemies.NONE)
        {
            // The current enemy must be set first, because PreloadEnemyResources reads
            // GameValues.CurrentEnemy.
            CommandInitGameValues.SetCurrentEnemy(GameConstants.EnumEnemies.T_HAYDEN, gameObject);
            SelectEnemyBtnListener.PreloadEnemyResources();

            ComSceneSwitch.GoCanalizationGameScene(gameObject);
        }
        else
        {
            ComSceneSwitch.GoSelectEnemyGameScene(gameObject);
        }
    }
    public void ListenerGoBackScreen()
    {
        PersistentSFX.PlayStandardButtonSfx();

        ComSceneSwitch.GoMainMenuScene(gameObject);
    }
}
