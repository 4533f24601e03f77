/*
 * Provides navigation entry points: each public method logs through checkDispatcher and then loads
 * one scene by name with SceneManager.LoadScene. In its default single mode, that call replaces
 * the scenes currently open. A few methods first write shared state the target scene depends on:
 * the contest list mode, or the training menu mode and assignment list on the advice path.
 * GoProfileMenuScene chooses its scene from ProjectValues.ApkMode. Scene names must match scenes
 * included in the build, or nothing is loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public sealed class ComSceneSwitch : ProjectValues
{
    // ============================================================================

    //CONSTRUCTOR
    public ComSceneSwitch() {
        // Do not use it !!!!!
    }

    //IMPLEMENTACION DE FUNCIONES AQUI ****************************************
    public static void GoClassroomAttachScene(GameObject go = null) {
        checkDispatcher(go);
        // LoadScene completes on a later frame, so code the caller runs after this method still
        // runs in the current scene.
        SceneManager.LoadScene("M_12_Classroom_Attach");
    }

    public static void GoClassroomWelcomeScene(GameObject go = null) {
        checkDispatcher(go);
        SceneManager.LoadScene("M_13_Classroom_Welcome");
    }

    public static void GoClassroomDownloadScene(GameObject go = null) {
        checkDispatcher(go);
        SceneManager.LoadScene("M_14_Classroom_Download");
    }

    public static void GoLogoScene(GameObject go = null) {
        checkDispatcher(go);
        SceneManager.LoadScene("01_Logo");
    }
    public static void GoUpdateScene(GameObject go = null) {
        checkDispatcher(go);
        SceneManager.LoadScene("M_02_Update");
    }
    public static void GoCreateUserScene(GameObject go = null) {
        checkDispatcher(go);
        SceneManager.LoadScene("M_04_CreateUser");
    }
    public static void GoMainMenuScene(GameObject go = null) {
        checkDispatcher(go);
        SceneManager.LoadScene("M_06_AppMenu");
    }

    public static void GoContestReward(GameObject go = null) {
        checkDispatcher(go);
        SceneManager.LoadScene("M_20_Contest_Reward");
    }

    public static void GoContestExercise(GameObject go = null) {
        checkDispatcher(go);
        SceneManager.LoadScene("M_19_Contest_Exercise");
    }

    public static void GoContestScene(GameObject go = null) {
        checkDispatcher(go);
        SceneManager.LoadScene("M_15_Contest");
    }

    public static void GoContestListScene(GameObject go = null) {
        checkDispatcher(go);
        // Leaves CurrentListMode as it is, so the list opens in whichever mode was last written.
        SceneManager.LoadScene("M_16_Contest_List");
    }

    public static void GoContestUpcomingScene(GameObject go = null) {
        checkDispatcher(go);
        // Upcoming and Finished load the same scene as GoContestListScene and differ only in the
        // CurrentListMode they write before loading.
        SessionValues.ContestValues.CurrentListMode = SessionValues.ContestValues.ContestListMode.Upcoming;
        SceneManager.LoadScene("M_16_Contest_List");
    }

    public static void GoContestFinishedScene(GameObject go = null) {
        checkDispatcher(go);
        SessionValues.ContestValues.CurrentListMode = SessionValues.ContestValues.ContestListMode.Finished;
        SceneManager.LoadScene("M_16_Contest_List");
    }

    public static void GoContestInfoScene(GameObject go = null) {
        checkDispatcher(go);
        SceneManager.LoadScene("M_17_Contest_Info");
    }

    public static void GoContestAssignmentScene(GameObject go = null) {
        checkDispatcher(go);
        SceneManager.LoadScene("M_18_Contest_Assignment");
    }

    public static void GoProfileMenuScene(GameObject go = null) {
        checkDispatcher(go);

        // LOCAL_ACCOUNTS and SERVER_LOGIN each have their own profile scene. Any other ApkMode
        // loads nothing, leaving the current scene open after the log line.
        switch (ProjectValues.ApkMode)
        {
            case EnumAPKMode.LOCAL_ACCOUNTS:
                SceneManager.LoadScene("M_03a_ProfilePlaystore");
                break;

            case EnumAPKMode.SERVER_LOGIN:
                SceneManager.LoadScene("M_03b_ProfileIxmelio");
                break;
        }
        
    }

    public static void GoTeacher(GameObject go = null)
    {
        checkDispatcher(go);
        SceneManager.LoadScene("M_05_LoadExtProfile");
    }

    public static void GoProfilePlaystore(GameObject go = null)
    {
        checkDispatcher(go);
        // Loads the same scene as the LOCAL_ACCOUNTS branch of GoProfileMenuScene, without
        // checking ApkMode.
        SceneManager.LoadScene("M_03a_ProfilePlaystore");
    }

    public static void GoTrainingMenu(GameObject go = null) {
        checkDispatcher(go);
        SceneManager.LoadScene("M_07_Training");
    }

    public static void GoAssignmentsMenu(GameObject go = null) {
        checkDispatcher(go);
        SceneManager.LoadScene("M_08_Assignment");
    }

    public static void GoAdviceMenu(GameObject go = null) {
        checkDispatcher(go);
        // With an advice selected, opens the advice scene directly. Otherwise it falls back to the
        // assignment list in Advices mode. The mode must be set before PrepareAssignmentsToShow
        // because that method switches on it. Its Advices branch reads CurrentSubject.id, so a
        // subject must already be chosen.
        if (TrainingValues.Advice != null) {
            SceneManager.LoadScene("M_11_Advice");
        } else {
            ComTrainingValues.SetMenuMode(TrainingValues.AssignmentMenuMode.Advices);
            ComTrainingValues.Assignment.PrepareAssignmentsToShow();
            SceneManager.LoadScene("M_08_Assignment"); 
        }
    }

    public static void GoExercise(GameObject go = null) {
        checkDispatcher(go);
        SceneManager.LoadScene("M_09_Exercise");
    }

    public static void GoReward(GameObject go = null) {
        checkDispatcher(go);
        SceneManager.LoadScene("M_10_ScoreReward");
    }

    public static void GoMenuGameScene(GameObject go = null) {
        checkDispatcher(go);
        SceneManager.LoadScene("M_sc_Menu_game");
    }

    public static void GoSelectEnemyGameScene(GameObject go = null) {
        checkDispatcher(go);
        SceneManager.LoadScene("sc_SelectEnemy_game");
    }

    public static void GoBoardGameScene(GameObject go = null) {
        checkDispatcher(go);
        SceneManager.LoadScene("sc_Board_game");
    }

    public static void GoCanalizationGameScene(GameObject go = null) {
        checkDispatcher(go);
        SceneManager.LoadScene("sc_Canalization_game");
    }

    public static void GoEditDeckGameScene(GameObject go = null) {
        checkDispatcher(go);
        SceneManager.LoadScene("sc_EditDeck_game");
    }

    public static void GoVideoGameScene(GameObject go = null)
    {
        checkDispatcher(go);
        SceneManager.LoadScene("Video");
    }

    public static void GoContestEditDeckScene(GameObject go = null) {
        checkDispatcher(go);
        SceneManager.LoadScene("sc_Contest_EditDeck");
    }
    public static void GoContestGameBoardScene(GameObject go = null) {
        checkDispatcher(go);
        SceneManager.LoadScene("sc_Contest_GameBoard");
    }

    // ============================================================================
    //IMPLEMENTACION PRIVADA
    private static void checkDispatcher(GameObject go = null) {
        // Unlike the other classes' dispatchers, this one logs every navigation when debugging is
        // on. It adds the GameObject name only when one is passed, so each scene change is traced
        // with the scene it left.
        string msj = "***SceneSwitchDispatcher::: " + SceneManager.GetActiveScene().name;
        if (go != null) {
            msj += "___gameObject::: " + go.name;
        }
        if (ProjectValues.AllowDebugging) {
            Debug.Log(msj);
        }
    }
}
