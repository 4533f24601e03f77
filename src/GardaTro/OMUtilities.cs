using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using static AppConstants;
using DRAVIVIA;
using UnityEngine;

public class OMUtilities {
	/// <summary>
	/// Shuffles in place and returns the same list. Random.Range(int, int) excludes its upper
	/// bound, so index lies in [i, Count-1]. Example: with 4 items, i = 0 swaps with any of 0
	/// through 3.
	/// </summary>
	public static List<T> ShuffleList<T>(List<T> list) {
		T value;
		int index;
		for(int i = 0; i < list.Count; i++) {
			value = list[i];
			index = UnityEngine.Random.Range(i, list.Count);
			list[i] = list[index];
			list[index] = value;
		}
		return list;
	}
	
	//============================================================================//
	//MÉTODO PARA QUITAR ACENTOS Y CARACTERES ESPECIALES
	//============================================================================//
	public static string ClearSpecialChars(string currentanswerinput){
        // FormD splits an accented letter into its base letter plus combining marks. Dropping the
        // marks and recomposing turns "canción" into "cancion". A null input throws.
        string normalizedString = currentanswerinput.Normalize( NormalizationForm.FormD );
        StringBuilder stringBuilder = new StringBuilder();

        for( int i = 0; i < normalizedString.Length; i++ )
        {
            UnicodeCategory unicodeCategory = CharUnicodeInfo.GetUnicodeCategory( normalizedString[i] );
            if( unicodeCategory != UnicodeCategory.NonSpacingMark )
            {
                stringBuilder.Append( normalizedString[i] );
            }
        }

        string cleanString = stringBuilder.ToString().Normalize( NormalizationForm.FormC );
        return cleanString;
	}
	
	/// <summary>
	/// Gets the name of the file.
	/// </summary>
	/// <returns>The file name.</returns>
	/// <param name="URL">URL.</param>
	public static string GetFileNameFromURL(string URL){
		string[] nombreArchivos;
		try {
			Uri uri = new Uri(URL);
			nombreArchivos = uri.LocalPath.Split('/');
		}
		catch {
			nombreArchivos = URL.Split('/');
		}
		return nombreArchivos[nombreArchivos.Length-1];
	}
	
	
	/// <summary>
	/// Debug Class Name output Label
	/// </summary>
	/// <returns>Debug output of This Class</returns>
	/// <param name="type"> pass a specific class to use its name instead of T</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static string DebugClassNameLabel<T> (int group = 0, Type type = null) {
		// Example: for BackgroundProcess the label is ">> BackgroundProcess: ".
		string _name = type!=null?type.Name:typeof (T).Name;
		return ">> " + _name + ": ";
	}
	

	public static int ConvertToSubject2016Id(EnumSubjects2017 subject) {
		// Returns the enum's numeric value unchanged. Nothing here maps it through
		// To2016SubjectId.
		return (int)subject;
	}

	public static string GetSubject2017Name(EnumSubjects2017 _subject) {
		return _subject.ToString();
	}

	public static List<DRAVIVIA.Subject_BE> GetCompatibleWithSubject2017(List<DRAVIVIA.Subject_BE> subjects2016) {
		// Keeps only subjects with ids 7 through 10 inclusive, the range To2017SubjectId passes
		// through unchanged.
		return subjects2016.FindAll(x => x.id >= 7 && x.id <= 10);
	}

	/// <summary>
	/// Convierte del subject_id 2016 al subject_id 2017
	/// </summary>
	/// <returns>The sub2017.</returns>
	/// <param name="subjectId">Subject identifier.</param>
	public static EnumSubjects2017 ConvertToSubject2017(int subjectId) {
		// Ids with no mapping arrive here as 0 and are cast as they are.
		return (EnumSubjects2017)To2017SubjectId(subjectId);
	}

	/// <summary>
	/// Converts the subject identifier to subject2016 identifier.
	/// </summary>
	/// <returns>The subject to the v.</returns>
	/// <param name="subjectId">Subject identifier.</param>
	public static int To2016SubjectId(int subjectId) {
		// Inverse of To2017SubjectId for 7 through 10, so To2016SubjectId(To2017SubjectId(3)) is
		// 3. Ids 1 through 6 pass through unchanged.
		switch (subjectId) {
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
			case 6:
				return subjectId;
			case 7:
				return 1;
			case 8:
				return 3;
			case 9:
				return 6;
			case 10:
				return 2;
			default:
				if (ProjectValues.AllowDebugging) Debug.LogError("Related element not found.");
				return 0;
		}
	}

	/// <summary>
	/// Converts the subject identifier to subject2017 identifier.
	/// </summary>
	/// <returns>The subject to the v.</returns>
	/// <param name="subjectId">Subject identifier.</param>
	public static int To2017SubjectId(int subjectId) {
		// Ids 4 and 5 have no mapping and return 0, as does anything outside 1 through 10.
		switch (subjectId) {
			case 1:
				return 7;
			case 3:
				return 8;
			case 6:
				return 9;
			case 2:
				return 10;
			case 7:
			case 8:
			case 9:
			case 10:
				return subjectId;
			default:
				if (ProjectValues.AllowDebugging) Debug.LogError("Related Subject not found.");
                return 0;
        }
	}


	/// <summary>
	/// Espera mientras se cumpla una condición, o cuando haya pasado <maxTime> segundos.
	/// </summary>
	/// <returns>The while or time.</returns>
	/// <param name="predicate">Predicate.</param>
	/// <param name="maxTime">Max time.</param>
	public static IEnumerator WaitWhileOrTime(Func<bool> predicate, float maxTime) {
		// Ends when the predicate turns false or maxTime seconds have passed. Time.time is scaled,
		// so with timeScale 0 only the predicate can end the wait.
		float t = Time.time;
		yield return new WaitWhile(() => predicate() && Time.time - t < maxTime);
	}
}

/// <summary>
/// A bool held by reference: every holder of the same instance sees changes to Value. Applying ! to
/// a null RefBool throws.
/// </summary>
public class RefBool {
	public RefBool(bool value = false) {
		Value = value;
	}
	public bool Value { get; set; }
	
	#region Operator Overloads Region
	public static bool operator !(RefBool c) {
		return !c.Value;
	}
	#endregion
}

namespace GardaTro {
	public class Unicode {
		/// <summary>
		/// The table stays empty until an instance is constructed.
		/// </summary>
		public static readonly Dictionary<Char, Char> replacements = new Dictionary<Char, Char>();
		public Unicode() {
			// Each new instance refills the shared static table. Clearing first keeps Add from
			// throwing on keys that are already present.
			replacements.Clear();
			replacements.Add('Á', 'A');
			replacements.Add('É', 'E');
			replacements.Add('Í', 'I');
			replacements.Add('Ó', 'O');
			replacements.Add('Ú', 'U');
			replacements.Add('á', 'a');
			replacements.Add('é', 'e');
			replacements.Add('í', 'i');
			replacements.Add('ó', 'o');
			replacements.Add('ú', 'u');
			replacements.Add('Ç', 'C');
			replacements.Add('ç', 'c');
		}
	}
}
