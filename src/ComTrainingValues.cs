/*
 * Keeps the state of a training session in TrainingValues statics and drives it through a fixed
 * order. Callers set the menu mode, subject and grade, and PrepareAssignmentsToShow fills the
 * assignment list from the local database for that mode. For a chosen assignment, the exercise
 * list is set and InitializeCurrentAssignment resets the index to zero. GetCurrentExercise and
 * SetNextExercise then walk the list, and AddToExerciseLog records one result per exercise id.
 * FinishCurrentAssignment scores the log, stores the result with the session and starts a
 * background sync; ClearAllValues resets everything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVIVIA;
using UnityEngine;
using UnityEngine.Assertions;
using System.Linq.Expressions;

public class ComTrainingValues : TrainingValues
{
    private static readonly string CN = typeof(ComProjectValues).Name + ": ";
    // ============================================================================
    //CONSTRUCTOR
    public ComTrainingValues() {
        // Do not use it !!!!!
    }

    //IMPLEMENTACION DE FUNCIONES AQUI ****************************************
    public static void SetMenuMode(TrainingValues.AssignmentMenuMode mode, GameObject go = null) {
        checkDispatcher(go);
        TrainingValues.Mode = mode;
    }

    public static void SetCurrentSubject(Subject_BE subject, GameObject go = null) {
        checkDispatcher(go);
        TrainingValues.CurrentSubject = subject;
    }

    public static void SetCurrentGrade(string grade = null, GameObject go = null) {
        checkDispatcher(go);
        TrainingValues.CurrentGrade = grade;
    }

    public static void SetAdvice(Advice_BE advice, GameObject go = null) {
        checkDispatcher(go);
        TrainingValues.Advice = advice;
    }

    public static void SetCurrentAssignment(Assignment_BE assignment, GameObject go = null) {
        checkDispatcher(go);
        TrainingValues.CurrentAssignment = assignment;
    }

    public static void SetListExercises(List<ExerciseClass> exercises, GameObject go = null) {
        checkDispatcher(go);
        TrainingValues.Exercises = exercises;
    }

    public static ExerciseClass GetCurrentExercise(GameObject go = null) {
        checkDispatcher(go);
        // Requires Exercises to be set and ExerciseIndex in range; call
        // InitializeCurrentAssignment after setting a new list.
        return TrainingValues.Exercises[TrainingValues.ExerciseIndex];
    }

    public static void InitializeCurrentAssignment(GameObject go = null) {
        checkDispatcher(go);
        TrainingValues.ExerciseIndex = 0;
    }

    public static bool SetNextExercise(GameObject go = null) {
        checkDispatcher(go);
        // Advances only while another exercise remains and returns false at the last one without
        // moving. With 5 exercises, the index stops at 4; an empty list returns false at once.
        if (TrainingValues.ExerciseIndex < TrainingValues.Exercises.Count - 1) {
            TrainingValues.ExerciseIndex++;
            return true;
        }
        return false;
    }

    public static void AddToExerciseLog(Exercise_x_profile_BE exerciseInfo) {
        // Duplicates are detected by id_exercise: the first entry is kept, and later ones for the
        // same exercise only produce a warning.
        if (TrainingValues.CurrentExercisesLog.Exists(exer => exer.id_exercise == exerciseInfo.id_exercise)) {
            if (ProjectValues.AllowDebugging) {
                Debug.LogWarning(CN + "Se está intentando agregar un ejercicio ya existente en la lista CurrentExercisesLog.");
            }
        } else {
            TrainingValues.CurrentExercisesLog.Add(exerciseInfo);
        }
    }

    public static void FinishCurrentAssignment(GameObject go = null) {
        checkDispatcher(go);
        // The score is the percentage of Correct entries, rounded down by integer division: 2
        // correct of 3 gives 200 / 3 = 66. The log must hold at least one entry, otherwise the
        // division throws DivideByZeroException.
        int correctExercises = TrainingValues.CurrentExercisesLog.Count(x => x.status == AppConstants.EnumExerciseStatus.Correct);
        int completedRate = (correctExercises * 100) / TrainingValues.CurrentExercisesLog.Count;

        // exercise_state serialises the log here, which must happen before the log is cleared
        // further down.
        Assignment_x_profile_BE asgm = new Assignment_x_profile_BE() {
            id = 0,
            created = SessionTracker.StaticInstance.SyncPlusAppTime,
            id_profile = SessionValues.CurrentUserInfo.Profile.id,
            id_assignment = TrainingValues.CurrentAssignment.id,
            completed = completedRate,
            exercise_state = ProfileClass.SerializeExercises(TrainingValues.CurrentExercisesLog)
        };

        ComSessionValues.AddToCurrentAssigments(asgm);

        // Only a score of exactly 100 marks the assignment completed. The id is added once, and
        // the list is re-sorted so it stays in ascending order.
        if(asgm.completed == 100 && SessionValues.CurrentUserInfo.CompletedIds.FindIndex(x => x == asgm.id_assignment) == -1) {
            SessionValues.CurrentUserInfo.CompletedIds.Add(asgm.id_assignment);
            SessionValues.CurrentUserInfo.CompletedIds.Sort();
        }

        // Clearing after scoring and serialising gives the next assignment an empty log to fill.
        TrainingValues.CurrentExercisesLog.Clear();

        // The sync coroutine is handed to BackgroundProcess, so this method returns without
        // waiting for it.
        BackgroundProcess.ProcessInBackground(ComSessionValues.OnAssignmentFinished_Sync());
    }

    public static void SetSubjects(List<Subject_BE> subjects, GameObject go = null) {
        checkDispatcher(go);
        TrainingValues.Subjects = subjects;
        if (ProjectValues.AllowDebugging) {
            Debug.Log(CN + "Subjects establecido: " + subjects);
        }
    }

    public static void SetAssignments(List<Assignment_BE> assignments, GameObject go = null) {
        checkDispatcher(go);
        TrainingValues.Assignments = assignments;
        if (ProjectValues.AllowDebugging) {
            Debug.Log(CN + "Assignments establecido: " + assignments);
        }
    }

    public static void ClearAllValues() {
        // Resets every training field: AssignmentInitTime becomes DateTime.MinValue and Mode
        // returns to Training. CurrentExercisesLog is cleared rather than set to null, because
        // AddToExerciseLog and FinishCurrentAssignment use it directly.
        TrainingValues.CurrentGrade = null;
        TrainingValues.CurrentSubject = null;
        TrainingValues.CurrentAssignment = null;
        TrainingValues.Exercises = null;
        TrainingValues.ExerciseIndex = 0;
        TrainingValues.Advice = null;
        TrainingValues.AssignmentInitTime = new DateTime();
        TrainingValues.Mode = TrainingValues.AssignmentMenuMode.Training;
        TrainingValues.CurrentExercisesLog.Clear();
        TrainingValues.Assignments = null;
    }

    // ============================================================================
    //IMPLEMENTACION PRIVADA

    private static void checkDispatcher(GameObject go = null) {
        // Logs only when both a GameObject is passed and debugging is on.
        if (go != null && ProjectValues.AllowDebugging) {
            Debug.Log("***TrainingValuesDispatcher::: ___gameObject::: " + go.name);
        }
    }

    // ============================================================================

    public abstract class Assignment 
    {
        // ****************************************************************************
        protected Assignment() { }

        // ****************************************************************************
        public static void PrepareAssignmentsToShow() {

            // Classroom assignments are loaded first because the Training and Classroom branches
            // read SessionValues.CurrentUserInfo.ClassroomAssignments. The list built for the
            // current Mode is stored with SetAssignments, and an unhandled mode stores null.
            ComSessionValues.Loaders.LoadCurrentUserClassroomAssignments();

            List<Assignment_BE> assignments;
            switch (TrainingValues.Mode) {
                case TrainingValues.AssignmentMenuMode.Training:
                    //obtenemos todos los assignments por curso y grado a ser mostrado...
                    assignments = new DaoAssignment().dbo_Select_ByGradeAndSubjectId(TrainingValues.CurrentGrade, TrainingValues.CurrentSubject.id);
                    // Keeps only assignments whose allowed_for_all is 1. Classroom assignments are
                    // added back below only when they match the current grade and subject.
                    assignments.RemoveAll(x => x.allowed_for_all != 1);

                    foreach (Assignment_x_classroom_BE cAssignment in SessionValues.CurrentUserInfo.ClassroomAssignments) {
                        // Each classroom assignment is fetched separately and compared by grade
                        // and subject id. CurrentSubject must be non-null here, as in the Advices
                        // branch.
                        Assignment_BE assgm = (new DaoAssignment()).dbo_Select(cAssignment.id_assignment);
                        if (assgm.grade == TrainingValues.CurrentGrade && assgm.id_subject == TrainingValues.CurrentSubject.id) {
                            assignments.Add(assgm);
                        }
                    }

                    break;

                case TrainingValues.AssignmentMenuMode.Advices:
                    assignments = new DaoAssignment().dbo_Select_BySubjectWithAdvice(TrainingValues.CurrentSubject.id);
                    break;

                case TrainingValues.AssignmentMenuMode.Classroom:
                    // Classroom mode lists every assignment of the user's classrooms, whatever
                    // their grade or subject, fetched in one call by an array of ids.
                    int[] assignmentsIdList =
                        SessionValues.CurrentUserInfo.ClassroomAssignments
                        .ConvertAll(x => x.id_assignment).ToArray();

                    assignments = new DaoAssignment().dbo_Select(assignmentsIdList);
                    break;
                default:
                    if (ProjectValues.AllowDebugging) {
                        Debug.LogError(CN + "No implementado para este caso");
                    }
                    assignments = null;
                    break;
            }

            ComTrainingValues.SetAssignments(assignments);
        }

    }
}
