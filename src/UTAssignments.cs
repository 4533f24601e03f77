/*
 * Coroutine tests for the assignment menu scene M_08_Assignment and the scenes it leads to, each
 * reporting an AUTResult through the onReturn callback. They wait for a scene or for named UI
 * objects to exist, drive the UI by setting input text and calling button onClick handlers
 * directly, and wait fixed times for a response. Then they check scene names, UI objects or
 * TrainingValues.Mode. Scenes and objects are found by name, so renaming one in the project breaks
 * the matching test. ExitAdvice also reads and clears the shared
 * UTRewards.SpecialCaseAdviceListNotFound flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UTAssignments
{
    public UTAssignments() { }

    /// <summary>
    /// Delegates to the shared exit helper, passing M_08_Assignment and M_07_Training as the two
    /// scene names.
    /// </summary>
    public static IEnumerator ExitAssignment(Action<AUTResult> onReturn)
    {
        yield return UTProfiles.HeaderReturnExitScene(onReturn, "M_08_Assignment", "M_07_Training");
    }

    /*
     - La prueba consiste en probar la búsqueda de actvidades disponibles, al terminar la ejecución de la prueba, si
     introducimos una palabra cualquiera la aplicación debe desplegar un mensaje de actividad no encontrada y en caso de
     estár vacía la barra de búsqueda cargar las actividades disponibles. 
     */
    public static IEnumerator SearchForAssignment(Action<AUTResult> onReturn)
    {
        // All four waits must pass before the search controls are used; WaitUntil has no time
        // limit, so a missing object keeps the test waiting.
        yield return new WaitUntil(() => SceneManager.GetActiveScene().name == "M_08_Assignment");
        yield return new WaitUntil(() => GameObject.Find("btnSearch") != null);
        yield return new WaitUntil(() => GameObject.Find("imgInput") != null);
        yield return new WaitUntil(() => GameObject.Find("AssigmentMenu") != null);

        int testNum = 0;
        GameObject assignmentObj = GameObject.Find("AssigmentMenu");
        GameObject inputButtonListener = GameObject.Find("imgInput");
        inputButtonListener.GetComponent<InputField>().text = "A";
        GameObject.Find("btnSearch").GetComponent<Button>().onClick.Invoke();
        // UTAssignmentMatch is read right after the click, and the 2 second wait then lets the UI
        // settle before the message check. A nonzero count expects NotFoundAssignmentMessage to be
        // absent and zero expects it present; for example, text "A" with matches and no message
        // adds 1 to testNum.
        if (assignmentObj.GetComponent<AssignmentMenuManager>().UTAssignmentMatch != 0)
        {
            yield return new WaitForSeconds(2f);
            if (GameObject.Find("NotFoundAssignmentMessage") == null)
            {
                // A screenshot is taken only when the search found matches, and only in the first
                // two steps.
                yield return AUTInterface.SolicitateScreenshot();
                testNum++;
            }
            else { onReturn(AUTResult.Incorrect); }
        }
        else
        {
            yield return new WaitForSeconds(2f);
            if (GameObject.Find("NotFoundAssignmentMessage") != null)
            {
                testNum++;
            }
            else { onReturn(AUTResult.Incorrect); }
        }

        // The second step uses a string not expected to match anything, with the same pass rule as
        // the first.
        inputButtonListener.GetComponent<InputField>().text = "ASDJKHJADSKJS";
        GameObject.Find("btnSearch").GetComponent<Button>().onClick.Invoke();
        if (assignmentObj.GetComponent<AssignmentMenuManager>().UTAssignmentMatch != 0)
        {
            yield return new WaitForSeconds(2f);
            if (GameObject.Find("NotFoundAssignmentMessage") == null)
            {
                testNum++;
                yield return AUTInterface.SolicitateScreenshot();
            }
            else { onReturn(AUTResult.Incorrect); }
        }
        else
        {
            yield return new WaitForSeconds(2f);
            if (GameObject.Find("NotFoundAssignmentMessage") != null)
            {
                testNum++;
            }
            else { onReturn(AUTResult.Incorrect); }
        }

        // The third step clears the text; the same rule applies, but no screenshot is taken.
        inputButtonListener.GetComponent<InputField>().text = string.Empty;
        GameObject.Find("btnSearch").GetComponent<Button>().onClick.Invoke();
        if (assignmentObj.GetComponent<AssignmentMenuManager>().UTAssignmentMatch != 0)
        {
            yield return new WaitForSeconds(2f);
            if (GameObject.Find("NotFoundAssignmentMessage") == null)
            {
                testNum++;
            }
            else { onReturn(AUTResult.Incorrect); }
        }
        else
        {
            yield return new WaitForSeconds(2f);
            if (GameObject.Find("NotFoundAssignmentMessage") != null)
            {
                testNum++;
            }
            else { onReturn(AUTResult.Incorrect); }
        }

        // Correct only when all three steps passed; any failed step leaves testNum below 3.
        if (testNum == 3) { onReturn(AUTResult.Correct); }
        else { onReturn(AUTResult.Incorrect); }
    }

    /*
    - En el método se comprueba que al seleccionar una actividad desde el menu de actividades se carga
    el ejercicio o, si la actividad tiene consejo, la escena de consejos.
    */
    public static IEnumerator SelectAssignment(Action<AUTResult> onReturn)
    {
        yield return new WaitUntil(() => SceneManager.GetActiveScene().name == "M_08_Assignment");
        // The appearance of the AssignmentItemS02 clone signals that the menu has spawned its
        // items.
        yield return new WaitUntil(() => GameObject.Find("AssignmentItemS02(Clone)") != null);
        AssignmentItem[] asgArray = UnityEngine.Object.FindObjectsOfType(typeof(AssignmentItem)) as AssignmentItem[];
        System.Random rnd = new System.Random();
        // Next excludes its upper bound, so the index is always a valid position in the found
        // items.
        int asmg = rnd.Next(0, asgArray.Length);
        asgArray[asmg].gameObject.GetComponent<Button>().onClick.Invoke();
        // Waits while the menu scene is still active, with 2.5 seconds passed as the time to
        // OMUtilities.WaitWhileOrTime.
        yield return OMUtilities.WaitWhileOrTime(() => SceneManager.GetActiveScene().name == "M_08_Assignment", 2.5f);
        // The screenshot is taken only on the advice path, after a further 1.5 seconds.
        if (SceneManager.GetActiveScene().name == "M_11_Advice" && TrainingValues.Mode == TrainingValues.AssignmentMenuMode.Advices)
        {
            yield return new WaitForSeconds(1.5f);
            yield return AUTInterface.SolicitateScreenshot();
        }
        // Pass rule: mode Zero must land on M_09_Exercise and mode Advices on M_11_Advice; any
        // other pairing of scene and mode is Incorrect.
        if ((SceneManager.GetActiveScene().name == "M_09_Exercise"
                && TrainingValues.Mode == TrainingValues.AssignmentMenuMode.Zero)
            || (SceneManager.GetActiveScene().name == "M_11_Advice"
                && TrainingValues.Mode == TrainingValues.AssignmentMenuMode.Advices))
        {
            onReturn(AUTResult.Correct);
        }
        else
        {
            onReturn(AUTResult.Incorrect);
        }
    }

    public static IEnumerator SelectAssignmentWithAdvice(Action<AUTResult> onReturn)
    {
        yield return new WaitUntil(() => SceneManager.GetActiveScene().name == "M_08_Assignment");
        yield return new WaitUntil(() => GameObject.Find("AssignmentItemS02(Clone)") != null);
        AssignmentItem[] asgArray = UnityEngine.Object.FindObjectsOfType(typeof(AssignmentItem)) as AssignmentItem[];
        System.Random rnd = new System.Random();
        // Se iterará las actividades hasta que se encuentre una con un consejo.
        AssignmentItem asg;
        // Fails at once when no listed item has a nonzero id_advice.
        if (!Array.Exists(asgArray, a => a.Assignment.id_advice != 0))
        {
            onReturn(AUTResult.Incorrect);
            yield break;
        }
        // At least one item has an advice at this point, so this loop ends.
        do
        {
            // Items are drawn at random, with repeats allowed, until one with a nonzero id_advice
            // turns up.
            int asmg = rnd.Next(0, asgArray.Length);
            asg = asgArray[asmg];
        }
        while (asg.Assignment.id_advice == 0);

        asg.gameObject.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        // Unlike SelectAssignment, this waits a fixed 2.5 seconds rather than until the scene
        // changes, then applies the same pass rule.
        yield return new WaitForSeconds(2.5f);
        if ((SceneManager.GetActiveScene().name == "M_09_Exercise"
                && TrainingValues.Mode == TrainingValues.AssignmentMenuMode.Zero)
            || (SceneManager.GetActiveScene().name == "M_11_Advice"
                && TrainingValues.Mode == TrainingValues.AssignmentMenuMode.Advices))
        {
            onReturn(AUTResult.Correct);
        }
        else
        {
            onReturn(AUTResult.Incorrect);
        }
    }

    /*
     - Para el método que prueba la salida desde el apartado de consejos
    se comprueba que al seleccionar el botón para salir desde el menu de consejos nos retorne al menu de actividades
     */
    public static IEnumerator ExitAdvice(Action<AUTResult> onReturn)
    {
        // Both waits also end when the special flag is set, which covers the case where no advice
        // scene opens.
        yield return new WaitUntil(() => SceneManager.GetActiveScene().name == "M_11_Advice" || UTRewards.SpecialCaseAdviceListNotFound);
        yield return new WaitUntil(() => GameObject.Find("btnClose") != null || UTRewards.SpecialCaseAdviceListNotFound);

        yield return new WaitForSeconds(2f);
        if (SceneManager.GetActiveScene().name == "M_11_Advice")
        {
            GameObject exitButton = GameObject.Find("btnClose");
            exitButton.GetComponent<Button>().onClick.Invoke();
        }
        else if (UTRewards.SpecialCaseAdviceListNotFound)
        {
            // The flag is cleared so it cannot satisfy the waits of a later run of this test.
            UTRewards.SpecialCaseAdviceListNotFound = false;
        }

        // This has no time limit: the coroutine continues only once the menu scene is active
        // again.
        yield return new WaitUntil(() => SceneManager.GetActiveScene().name == "M_08_Assignment");
        if (SceneManager.GetActiveScene().name == "M_08_Assignment")
        {
            onReturn.Invoke(AUTResult.Correct);
        }
        else { onReturn.Invoke(AUTResult.Incorrect); }
    }

    /*     
        - La prueba tiene como objetivo verificar las actividades
        completadas y las no completadas, en el caso de las completadas debe tener la insignia encendida,
        si la actividad no está completada debe mantener este componente apagado.
     */
    public static IEnumerator CheckMedalsForCompleted(Action<AUTResult> onReturn)
    {
        yield return new WaitUntil(() => SceneManager.GetActiveScene().name == "M_08_Assignment");
        // A short pause so the menu's items exist before they are collected.
        yield return new WaitForSeconds(0.5f);
        bool Validator = true;

        AssignmentItem[] asgArray = null;
        asgArray = UnityEngine.Object.FindObjectsOfType(typeof(AssignmentItem)) as AssignmentItem[];
        foreach (var item in asgArray)
        {
            // Each item's badge child at spBadgeOff/spBadgeOn must be active exactly when the item
            // is completed; a single mismatch fails the whole test.
            if (item.IsCompleted == true && item.transform.Find("spBadgeOff/spBadgeOn").gameObject.activeSelf == false)
            {
                Validator = false;
            }
            else if (item.IsCompleted == false && item.transform.Find("spBadgeOff/spBadgeOn").gameObject.activeSelf == true)
            {
                Validator = false;
            }
        }

        // When no items are found, the loop does nothing and the test reports Correct.
        if (Validator == true) { onReturn(AUTResult.Correct); }
        else { onReturn(AUTResult.Incorrect); }
    }
}
