/*
 * Converts JSON nodes from the backend into lists of entity objects. Each list reader walks an
 * array node and turns every element into one entity through an explicit conversion from JSONNode.
 * The entities keep the order of the array.
 */
using System;
using System.Collections.Generic;
using DRAVIVIA;
using SimpleJSON;
using UnityEngine;

public abstract class JSONReader {
	/// <summary>
	/// Lee JSONNode y retorna una lista generica con las rutas de Imagen
	/// </summary>
	/// <returns>Lista generica de rutas de imagenes.</returns>
	/// <param name="imageArray">JSONNode</param>
	public static List<string> ReadURLs(JSONNode imageArray) {
		List<string> images = new List<String> ();
		// Each element is itself an array whose first item is an image path. The value that
		// ComNetworkValues.GetImageURL returns for that path is what gets stored.
		for (int i=0; i < imageArray.Count; i++) {
            images.Add(ComNetworkValues.GetImageURL((string)imageArray[i][0]));
		}
		return images;
	}
	
	
	/// <summary>
	/// Lee JSONNode y retorna una lista generica con las asignaciones
	/// según el entorno de desarrollo, Se modifico a un formato que recibirá
	///  para cumplir con el método.
	/// </summary>
	/// <returns>El de asignaciones.</returns>
	/// <param name="nodo">Nodo.</param>
	public static List<Assignment_BE> ReadAssignmentsFromJSON (JSONNode nodo) {
		List<Assignment_BE> resultado = new List<Assignment_BE>();
		//=====         RECORRIDO DEL JSON
		JSONNode c = JSONNode.Parse (nodo ["rows"].ToString ());
		int contador = 0;
		for(int i=0;i<c.Count;i++){
			contador++;
			JSONNode o = c[i];
			Assignment_BE assignment = (Assignment_BE) o;
			// Every assignment read here gets allowed_for_all set to 1, which overrides any value
			// that came from the JSON.
			assignment.allowed_for_all = 1;
			resultado.Add(assignment);
				
		}
		return resultado;
	}

	public static List<Exercise_BE> ReadExercisesFromJSON(JSONNode nodo) {
		List<Exercise_BE> resultado = new List<Exercise_BE>();
		// Uses the same rows-based parsing as the assignments reader but leaves every field of the
		// result unchanged.
		JSONNode c = JSONNode.Parse (nodo ["rows"].ToString ());
		int contador = 0;
		for(int i=0;i<c.Count;i++){
			contador++;
			JSONNode o = c[i];
			Exercise_BE exercise = (Exercise_BE) o;
			resultado.Add(exercise);
		}
		return resultado;
	}

	public static List<Alternative_BE> ReadAlternativesFromJSON(JSONNode nodo) {
		List<Alternative_BE> resultado = new List<Alternative_BE>();
		// Uses the same rows-based parsing; the order of the alternatives follows the rows array.
		JSONNode c = JSONNode.Parse (nodo ["rows"].ToString ());
		int contador = 0;
		for(int i=0;i<c.Count;i++){
			contador++;
			JSONNode o = c[i];
			Alternative_BE obj = (Alternative_BE) o;
			resultado.Add(obj);
		}
		return resultado;
	}

	public static List<Advice_BE> ReadAdvicesFromJSON (JSONNode nodo) {
		List<Advice_BE> resultado = new List<Advice_BE>();
		//=====         RECORRIDO DEL JSON
		JSONNode c = JSONNode.Parse (nodo ["rows"].ToString ());
		int contador = 0;
		for(int i=0;i<c.Count;i++){
			contador++;
			JSONNode o = c[i];
			Advice_BE obj = (Advice_BE) o;
			resultado.Add(obj);
				
		}
		return resultado;
	}

	#region Profile Records
	public static List<Exercise_x_profile_BE> Read_exercise_x_profile(JSONNode nodo) {
		var resultado = new List<Exercise_x_profile_BE>();
		for (int i = 0; i < nodo.Count; i++) {
			var obj = new Exercise_x_profile_BE();
			Debug.LogError("Falta corregir la siguiente linea por migración!");
			resultado.Add(obj);
		}
		return resultado;
	}

	public static List<Cards_unblocked_x_profile_BE> Read_cards_x_profile(JSONNode nodo) {
		var resultado = new List<Cards_unblocked_x_profile_BE>();
		for(int i=0;i<nodo.Count;i++){
			var obj = new Cards_unblocked_x_profile_BE();
			Debug.LogError("Falta corregir la siguiente linea por migración!");
			resultado.Add(obj);
		}
		return resultado;
	}
	
	public static List<Enemies_defeated_BE> Read_enemies_x_profile(JSONNode nodo) {
		var resultado = new List<Enemies_defeated_BE>();
		for (int i = 0; i < nodo.Count; i++) {
			var obj = new Enemies_defeated_BE();
			Debug.LogError("Falta corregir la siguiente linea por migración!");
			resultado.Add(obj);
		}
		return resultado;
	}
	
	public static List<Assignment_x_profile_BE> Read_assignments_x_profile(JSONNode nodo) {
		var resultado = new List<Assignment_x_profile_BE>();
		for (int i = 0; i < nodo.Count; i++) {
			var obj = new Assignment_x_profile_BE();
			Debug.LogError("Falta corregir la siguiente linea por migración!");
			resultado.Add(obj);
		}
		return resultado;
	}
	#endregion
}
