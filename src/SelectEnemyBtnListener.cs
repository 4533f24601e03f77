/*
 * Enemy selection screen. ListenerGoToDuel receives the enemy as an int from the button, casts it
 * to the enemy enum, picks the intro video name, selects the AI, preloads resources and opens the
 * video scene. Start needs a ReturnButton on the same object and wires it to the menu exit. The
 * static helpers wrap PreloadResources and are also used by MenuGameBtnsListener.
 */
using UnityEngine;

public class SelectEnemyBtnListener : MonoBehaviour
{
    private void Start()
    {
        GetComponent<ReturnButton>().Return += ListenerExitGame;

        UnloadEnemyResources();
    }

    public void ListenerGoToDuel(int targetEnemy)
    {
        PersistentSFX.PlayButtonSfx(PersistentSFX.SFX.INT_13);

        GameValues.EndGameMode = false;

        // An enemy not listed here keeps whatever VideoName was set before.
        switch ((GameConstants.EnumEnemies)targetEnemy)
        {
            case GameConstants.EnumEnemies.AMUNET_SIRA: GameValues.VideoName = "Amunet_AF"; break;
            case GameConstants.EnumEnemies.MAO_AN_XI: GameValues.VideoName = "Mao_AF"; break;
            case GameConstants.EnumEnemies.FERNANDO_FABBRI: GameValues.VideoName = "Ferdinando_AF"; break;
            case GameConstants.EnumEnemies.NORIS_ANDREEV: GameValues.VideoName = "Noris_AF"; break;
            case GameConstants.EnumEnemies.ALYSSA_PORTER: GameValues.VideoName = "Alyssa_AF"; break;
            case GameConstants.EnumEnemies.F_HAYDEN:
                // The video depends on the profile gender "M" or "F"; any other value leaves
                // VideoName unchanged.
                if (SessionValues.CurrentUserInfo.Profile.gender == "M")
                    GameValues.VideoName = "Hayden_nino_AF";
                
                if (SessionValues.CurrentUserInfo.Profile.gender == "F")
                    GameValues.VideoName = "Hayden_nina_AF";

                break;
        }
        if (ProjectValues.AllowDebugging)
        {
            UnityEngine.Debug.Log(SessionValues.CurrentUserInfo.Profile.gender);
            UnityEngine.Debug.Log(GameValues.VideoName);
            UnityEngine.Debug.Log("Listener go to duel");
        }

        // Preloading runs after AI selection and uses GameValues.CurrentEnemy, not targetEnemy.
        CommandInitGameValues.SelectAIToDuel((GameConstants.EnumEnemies)targetEnemy);
        PreloadEnemyResources();

        ComSceneSwitch.GoVideoGameScene();
    }

    public void ListenerExitGame()
    {
        PersistentSFX.PlayStandardButtonSfx();

        ComSceneSwitch.GoMenuGameScene(gameObject);
    }

    public static void PreloadEnemyResources()
    {
        PreloadResources.PreloadEnemyResources(GameValues.CurrentEnemy);
    }
    public static void UnloadEnemyResources()
    {
        PreloadResources.UnloadResources();
    }
}
