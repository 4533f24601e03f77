using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Script para encapsular las corrutinas de las pruebas de la escena M_07_Training
/// </summary>
public class UTTraining {
    /// <summary>
    /// Written by CoroutineNonCompletedAssignmentSelector; static so the chosen id outlives the
    /// coroutine.
    /// </summary>
    public static int AssignmentID = 0;

    /// <summary>
    /// Probar el botón de regreso desde la escena: M_07_Training hasta la escena: M_06_AppMenu
    /// </summary>
    public static IEnumerator CorouTest_ExitTraining(System.Action<AUTResult> onReturn) {
        // Delegates to the shared header test: the return button must move from M_07_Training to
        // M_06_AppMenu.
        yield return UTProfiles.HeaderReturnExitScene(onReturn,
            "M_07_Training", "M_06_AppMenu");
    }

    //Elegir resultado basado en la materia
    public static IEnumerator SubjectSelector(string grade, AppConstants.EnumSubjects2017 subject, System.Action<SubjectItem> onResult) {
        // Finds the SubjectItem for the subject under the menu for the grade. onResult runs only
        // when a match exists, so a caller's variable stays null otherwise.
        SubjectItem[] subItems = null;
        // This wait ends as soon as the search returns an array, even an empty one.
        yield return new WaitUntil(() => {
            subItems = Object.FindObjectsOfType<SubjectItem>();
            return subItems != null;
        });

        SubjectMenu subMenu = null;

        // In Advices mode the first menu found is used and the grade is ignored; in every other
        // mode the menu is matched by GradeKey.
        if (TrainingValues.Mode != TrainingValues.AssignmentMenuMode.Advices) {
            subMenu = System.Array.Find(Object.FindObjectsOfType<SubjectMenu>(), x => x.GradeKey == grade);
        } else {
            subMenu = Object.FindObjectOfType<SubjectMenu>();
        }

        SubjectItem subItem = null;
        // The first item with the subject wins.
        foreach (var item in subMenu.GetComponentsInChildren<SubjectItem>()) {
            if (item.Subject == subject) {
                subItem = item;
                break;
            }
        }
        if (subItem != null) {
            onResult(subItem);
        }

    }

    /// <summary>
    /// Probar la selección de subject desde la escena M_07_Training
    /// </summary>
    public static IEnumerator CorouTest_SelectSubject(System.Action<AUTResult> onReturn) {
        yield return new WaitUntil(() => {
            return SceneManager.GetActiveScene().name == "M_07_Training";
        });

        yield return new WaitForSeconds(1); //Por que "FindObjectsOfType" buscaba el componente instanciado y solo se metia la primera vez que se forzaba la prueba al inicio de la aplicacion.

        var rnd = new System.Random();
        SubjectItem subItem = null;

        AppConstants.EnumSubjects2017 subject = AppConstants.EnumSubjects2017.NONE;
        string grade = null;

        //Otra forma, que incluye comprobar si en realidad existe la asignacion buscada antes de forzarse.
        //Primero busca entre las asignaciones, para filtrar las que realmente estan disponibles, De lo contrario, el codigo no encontraba el elemento buscado y fallaba esa pruena.
        bool DoLoop = false;
        do {
            // rnd.Next(0, 2) returns 0 or 1, so only the first two grade ranges are ever drawn.
            grade = AppConstants.Profile.GRADES_RANGES[rnd.Next(0, 2)].Key;
            // rnd.Next(7, 11) returns 7 to 10, and each value is cast straight to a subject enum
            // value.
            subject = (AppConstants.EnumSubjects2017)rnd.Next(7, 11);
            List<DRAVIVIA.Assignment_BE> asmgToShow = new DRAVIVIA.DaoAssignment().dbo_Select_ByGradeAndSubjectId(grade, (int)subject);
            // Keep only assignments open to everyone; classroom assignments for the user are added
            // below.
            asmgToShow.RemoveAll(x => x.allowed_for_all == 0);
            // At most one classroom assignment is added per draw because of the break.
            foreach (DRAVIVIA.Assignment_x_classroom_BE asClaItem in SessionValues.CurrentUserInfo.ClassroomAssignments) {
                DRAVIVIA.Assignment_BE asgObj = new DRAVIVIA.DaoAssignment().dbo_Select(asClaItem.id_assignment);
                if (asgObj.grade == grade && asgObj.id_subject == (int)subject) {
                    asmgToShow.Add(asgObj);
                    break;
                }

            }

            // Draw again with a new grade and subject until at least one assignment exists. The
            // loop does not end if no combination has any.
            if (asmgToShow.Count != 0) {
                DoLoop = true;
            }
        } while (!DoLoop);

        // subItem stays null if the chosen subject has no item in the menu.
        yield return SubjectSelector(grade, subject, x => subItem = x);

        subItem.gameObject.GetComponent<Button>().onClick.Invoke();

        yield return new WaitUntil(() => {
            return SceneManager.GetActiveScene().name == "M_08_Assignment";
        });

        if (SceneManager.GetActiveScene().name == "M_08_Assignment") {
            onReturn(AUTResult.Correct);
        } else {
            onReturn(AUTResult.Error);
        }
    }

    /// <summary>
    /// Probar la selección de materia no terminada
    /// </summary>
    public static IEnumerator CoroutineNonCompletedAssignmentSelector(System.Action<AUTResult> onReturn) {
        yield return new WaitUntil(() => {
            return SceneManager.GetActiveScene().name == "M_07_Training";
        });

        yield return new WaitForSeconds(1); //Por que "FindObjectsOfType" buscaba el componente instanciado y solo se metia la primera vez que se forzaba la prueba al inicio de la aplicacion.

        var rnd = new System.Random();
        SubjectItem subItem = null;

        AppConstants.EnumSubjects2017 subject = AppConstants.EnumSubjects2017.NONE;
        string grade = null;

        //Otra forma, que incluye comprobar si en realidad existe la asignacion buscada antes de forzarse.
        //Primero busca entre las asignaciones, para filtrar las que realmente estan disponibles, De lo contrario, el codigo no encontraba el elemento buscado y fallaba esa pruena.
        List<DRAVIVIA.Assignment_BE> asmgToShow = null;
        bool DoLoop;
        do {
            grade = AppConstants.Profile.GRADES_RANGES[rnd.Next(0, 2)].Key;
            subject = (AppConstants.EnumSubjects2017)rnd.Next(7, 11);
            // Same draw as in CorouTest_SelectSubject; the list is kept outside the loop because
            // the pick below needs it.
            asmgToShow = new DRAVIVIA.DaoAssignment().dbo_Select_ByGradeAndSubjectId(grade, (int)subject);
            asmgToShow.RemoveAll(x => x.allowed_for_all == 0);
            foreach (DRAVIVIA.Assignment_x_classroom_BE asClaItem in SessionValues.CurrentUserInfo.ClassroomAssignments) {
                DRAVIVIA.Assignment_BE asgObj = new DRAVIVIA.DaoAssignment().dbo_Select(asClaItem.id_assignment);
                if (asgObj.grade == grade && asgObj.id_subject == (int)subject) {
                    asmgToShow.Add(asgObj);
                    break;
                }
            }

            // Repeat while the draw has no assignments.
            if (asmgToShow.Count == 0) {
                DoLoop = true;
            } else {
                DoLoop = false;
            }
        } while (DoLoop);

        //Seleccionar la no completada
        List<DRAVIVIA.Assignment_x_profile_BE> asgmA = new DRAVIVIA.DaoAssignment_x_profile().dbo_Select_All_Completed();
        // Takes the first listed assignment whose id is not among the completed ones. Find returns
        // null when every one is completed.
        DRAVIVIA.Assignment_BE AsgmPick = asmgToShow.Find(x => !asgmA.Exists(y => y.id_assignment == x.id));

        if (AsgmPick == null) {
            onReturn(AUTResult.Error);
            yield break;
        }

        AssignmentID = AsgmPick.id;

        Debug.Log("Id: " + AssignmentID);

        //Seleccionar materia
        yield return SubjectSelector(grade, subject, x => subItem = x);
        subItem.gameObject.GetComponent<Button>().onClick.Invoke();

        yield return new WaitUntil(() => {
            return SceneManager.GetActiveScene().name == "M_08_Assignment";
        });
        // A fixed pause gives the assignment items time to be instantiated before they are
        // searched.
        yield return new WaitForSeconds(1.2f);

        AssignmentItem[] asgArray = Object.FindObjectsOfType(typeof(AssignmentItem)) as AssignmentItem[];
        // Match on the id chosen above, not on position in the list.
        AssignmentItem choosenAsg = System.Array.Find(asgArray, x => x.Assignment.id == AssignmentID);

        choosenAsg.GetComponent<Button>().onClick.Invoke();

        // After a fixed wait, pass only if the exercise scene loaded while in Assignments mode.
        yield return new WaitForSeconds(1.5f);

        if (SceneManager.GetActiveScene().name == "M_09_Exercise"
            && TrainingValues.Mode == TrainingValues.AssignmentMenuMode.Assignments) {
            onReturn(AUTResult.Correct);
        } else {
            onReturn(AUTResult.Error);
        }
    }

    /// <summary>
    /// Probar la selección de materia que si tiene asociada un consejo
    /// </summary>
    public static IEnumerator CorouTest_SelectSubjectWithAdvice(System.Action<AUTResult> onReturn) {
        yield return new WaitUntil(() => {
            return SceneManager.GetActiveScene().name == "M_07_Training";
        });

        yield return new WaitForSeconds(1); //Por que "FindObjectsOfType" buscaba el componente instanciado y solo se metia la primera vez que se forzaba la prueba al inicio de la aplicacion.

        var rnd = new System.Random();
        SubjectItem subItem = null;

        AppConstants.EnumSubjects2017 subject = AppConstants.EnumSubjects2017.NONE;
        string grade = null;

        //Otra forma, que incluye comprobar si en realidad existe la asignacion buscada antes de forzarse.
        //Primero busca entre las asignaciones, para filtrar las que realmente estan disponibles, De lo contrario, el codigo no encontraba el elemento buscado y fallaba esa pruena.
        bool DoLoop = false;
        do {
            grade = AppConstants.Profile.GRADES_RANGES[rnd.Next(0, 2)].Key;
            subject = (AppConstants.EnumSubjects2017)rnd.Next(7, 11);

            List<DRAVIVIA.Assignment_BE> asmgToShow = new DRAVIVIA.DaoAssignment().dbo_Select_ByGradeAndSubjectId(grade, (int)subject);
            // Also drops assignments without advice (id_advice 0), so the chosen subject always
            // has at least one with advice.
            asmgToShow.RemoveAll(x => x.allowed_for_all == 0 || x.id_advice == 0);
            foreach (DRAVIVIA.Assignment_x_classroom_BE asClaItem in SessionValues.CurrentUserInfo.ClassroomAssignments) {
                DRAVIVIA.Assignment_BE asgObj = new DRAVIVIA.DaoAssignment().dbo_Select(asClaItem.id_assignment);
                // Classroom assignments must have advice too, matching the filter above.
                if (asgObj.grade == grade && asgObj.id_subject == (int)subject && asgObj.id_advice != 0) {
                    asmgToShow.Add(asgObj);
                    break;
                }

            }

            if (asmgToShow.Count != 0) {
                DoLoop = true;
            }
        } while (!DoLoop);

        yield return SubjectSelector(grade, subject, x => subItem = x);
        subItem.gameObject.GetComponent<Button>().onClick.Invoke();

        yield return new WaitUntil(() => {
            return SceneManager.GetActiveScene().name == "M_08_Assignment";
        });

        if (SceneManager.GetActiveScene().name == "M_08_Assignment") {
            onReturn(AUTResult.Correct);
        } else {
            onReturn(AUTResult.Error);
        }
    }

    /// <summary>
    /// Probar la selección de materia en blanco
    /// </summary>
    /// <param name="onReturn">Delegado que recibe el resultado de la prueba.</param>
    /// <returns>Enumerador IEnumerator con la corrutina de la prueba.</returns>
    public static IEnumerator CorouTest_SelectEmptySubject(System.Action<AUTResult> onReturn) {
        HashSet<string> triedDraws = new HashSet<string>();
        yield return new WaitUntil(() => {
            return SceneManager.GetActiveScene().name == "M_07_Training";
        });

        yield return new WaitForSeconds(1); //Por que "FindObjectsOfType" buscaba el componente instanciado y solo se metia la primera vez que se forzaba la prueba al inicio de la aplicacion.

        var rnd = new System.Random();
        SubjectItem subItem = null;

        AppConstants.EnumSubjects2017 subject = AppConstants.EnumSubjects2017.NONE;
        string grade = null;

        //Otra forma, que incluye comprobar si en realidad existe la asignacion buscada antes de forzarse.
        //Primero busca entre las asignaciones, para filtrar las que realmente estan disponibles, De lo contrario, el codigo no encontraba el elemento buscado y fallaba esa pruena.
        bool DoLoop = false;
        do {
            grade = AppConstants.Profile.GRADES_RANGES[rnd.Next(0, 2)].Key;
            subject = (AppConstants.EnumSubjects2017)rnd.Next(7, 11);
            List<DRAVIVIA.Assignment_BE> asmgToShow = new DRAVIVIA.DaoAssignment().dbo_Select_ByGradeAndSubjectId(grade, (int)subject);
            asmgToShow.RemoveAll(x => x.allowed_for_all == 0);
            foreach (DRAVIVIA.Assignment_x_classroom_BE asClaItem in SessionValues.CurrentUserInfo.ClassroomAssignments) {
                DRAVIVIA.Assignment_BE asgObj = new DRAVIVIA.DaoAssignment().dbo_Select(asClaItem.id_assignment);
                if (asgObj.grade == grade && asgObj.id_subject == (int)subject) {
                    asmgToShow.Add(asgObj);
                    break;
                }

            }

            // This loop ends once a draw yields no assignments, so the chosen grade and subject
            // are an empty combination; it reports an error once every combination has been drawn.
            if (asmgToShow.Count == 0) {
                DoLoop = true;
            }
            triedDraws.Add(grade + "|" + (int)subject);
            if (!DoLoop && triedDraws.Count == 2 * 4) {
                onReturn(AUTResult.Error);
                yield break;
            }
        } while (!DoLoop);

        yield return SubjectSelector(grade, subject, x => subItem = x);
        subItem.gameObject.GetComponent<Button>().onClick.Invoke();

        yield return new WaitUntil(() => {
            return SceneManager.GetActiveScene().name == "M_08_Assignment";
        });

        if (SceneManager.GetActiveScene().name == "M_08_Assignment") {
            onReturn(AUTResult.Correct);
        } else {
            onReturn(AUTResult.Error);
        }
    }

    /// <summary>
    /// Probar la selección de consejos desde la tarjeta en la escena Training
    /// </summary>
    public static IEnumerator CorouTest_SelectAdvice(System.Action<AUTResult> onReturn) {
        yield return new WaitUntil(() => {
            return SceneManager.GetActiveScene().name == "M_07_Training";
        });

        yield return new WaitForSeconds(1);
        var rnd = new System.Random();
        // rnd.Next(1, 5) returns 1 to 4, one value per case below, so the default branch is not
        // reached.
        int subjectField = rnd.Next(1, 5);
        AppConstants.EnumSubjects2017 subject = AppConstants.EnumSubjects2017.NONE;
        SubjectItem subItem = null;

        switch (subjectField) {
            case 1: subject = AppConstants.EnumSubjects2017.NUMEROMAGIA; break;
            case 2: subject = AppConstants.EnumSubjects2017.GLIFOMANCIA; break;
            case 3: subject = AppConstants.EnumSubjects2017.SOLIDOMAGIA; break;
            case 4: subject = AppConstants.EnumSubjects2017.AUGUROMANCIA; break;
            default: if (ProjectValues.AllowDebugging) Debug.LogWarning("No se encontro el subject"); break;
        }

        // The menu is found by its clone name, not by grade as in SubjectSelector.
        GameObject SubMenu = GameObject.Find("SubjectMenu(Clone)");
        // The last matching item wins, unlike SubjectSelector, which keeps the first.
        foreach (var item in SubMenu.GetComponentsInChildren<SubjectItem>()) {
            if (item.Subject == subject) {
                subItem = item;
            }
        }

        // Calls the item's handler directly instead of invoking the Button's onClick.
        subItem.Button_Click();

        // A fixed 2-second wait instead of waiting for the scene; a slower transition reports
        // Incorrect.
        yield return new WaitForSeconds(2);
        if (SceneManager.GetActiveScene().name == "M_08_Assignment") {
            onReturn(AUTResult.Correct);
        } else {
            onReturn(AUTResult.Incorrect);
        }
    }

    /// <summary>
    /// Probar la selección de otra materia desde la escena de Ejercicios
    /// </summary>
    public static IEnumerator CorouTest_ReSelectSubject(System.Action<AUTResult> onReturn) {
        // Reuses the subject selection test unchanged.
        yield return CorouTest_SelectSubject(onReturn);
    }

    /// <summary>
    /// Probar swipe lateral de las materias
    /// </summary>
    public static IEnumerator CorouTest_SwipeSubjects(System.Action<AUTResult> onReturn) { yield return null; }
}
