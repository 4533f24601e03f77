/*
 * Supplies one fixed test sequence: start the app, create and select a profile named "Gato", open
 * training, loop the training section, exit and log out, with a one-second wait between steps. The
 * private wrappers bind fixed arguments so that shared test coroutines fit the single-callback
 * shape the test array takes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UTProviders
{
public class UTMinionProvider: IUTProvider
{
    public UTMinionProvider()
    {

    }

    public AUTest[] GetTests()
    {
        return AUTest.CreateTestArray(
            UTLogo.InitAppNoUpdate,
            null,
            UTProfiles.Create.EnterCreateProfile,
            WaitTime1,
            CreateProfile,
            WaitTime1,
            SelectProfileByCodeOrName,
            WaitTime1,
            UTMenuSelector.CorouTest_TrainingSelector,
            WaitTime1,
            LoopTrainingSection,
            WaitTime1,
            UTTraining.CorouTest_ExitTraining,
            WaitTime1,
            UTMenuSelector.LogOut

            );
    }

    private static IEnumerator LoopTrainingSection(Action<AUTResult> onReturn)
    {
        // Passes 100 as the second argument to the shared training loop.
        return UTFlowController.LoopTrainingSection(onReturn, 100);
    }

    static IEnumerator CreateProfile(Action<AUTResult> onReturn)
    {
        var res = UTProfiles.Create.CreateProfile(onReturn, "Gato", "P", true, true);
        return res;
    }

    public static IEnumerator SelectProfileByCodeOrName(Action<AUTResult> onReturn)
    {
        // Selects by name only, matching the profile that the CreateProfile step creates.
        return UTProfiles.Select.SelectProfileByCodeOrName(onReturn, profileCode: null, profileName: "Gato");
    }

    /// <summary>
    /// The wait helpers only pause and then report Correct, so they never fail a run.
    /// </summary>
    public static IEnumerator WaitTime1(Action<AUTResult> onReturn)
    {
        yield return new WaitForSeconds(1f);
        onReturn(AUTResult.Correct);
    }

    public static IEnumerator WaitTime2(Action<AUTResult> onReturn)
    {
        yield return new WaitForSeconds(2f);
        onReturn(AUTResult.Correct);
    }

    public static IEnumerator WaitTime3(Action<AUTResult> onReturn)
    {
        yield return new WaitForSeconds(3f);
        onReturn(AUTResult.Correct);
    }

    public static IEnumerator WaitTime5(Action<AUTResult> onReturn)
    {
        yield return new WaitForSeconds(5f);
        onReturn(AUTResult.Correct);
    }
}
}
