/*
 * Holds coroutines that drive the rewards scene by finding buttons by name, invoking their click
 * handlers directly, waiting for the scene to change, and reporting an AUTResult through the
 * supplied callback. CheckAdvice passes through the assignment scene when it appears, and a static
 * flag records when no assignment button was found there.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Script para encapsular las corrutinas de las pruebas de recompensas
/// </summary>
public class UTRewards {

    /// <summary>
    /// This is static and never reset in this class, so once set it keeps later CheckAdvice runs
    /// reporting Correct.
    /// </summary>
    public static bool SpecialCaseAdviceListNotFound = false;

    /// <summary>
    /// Prueba de click en el botón de consejos
    /// </summary>
    public static IEnumerator CheckAdvice(System.Action<AUTResult> onReturn) {

        yield return new WaitUntil(() => SceneManager.GetActiveScene().name == "M_10_ScoreReward");

        yield return new WaitUntil(() => GameObject.Find("BtnCheckAdvice") != null);

        GameObject buttonListener = GameObject.Find("BtnCheckAdvice");
        buttonListener.GetComponent<Button>().onClick.Invoke();

        // Either scene ends the wait; if neither appears, the coroutine waits indefinitely.
        yield return new WaitUntil(() => SceneManager.GetActiveScene().name == "M_11_Advice" || SceneManager.GetActiveScene().name == "M_08_Assignment");


        //Si no tiene asignaciones para seleccionar, mostrara la lista de la que se tiene asignacion.

        if (SceneManager.GetActiveScene().name == "M_08_Assignment") {
            GameObject btnAsgm = GameObject.Find("AssignmentItemS02(Clone)");
            if (btnAsgm != null) {
                btnAsgm.GetComponent<Button>().onClick.Invoke();
                yield return new WaitUntil(() => SceneManager.GetActiveScene().name == "M_11_Advice");
            } else {
                SpecialCaseAdviceListNotFound = true;
            }

        }


        // Reaching the assignment scene with no clone to click still counts as Correct through the
        // flag.
        if (SceneManager.GetActiveScene().name == "M_11_Advice" || SpecialCaseAdviceListNotFound) {
            onReturn(AUTResult.Correct);
        } else {
            onReturn(AUTResult.Incorrect);
        }

    }

    /// <summary>
    /// Prueba de click en el botón de "continuar" en la escena de recompensas.
    /// </summary>
    public static IEnumerator Continue(System.Action<AUTResult> onReturn) {
        GameObject btnListener = null;
        if (SceneManager.GetActiveScene().name == "M_10_ScoreReward") {
            // The green button is tried first and the red one as fallback; outside the score scene
            // no lookup happens and the result is Incomplete.
            if ((btnListener = GameObject.Find("ContinueGreen")) == null) {
                btnListener = GameObject.Find("ContinueRed");
            }
        }

        if (btnListener == null) {
            onReturn(AUTResult.Incomplete);
            yield return null;
            yield break;
        }

        btnListener.GetComponent<Button>().onClick.Invoke();
        yield return OMUtilities.WaitWhileOrTime(() => SceneManager.GetActiveScene().name == "M_10_ScoreReward", 1f);

        // Correct needs the destination to match TrainingValues.Mode: the advice scene in Advices
        // mode, or the assignment scene in Assignments mode.
        if ((SceneManager.GetActiveScene().name == "M_11_Advice" && TrainingValues.Mode == TrainingValues.AssignmentMenuMode.Advices) ||
            (SceneManager.GetActiveScene().name == "M_08_Assignment" && TrainingValues.Mode == TrainingValues.AssignmentMenuMode.Assignments)) {
            onReturn(AUTResult.Correct);
        } else {
            onReturn(AUTResult.Incorrect);
        }
    }
} 
