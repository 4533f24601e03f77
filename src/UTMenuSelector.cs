#pragma warning disable 414, 219
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DRAVIVIA;

/// <summary>
/// Static coroutines that drive the main menu by scene and object names and report each outcome
/// through the onReturn callback they are given.
/// </summary>
public class UTMenuSelector
{
    #region FUNCTIONS

    /// <summary>
    /// This function logs the profile out from the AppMenu.
    /// When the AppMenu scene is loaded, it tests if the button btnLogout is null. 
    /// If it is not null, the test clicks it. 
    /// Then, it waits while the screen is still the AppMenu, for a maximum of 1 second. 
    /// Returns Correct if it goes to profile scene, Incorrect if it went somewhere else.
    /// Returns Incomplete if it is not in the expected scene or the button is missing.
    /// </summary>
    public static IEnumerator LogOut(Action<AUTResult> onReturn)
    {
        // Don't test if is not in correct scene
        if (SceneManager.GetActiveScene().name != "M_06_AppMenu")
        {
            onReturn.Invoke(AUTResult.Incomplete);
            yield break;
        }

        GameObject btnLogout;
        // The lookup uses the hierarchy path, so the button must sit directly under an object
        // named ListMenu.
        if (!((btnLogout = GameObject.Find("ListMenu/BtnLogout")) == null))
        {
            btnLogout.GetComponent<Button>().onClick.Invoke();

            // Wait to be at profile scene with 1s timeout
            yield return OMUtilities.WaitWhileOrTime(() => SceneManager.GetActiveScene().name == "M_06_AppMenu", 1.0f);

            // After the one-second limit the active scene may still be the AppMenu, and then the
            // result is Incorrect.
            onReturn.Invoke(SceneManager.GetActiveScene().name == "M_03a_ProfilePlaystore" ? AUTResult.Correct : AUTResult.Incorrect);
        }
        else
        {
            onReturn.Invoke(AUTResult.Incomplete);
        }
    }

    /// <summary>
    /// This function clicks and tests the advices button in AppMenu.
    /// </summary>
    public static IEnumerator CorouTest_AdvicesSelector(Action<AUTResult> onReturn)
    {
        // Wait for the appmenu to finish to load
        yield return new WaitUntil(() => SceneManager.GetActiveScene().name == "M_06_AppMenu");
        // A fixed one-second pause follows the scene switch, before the advices button is looked
        // up.
        yield return new WaitForSeconds(1);

        yield return new WaitUntil(() => GameObject.Find("BtnAdvices") != null);
        GameObject buttonListener = GameObject.Find("AppMenuManager");

        //invokes the button advices and wait for it to open the training scene
        buttonListener.GetComponent<AppMenuManager>().ButtonAdvices_Click();
        // Both the scene and the menu mode must match before the wait ends; WaitUntil has no
        // timeout, so this coroutine keeps waiting if either never happens.
        yield return new WaitUntil(() => SceneManager.GetActiveScene().name == "M_07_Training" && TrainingValues.Mode == TrainingValues.AssignmentMenuMode.Advices);

        yield return new WaitForSeconds(1);
        yield return AUTInterface.SolicitateScreenshot();

        // If the scene is still the training scene
        if (SceneManager.GetActiveScene().name == "M_07_Training")
            onReturn.Invoke(AUTResult.Correct);
        else
            onReturn.Invoke(AUTResult.Incorrect);
    }

    /// <summary>
    /// This function clicks and tests the classroom button in AppMenu.
    /// </summary>
    public static IEnumerator CorouTest_ClassroomSelector(Action<AUTResult> onReturn)
    {
        // Wait for the appmenu to finish to load
        yield return new WaitUntil(() => SceneManager.GetActiveScene().name == "M_06_AppMenu");
        yield return new WaitUntil(() => GameObject.Find("BtnClassroom") != null);

        //invokes the button classroom and waits for it to open the attach scene
        GameObject buttonListener = GameObject.Find("AppMenuManager");
        // Whether the attach or the welcome scene is correct depends on id_classroom, where zero
        // means no classroom.
        buttonListener.GetComponent<AppMenuManager>().ButtonClassroom_Click();

        // There is only a fixed half-second wait here, so if the new scene has not become active
        // by then, the result is Error.
        yield return new WaitForSeconds(0.5f);

        // If user is not part of any class, the button will open the attach classroom
        if (SceneManager.GetActiveScene().name == "M_12_Classroom_Attach" && SessionValues.CurrentUserInfo.Profile.id_classroom == 0)
            onReturn.Invoke(AUTResult.Correct);

        // If user is part of a class, the button will open the profile classrom
        else if (SceneManager.GetActiveScene().name == "M_13_Classroom_Welcome" && SessionValues.CurrentUserInfo.Profile.id_classroom != 0)
            onReturn.Invoke(AUTResult.Correct);

        // Otherwise the test fails
        else
            onReturn.Invoke(AUTResult.Error);
    }

    /// <summary>
    /// This function clicks and tests the adventure button in AppMenu.
    /// </summary>
    public static IEnumerator CorouTest_AdventureSelector(Action<AUTResult> onReturn)
    {
        // Wait for the appmenu to finish to load
        yield return new WaitUntil(() => SceneManager.GetActiveScene().name == "M_06_AppMenu");
        yield return new WaitUntil(() => GameObject.Find("BtnAdventure") != null);

        //invokes the button adventure and wait for it to open the game menu scene
        GameObject buttonListener = GameObject.Find("AppMenuManager");
        buttonListener.GetComponent<AppMenuManager>().ButtonAventure_Click();
        // This wait only returns once the game menu is active, and it has no timeout.
        yield return new WaitUntil(() => SceneManager.GetActiveScene().name == "M_sc_Menu_game");

        // If the scene is the game menu
        if (SceneManager.GetActiveScene().name == "M_sc_Menu_game")
            onReturn.Invoke(AUTResult.Correct);
        else
            onReturn.Invoke(AUTResult.Error);
    }

    /// <summary>
    /// This function clicks and tests the music toggle button in AppMenu.
    /// </summary>
    public static IEnumerator CorouTest_MusicOnOffSelector(Action<AUTResult> onReturn)
    {
        GameObject buttonListener = null;

        // Wait for the appmenu to finish to load
        yield return new WaitUntil(() => SceneManager.GetActiveScene().name == "M_06_AppMenu");
        // The lambda stores the found object in the outer variable, so later steps reuse it
        // without another lookup.
        yield return new WaitUntil(() => {
            buttonListener = GameObject.Find("ButtonSound");
            return buttonListener != null;
        });
        yield return new WaitForSeconds(0.5f);

        //invokes the button sound
        bool MusicVerification = buttonListener.GetComponent<ButtonToggleSound>().ToggleMusic;
        // The toggle flag and the background music flag are captured before any click, as the
        // baseline for both checks.
        bool MusicStatus = BackgroundMusic.AllowBackgroundMusic;
        // This counts passed steps: one for the switch and one for the restore. Only a count of 2
        // is Correct.
        int Valid = 0;

        //Take screenshot to verify music first attribution
        yield return AUTInterface.SolicitateScreenshot();
        // One click must flip both flags away from the baseline for the first step to pass.
        buttonListener.GetComponent<Button>().onClick.Invoke();

        if (MusicVerification != buttonListener.GetComponent<ButtonToggleSound>().ToggleMusic && MusicStatus != BackgroundMusic.AllowBackgroundMusic)
        {
            Valid++;

            //Take screenshot to verify background after music changed status
            yield return AUTInterface.SolicitateScreenshot();

            //user sees if the sound is really off and then turns it back on
            //he/she should hear a sound, if the backgound music is on he/she will hear it
            yield return new WaitForSeconds(2.0f);
            // A second click should bring both flags back to the baseline, so the test leaves the
            // music setting as it found it.
            buttonListener.GetComponent<Button>().onClick.Invoke();

            //verify if the value changed back to before clicking in the button
            if (MusicVerification == buttonListener.GetComponent<ButtonToggleSound>().ToggleMusic && MusicStatus == BackgroundMusic.AllowBackgroundMusic)
            {
                Valid++;
            }
            else
            {
                onReturn.Invoke(AUTResult.Error);
            }
        }
        else
        {
            onReturn.Invoke(AUTResult.Error);
        }

        // Finish the test, the music setting should be the same as before 
        if (Valid == 2)
        {
            onReturn.Invoke(AUTResult.Correct);
        }
        else
        {
            onReturn.Invoke(AUTResult.Error);
        }
    }

    /// <summary>
    /// This function tests if the completed assessment is registred in the database.
    /// </summary>
    public static IEnumerator CorouTest_MatchCompletedAssignment(Action<AUTResult> onReturn)
    {
        // Don't test if is not in correct scene
        if (SceneManager.GetActiveScene().name != "M_06_AppMenu")
        {
            onReturn.Invoke(AUTResult.Incomplete);
            yield break;
        }

        List<Assignment_x_profile_BE> returnedList;
        // The completed rows are read from the local database through the DAO, not from the UI.
        DaoAssignment_x_profile x_profile_db = new DRAVIVIA.DaoAssignment_x_profile();

        //list the completed assessments
        returnedList = x_profile_db.dbo_Select_All_Completed();

        //matches with the completed assignment
        bool found = false;
        foreach (Assignment_x_profile_BE pfs in returnedList)
        {
            // AssignmentID comes from UTTraining, so that value must be set before this test runs.
            if (pfs.id_assignment == UTTraining.AssignmentID)
            {
                found = true;
                break;
            }
        }

        onReturn.Invoke(found ? AUTResult.Correct : AUTResult.Incorrect);
    }

    /// <summary>
    /// This function clicks and tests the user information button from the ProfilePlaystore.
    /// </summary>
    public static IEnumerator CorouTest_ProfileProgressSelector(Action<AUTResult> onReturn)
    {
        // Wait for the appmenu to finish to load
        yield return new WaitUntil(() => SceneManager.GetActiveScene().name == "M_06_AppMenu");
        // Both the icon and the manager must exist before the click, because the popup is opened
        // from the AppMenu.
        yield return new WaitUntil(() => GameObject.Find("ProfileInfoIcon") != null);
        yield return new WaitUntil(() => GameObject.Find("AppMenuManager") != null);
        // This reaches 1 only when every text check passes and the popup is inactive after
        // closing.
        int Valid = 0;

        //invokes the user information button
        Button buttonListener = GameObject.Find("ProfileInfoIcon").GetComponent<Button>();
        buttonListener.onClick.Invoke();
        // GameObject.Find returns only active objects, so this lookup relies on the click
        // activating the popup at once, before the next frame.
        GameObject profileprogresspopup = GameObject.Find("PopupProfileProgress");

        //Take texts that are going to be compared
        GameObject profileName = GameObject.Find("TxtName");
        // The gold text is compared as a string with gold.ToString().
        GameObject profileGold = GameObject.Find("TxtGold");
        GameObject profileCode = GameObject.Find("TxtUserCode");

        //waits for the popup to be shown
        yield return new WaitForSeconds(0.5f);
        //screenshot of the popup showing the profile name, progress and code
        yield return AUTInterface.SolicitateScreenshot();

        //get assignments name
        List<Assignment_BE> subjectsAssignments = new DaoAssignment().dbo_Select(profileprogresspopup.GetComponent<PopupProfileProgress>().UserInfo.CompletedIds.ToArray()); // all assignments of subject
        List<string> assignments_Names_Progress = new List<string>();

        //A valid match should have the active popupProfileProgress
        if (profileprogresspopup.activeInHierarchy && profileName.GetComponent<Text>().text == SessionValues.CurrentUserInfo.Profile.name)
        {
            //if offline, the popup should have the user code " - "
            if (!SessionValues.CurrentUserInfo.Profile.IsOnline && profileCode.GetComponent<Text>().text == " - ")
            {
                if (profileGold.GetComponent<Text>().text == SessionValues.CurrentUserInfo.Profile.gold.ToString())
                {
                    foreach (Subject_BE subject in TrainingValues.Subjects)
                    {
                        assignments_Names_Progress = subjectsAssignments.FindAll(x => x.id_subject == subject.id).ConvertAll(x => x.name);
                    }
                    foreach (string assignmentsComParar in assignments_Names_Progress)
                    {
                        if (profileprogresspopup.GetComponentInChildren<Text>().text != assignmentsComParar)
                        {
                            onReturn.Invoke(AUTResult.Error);
                            yield break;
                        }
                    }

                    //waits and closes the popup
                    yield return new WaitForSeconds(4f);
                    // Closing happens after a four-second display, and a half-second wait follows
                    // before activeInHierarchy is read.
                    profileprogresspopup.GetComponent<PopupProfileProgress>().BtnClose_Click();
                    yield return new WaitForSeconds(0.5f);

                    //The popup must be closed
                    if (!profileprogresspopup.activeInHierarchy)
                        Valid++;
                }
                else
                {
                    onReturn.Invoke(AUTResult.Error);
                }
            }
            // if online, the popup should have the user code displayed
            else if (SessionValues.CurrentUserInfo.Profile.IsOnline && profileCode.GetComponent<Text>().text == SessionValues.CurrentUserInfo.Profile.nickname)
            {
                if (profileGold.GetComponent<Text>().text == SessionValues.CurrentUserInfo.Profile.gold.ToString())
                {
                    //waits and closes the popup
                    yield return new WaitForSeconds(4f);
                    // The online branch checks the nickname and gold but does not compare
                    // assignment names.
                    profileprogresspopup.GetComponent<PopupProfileProgress>().BtnClose_Click();
                    yield return new WaitForSeconds(0.5f);

                    //The popup must be closed
                    if (!profileprogresspopup.activeInHierarchy)
                        Valid++;
                }
                else
                {
                    onReturn.Invoke(AUTResult.Error);
                }
            }
            else
            {
                onReturn.Invoke(AUTResult.Error);
                //the profile was created online and the app is with no internet access OR
                //the profile was created offline and the app shows the code. Then, the profile is uploaded and goes online OR
                //some inconsistencies happened, different from the expected
            }
        }
        else
        {
            onReturn.Invoke(AUTResult.Error);
            //did not open the popup OR
            //there is no profile name in the text
            //there is different name from the profile and the displayed
        }

        // Finish the test
        if (Valid == 1)
            onReturn.Invoke(AUTResult.Correct);
        else
            onReturn.Invoke(AUTResult.Error);
    }

    /// <summary>
    /// This function clicks and tests the training button in AppMenu.
    /// </summary>
    public static IEnumerator CorouTest_TrainingSelector_TakeSS(Action<AUTResult> onReturn)
    {
        // This wrapper requests a screenshot once the training scene is open.
        yield return CorouTest_TrainingSelector_SS(onReturn, true);
    }


    /// <summary>
    /// This function clicks and tests the training button in AppMenu.
    /// </summary>
    public static IEnumerator CorouTest_TrainingSelector(Action<AUTResult> onReturn)
    {
        // This wrapper skips the screenshot and only checks the menu mode.
        yield return CorouTest_TrainingSelector_SS(onReturn, false);
    }


    /// <summary>
    /// This function tests if the selected assignment is registered as completed in the database.
    /// </summary>
    public static IEnumerator CorouTest_CheckIfSelectedAsgCompleted(Action<AUTResult> onReturn)
    {
        // Don't test if is not in correct scene
        if (SceneManager.GetActiveScene().name != "M_06_AppMenu")
        {
            onReturn.Invoke(AUTResult.Incomplete);
            yield break;
        }

        List<Assignment_x_profile_BE> completedAssessments;
        DaoAssignment_x_profile x_profile_db = new DRAVIVIA.DaoAssignment_x_profile();

        //list the completed assessments
        completedAssessments = x_profile_db.dbo_Select_All_Completed();

        // If the list is empty or has no matching row, found stays false and the result is
        // Incorrect.
        bool found = false;
        foreach (Assignment_x_profile_BE pfs in completedAssessments)
        {
            // One matching row is enough, so the scan stops at the first match.
            if (pfs.id_assignment == UTTraining.AssignmentID)
            {
                found = true;
                break;
            }
        }

        onReturn.Invoke(found ? AUTResult.Correct : AUTResult.Incorrect);
    }

    /// <summary>
    /// This function clicks and tests the training button in AppMenu. 
    /// If takeSS flag is true, even the screenshot will be taken.
    /// </summary>
    public static IEnumerator CorouTest_TrainingSelector_SS(Action<AUTResult> onReturn, bool takeSS)
    {
        // Wait for the appmenu to finish to load
        yield return new WaitUntil(() => SceneManager.GetActiveScene().name == "M_06_AppMenu");
        // The button is found by its name alone, and its own onClick is invoked rather than a
        // manager method.
        yield return new WaitUntil(() => GameObject.Find("BtnTraining") != null);

        //invokes the button training
        GameObject buttonListener = GameObject.Find("BtnTraining");
        buttonListener.GetComponent<Button>().onClick.Invoke();
        // There is no timeout, so the result is reported only after the training scene is active.
        yield return new WaitUntil(() => SceneManager.GetActiveScene().name == "M_07_Training");

        // The 1.5-second wait before the screenshot runs only when takeSS is true.
        if (takeSS)
        {
            yield return new WaitForSeconds(1.5f);
            AUTInterface.SolicitateScreenshot();
        }

        // If the training menu opened in the assignments mode
        if (TrainingValues.Mode == TrainingValues.AssignmentMenuMode.MyAssignments)
            onReturn.Invoke(AUTResult.Correct);
        else
            onReturn.Invoke(AUTResult.Error);
    }

    #endregion
}
