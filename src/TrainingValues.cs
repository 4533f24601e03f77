using System;
using System.Collections.Generic;
using static AppConstants;
using DRAVIVIA;

public class TrainingValues {

	/// <summary>
	/// Only CurrentExercisesLog starts as an empty list. Every other list here stays null until
	/// assigned.
	/// </summary>
	static TrainingValues() {
		CurrentExercisesLog = new List<Exercise_x_profile_BE>();
	}
	public static string CurrentGrade { get; protected set; }
	
	public static Subject_BE CurrentSubject {  get; protected set; }
	
	public static Assignment_BE CurrentAssignment { get; protected set; }
	
	public static List<ExerciseClass> Exercises { get; protected set; }
	
	public static int ExerciseIndex { get;  protected set; }
	
	public static Advice_BE Advice { get; protected set; }	
	
	public static DateTime AssignmentInitTime { get; protected set; }

	public enum AssignmentMenuMode { Training, Advices, Classroom, Zero = Training, Assignments = Training, MyAssignments = Training }
	public static AssignmentMenuMode Mode { get; protected set; }

	public static List<Exercise_x_profile_BE> CurrentExercisesLog { get; protected set; }
	
	/// <summary>
	/// Si existira otra lista de Asignaciones desde un Cloud DB, Crear una lista temporal.
	/// operar, y actualizar la lista original con los datos obtenidos para que los cambios
	/// lleguen a los otros elementos que consumen << TrainingValues.Assignments >>
	/// </summary>
	public static List<Subject_BE> Subjects { get; protected set; }
	public static List<Assignment_BE> Assignments { get; protected set; }
}
