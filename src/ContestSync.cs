/*
 * Wraps the contest web services as Unity coroutines. Each public method builds a TWST request
 * against NetworkValues.ServerURL, yields its TokenMultiprocessTransaction with the caller's
 * cancel flag, and copies the transaction's LastProcessError into the handler's inherited state.
 * It parses the "result" field of the response only when IsLastProcessOK holds, and it catches
 * every parse exception. It then calls onReturn with the parsed value, or with null, 0 or a
 * default struct. LastProcessError is one field on the instance, so each finished call overwrites
 * it. GetPackage hands its body to ParseContestAssignmentJSON, and both send methods decode
 * through the ResultResponce conversion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DRAVIVIA;
using SimpleJSON;
using UnityEngine;

public class ContestSync : WebSyncHandler
{
	/// <summary>
	/// Prefix added to every debug message so that log lines identify this handler.
	/// </summary>
	private static readonly String CN = OMUtilities.DebugClassNameLabel<ContestSync>();
	
	public ContestSync () 
	{	
	}
	
	/// <summary>
	/// Obtiene el estado de un concurso determinado
	/// </summary>
	/// <param name='contestId'>
	/// Identificador del concurso
	/// </param>
	/// <param name='onReturn'>
	/// Acción que recibe como parámetro el estado del concurso. Retorna 0 si no se obtuvo el estado
	/// </param>
	public IEnumerator GetContestStatus (int contestId, Action<int> onReturn, RefBool cancel = null)
	{
		if (ProjectValues.AllowDebugging) {
			Debug.Log (CN + "Obteniendo estado del concurso " + contestId + "...");
		}

		// The status path comes from WebServicesURLs. Unlike the other requests here, it is built
		// with neither a form nor a header style.
		TWST wst = new TWST (NetworkValues.ServerURL + WebServicesURLs.Contest.WS_GET_STATUS(contestId));

		yield return wst.TokenMultiprocessTransaction (cancel);
		LastProcessError = wst.LastProcessError;
		string response = wst.LastPetition.text;

		// Nullable so that the log can tell a missing or unparsable body from a real status. The
		// callback turns both cases into 0.
		int? result = default(int?);
		if (IsLastProcessOK) {
			try {
				// The body must be a bare integer: "3" gives status 3. Any other text, such as a
				// JSON object, makes int.Parse throw, and the callback then receives 0.
				result = int.Parse (response);
			} catch(Exception ex) {
				if (ProjectValues.AllowDebugging) {
					Debug.LogWarning (CN + "Error al convertir responce a int: " + ex.Message);
				}
				// Records the bad body as a format error, so the outcome reported to callers
				// reflects it rather than the successful transport.
				LastProcessError = EnumErrorTypes.ERROR_WS_RESPONSE_FORMAT;
			}
		}		

		if (ProjectValues.AllowDebugging) {
			Debug.Log (CN + (IsLastProcessOK ? "...se obtubieron " + 1 + " elementos." : "...error, no se obtubieron elementos."));
		}
		if (ProjectValues.AllowDebugging) {
			Debug.Log (CN + (result.HasValue ? "Return: " + result.ToString () : "Return null."));
		}
		if (onReturn != null) {
			onReturn (result.HasValue ? result.Value : 0);
		}
	}
	
	/// <summary>
	/// Obtiene la lista de todos los concursos para los cuales el estudiante está inscrito o puede inscribir
	/// </summary>
	/// <param name='onReturn'>
	/// Acción que recibe como parámetro la lista de concursos para el estudiante. Retorna null si no hay concursos
	/// </param>
	public IEnumerator GetUpcomingContestForCurrent (Action<List<Contest_BE>> onReturn, RefBool cancel = null)
	{
		if (ProjectValues.AllowDebugging) {
			Debug.Log (CN + "Obteniendo lista de próximos concursos para perfil actual... ");
		}

		// The session clock is synchronised with the server, using the same cancel flag, before
		// the list request is sent.
		yield return SessionTracker.SyncStaticPersistentClockWithServer(cancel);

		// The type query parameter selects enrolled contests. GetFinishedContestForCurrent uses
		// the same endpoint with type=finished.
		TWST wst = new TWST (NetworkValues.ServerURL + "app/contest?type=enrolled", null, WSTHeaderStyle.Contest);

		yield return wst.TokenMultiprocessTransaction (cancel);
		LastProcessError = wst.LastProcessError;
		string response = wst.LastPetition.text;

		List<Contest_BE> result = null;
		if (IsLastProcessOK) {
			try {
				JSONNode jN = JSONNode.Parse(response)["result"];
				// Each array element is cast to Contest_BE through its conversion from JSONNode.
				// If any element fails, the whole list is discarded and result stays null.
				result = jN.ToList().ConvertAll<Contest_BE>(x=>(Contest_BE)x);
				
			} catch(Exception ex) {
				if (ProjectValues.AllowDebugging) {
					Debug.LogWarning (CN + "Error al convertir JSONNode a List<Contest_BE>: " + ex.Message);
				}
				LastProcessError = EnumErrorTypes.ERROR_WS_RESPONSE_FORMAT;
			}
		}		

		if (ProjectValues.AllowDebugging) {
			Debug.Log (CN + (IsLastProcessOK ? "...se obtubieron " + result.Count + " elementos." : "...error, no se obtubieron elementos."));
		}
		if (ProjectValues.AllowDebugging) {
			Debug.Log (CN + (result != null ? "Return: " + result.ToString () : "Return null."));
		}
		if (onReturn != null) {
			onReturn (result);
		}
	}

	public IEnumerator GetFinishedContestForCurrent (Action<List<Contest_x_profile_BE>> onReturn, RefBool cancel = null)
	{
		if (ProjectValues.AllowDebugging) {
			Debug.Log (CN + "Obteniendo lista de concursos finalizados para perfil actual... ");
		}

		yield return SessionTracker.SyncStaticPersistentClockWithServer(cancel);
		
		TWST wst = new TWST (NetworkValues.ServerURL + "app/contest?type=finished", null, WSTHeaderStyle.Contest);
		
		yield return wst.TokenMultiprocessTransaction (cancel);
		LastProcessError = wst.LastProcessError;
		string response = wst.LastPetition.text;
		
		List<Contest_x_profile_BE> result = null;
		if (IsLastProcessOK) {
			try {
				JSONNode jN = JSONNode.Parse(response)["result"];
				// Finished contests are read as Contest_x_profile_BE rather than Contest_BE, one
				// element per array entry.
				result = jN.ToList().ConvertAll<Contest_x_profile_BE>(x=>(Contest_x_profile_BE)x);
				
			} catch(Exception ex) {
				if (ProjectValues.AllowDebugging) {
					Debug.LogWarning (CN + "Error al convertir JSONNode a List<Contest_BE>: " + ex.Message);
				}
				LastProcessError = EnumErrorTypes.ERROR_WS_RESPONSE_FORMAT;
			}
		}		
		
		if (ProjectValues.AllowDebugging) {
			Debug.Log (CN + (IsLastProcessOK ? "...se obtubieron " + result.Count + " elementos." : "...error, no se obtubieron elementos."));
		}
		if (ProjectValues.AllowDebugging) {
			Debug.Log (CN + (result != null ? "Return: " + result.ToString () : "Return null."));
		}
		if (onReturn != null) {
			onReturn (result);
		}
	}

	/// <summary>
	/// Obtiene un concurso determinado
	/// </summary>
	/// <param name='contestId'>
	/// Identificador del concurso
	/// </param>
	/// <param name='onReturn'>
	/// Acción que recibe como parámetro el concurso. Retorna null si no hay concurso
	/// </param>
	public IEnumerator GetContestDetails (int contestId, Action<Contest_x_profile_BE> onReturn, RefBool cancel = null)
	{
		if (ProjectValues.AllowDebugging) {
			Debug.Log (CN + "Obteniendo detalles del concurso " + contestId + "...");
		}
		
		// The path is built inline from the contest id: id 12 gives app/contest/12 under the
		// server URL.
		TWST wst = new TWST (NetworkValues.ServerURL + "app/contest/" + contestId, null, WSTHeaderStyle.Contest);
		
		yield return wst.TokenMultiprocessTransaction (cancel);
		LastProcessError = wst.LastProcessError;
		string response = wst.LastPetition.text;
		
		Contest_x_profile_BE result = null;
		if (IsLastProcessOK) {
			try {
				JSONNode jN = JSONNode.Parse (response) ["result"];
				// Relies on a user-defined conversion from JSONNode to Contest_x_profile_BE.
				// Whatever that conversion throws is caught below.
				result = jN;
				
			} catch (Exception ex) {
				if (ProjectValues.AllowDebugging) {
					Debug.LogWarning (CN + "Error al convertir JSONNode a Contest_BE: " + ex.Message);
				}
				LastProcessError = EnumErrorTypes.ERROR_WS_RESPONSE_FORMAT;
			}
		}		
		
		if (ProjectValues.AllowDebugging) {
			Debug.Log (CN + (IsLastProcessOK ? "...se obtubieron " + 1 + " elementos." : "...error, no se obtubieron elementos."));
		}
		if (ProjectValues.AllowDebugging) {
			Debug.Log (CN + (result != null ? "Return: " + result.ToString () : "Return null."));
		}
		if (onReturn != null) {
			onReturn (result);
		}
	}

	/// <summary>
	/// Obtiene la lista de todos los paquetes para un concurso determinado
	/// </summary>
	/// <param name='onReturn'>
	/// Acción que recibe como parámetro la lista de paquetes para el estudiante. Retorna null si no hay concursos
	/// </param>
	public IEnumerator GetContestPackages (int contestId, Action<List<int>> onReturn, RefBool cancel = null)
	{
		if (ProjectValues.AllowDebugging) {
			Debug.Log (CN + "Obteniendo paquetes del concurso " + contestId + "...");
		}

		TWST wst = new TWST (NetworkValues.ServerURL + WebServicesURLs.Contest.WS_GET_PACKAGES(contestId), null, WSTHeaderStyle.Contest);

		yield return wst.TokenMultiprocessTransaction (cancel);
		LastProcessError = wst.LastProcessError;
		string response = wst.LastPetition.text;

		List<int> result = null;
        if (IsLastProcessOK)
        {
            try
            {
                JSONNode jN = JSONNode.Parse(response)["result"];
                // Each array element becomes one package id: [4,7,9] gives a list of three ints.
                result = jN.ToList().ConvertAll<int>(x => (int)x);
            }
            catch (Exception ex)
            {
                if (ProjectValues.AllowDebugging)
                {
                    Debug.LogWarning(CN + "Error al convertir JSONNode a int[]: " + ex.Message);
                }
                LastProcessError = EnumErrorTypes.ERROR_WS_RESPONSE_FORMAT;
            }
        }
        		

		if (ProjectValues.AllowDebugging) {
			Debug.Log (CN + (IsLastProcessOK ? "...se obtubieron " + result.Count + " elementos." : "...error, no se obtubieron elementos."));
		}
		if (ProjectValues.AllowDebugging) {
			Debug.Log (CN + (result != null ? "Return: " + result.ToString () : "Return null."));
		}
		if (onReturn != null) {
			onReturn (result);
		}
	}
	
	/// <summary>
	/// Downloads one package. The callback receives the assignment and the image URLs to fetch, or
	/// two nulls when the transaction or the parsing fails. A parse failure is only logged and
	/// leaves LastProcessError unchanged, so callers detect it by the null assignment.
	/// </summary>
	public IEnumerator GetPackage (int packageId, Action<AssignmentClass, List<Tuple<ImgResType, string>>> onReturn, RefBool cancel = null)
	{
		if (ProjectValues.AllowDebugging) {
			Debug.Log (CN + "Obteniendo contenido del paquete " + packageId + "...");
		}
		
		TWST wst = new TWST (NetworkValues.ServerURL + "app/package/" + packageId, null, WSTHeaderStyle.Contest);
		
		yield return wst.TokenMultiprocessTransaction (cancel);
		LastProcessError = wst.LastProcessError;

		AssignmentClass asgmC = null;
		List<Tuple<ImgResType, string>> downloadFiles = null;
		// Starts true, so that when no parsing was attempted the log below depends on
		// IsLastProcessOK alone.
		bool parseOk = true;
		if (IsLastProcessOK) {
			parseOk = ParseContestAssignmentJSON (wst.LastPetition.text, out asgmC, out downloadFiles);
		}
				
		if (ProjectValues.AllowDebugging) {
			Debug.Log (CN + (IsLastProcessOK && parseOk ? "...se obtubo un assigment y " + downloadFiles.Count + " imagenes para descargar." : "...error, no se obtubieron elementos."));
		}
		if (ProjectValues.AllowDebugging) {
			Debug.Log (CN + (asgmC != null ? "Return: " + asgmC.ToString() + "; " + downloadFiles.ToString() : "Return null."));
		}
		if (onReturn != null) {
			onReturn (asgmC, downloadFiles);
		}
	}

	

    /// <summary>
    /// Submits one package's exercise status string with a PUT and returns the server's updated
    /// totals. On any failure the callback gets default(ResultResponce), whose fields are all zero.
    /// LastProcessError is then the only way to tell a failed post from a zero score.
    /// </summary>
    public IEnumerator SendPackageResult(int contestId, int packageId, string exercisesStatus, Action<ResultResponce> onReturn, RefBool cancel = null)
    {
        if (ProjectValues.AllowDebugging)
        {
            Debug.Log(CN + "Enviando resultado de paquete y obteniendo resultado...");
        }

        // An empty WWWForm is created up front so that the fields below can be added to wst.Params
        // before the transaction starts.
        TWST wst = new TWST(NetworkValues.ServerURL + WebServicesURLs.Contest.WS_SEND_PACKAGE(contestId), new WWWForm(), WSTHeaderStyle.PUT);

        wst.Params.AddField("id_package", packageId);
        wst.Params.AddField("exercise_status", exercisesStatus);

        yield return wst.TokenMultiprocessTransaction(cancel);
        LastProcessError = wst.LastProcessError;

        string response = wst.LastPetition.text;

        ResultResponce? result = default(ResultResponce?);
        if (IsLastProcessOK)
        {
            try
            {
                JSONNode jN = JSONNode.Parse(response)["result"];
                result = (ResultResponce)jN;
            }
            catch (Exception ex)
            {
                if (ProjectValues.AllowDebugging)
                {
                    Debug.LogWarning(CN + "Error al convertir JSONNode a PackageAnswerResponce: " + ex.Message);
                }
                LastProcessError = EnumErrorTypes.ERROR_WS_RESPONSE_FORMAT;
            }
        }


        if (ProjectValues.AllowDebugging)
        {
            Debug.Log(CN + (IsLastProcessOK ? "...se obtubieron " + 1 + " elementos." : "...error, no se obtubieron elementos."));
        }
        if (ProjectValues.AllowDebugging)
        {
            Debug.Log(CN + (result.HasValue ? "Return: " + result.ToString() : "Return null."));
        }
        if (onReturn != null)
        {
            onReturn(result.HasValue ? result.Value : default(ResultResponce));
        }
    }

    /// <summary>
    /// Reports an enemy outcome with its attempt count and points. The response is decoded exactly
    /// as in SendPackageResult, including the all-zero default on failure.
    /// </summary>
    public IEnumerator SendEnemyResult(int contestId, int enemyDefeated, int attemptsCount, int points, Action<ResultResponce> onReturn, RefBool cancel = null)
    {
        if (ProjectValues.AllowDebugging)
        {
            Debug.Log(CN + "Enviando resultado de enemigo y obteniendo resultado...");
        }

        TWST wst = new TWST(NetworkValues.ServerURL + WebServicesURLs.Contest.WS_SEND_ENEMY(contestId), new WWWForm(), WSTHeaderStyle.PUT);

        //Esta es una conveniencia de parte del servidor, porque no permite valor 1
        if(enemyDefeated != 1) {
            // When enemyDefeated is 1 the form carries only attempts_count and points. Example:
            // (1, 3, 50) sends two fields, while (2, 3, 50) sends three.
            wst.Params.AddField("id_enemy", enemyDefeated);
        }
        wst.Params.AddField("attempts_count", attemptsCount);
        wst.Params.AddField("points", points);
        
        yield return wst.TokenMultiprocessTransaction(cancel);
        LastProcessError = wst.LastProcessError;
        
        string response = wst.LastPetition.text;
        
        ResultResponce? result = default(ResultResponce?);
        if (IsLastProcessOK)
        {
            try
            {
                JSONNode jN = JSONNode.Parse(response)["result"];
                result = (ResultResponce)jN;
            }
            catch (Exception ex)
            {
                if (ProjectValues.AllowDebugging)
                {
                    Debug.LogWarning(CN + "Error al convertir JSONNode a PackageAnswerResponce: " + ex.Message);
                }
                LastProcessError = EnumErrorTypes.ERROR_WS_RESPONSE_FORMAT;
            }
        }
        
        
        if (ProjectValues.AllowDebugging)
        {
            Debug.Log(CN + (IsLastProcessOK ? "...se obtubieron " + 1 + " elementos." : "...error, no se obtubieron elementos."));
        }
        if (ProjectValues.AllowDebugging)
        {
            Debug.Log(CN + (result.HasValue ? "Return: " + result.ToString() : "Return null."));
        }
        if (onReturn != null)
        {
            onReturn(result.HasValue ? result.Value : default(ResultResponce));
        }
    }

    



	
    /// <summary>
    /// Fetches contest progress. The callback receives a Contest_x_profile_BE holding only the
    /// total score, the accumulated points and the last defeated enemy, plus one (package id,
    /// completed) pair per package.
    /// </summary>
    public IEnumerator GetContestProgress(int contestId, Action<Contest_x_profile_BE, List<Tuple<int, bool>>> onReturn, RefBool cancel = null)
    {
        if (ProjectValues.AllowDebugging)
        {
            Debug.Log(CN + "Obteniendo progreso del concurso " + contestId + "...");
        }

        TWST wst = new TWST(NetworkValues.ServerURL + WebServicesURLs.Contest.WS_GET_PROGRESS(contestId), null, WSTHeaderStyle.Contest);

        yield return wst.TokenMultiprocessTransaction(cancel);
        LastProcessError = wst.LastProcessError;
        string response = wst.LastPetition.text;

        Contest_x_profile_BE contest = null;
        List<Tuple<int, bool>> packages = null;
        if (IsLastProcessOK)
        {
            try
            {
                JSONNode root = JSONNode.Parse(response)["result"];


                // Created before the loop. If parsing throws part-way through, the callback can
                // receive a partially filled package list together with a null contest.
                packages = new List<Tuple<int, bool>>();

                
                List<JSONNode> listPackages = root["packages"].ToList();
                for (int i = 0; i < listPackages.Count; i++)
                {
                    int m_idPackage = listPackages[i]["id_package"].AsInt;
                    // exercise_status is an array of integer arrays. Each inner array needs at
                    // least two entries because index 1 is read below; a shorter entry throws, and
                    // the whole response counts as a format error.
                    List<List<int>> listAns = listPackages[i]["exercise_status"].ToList().ConvertAll<List<int>>(x=>x.ToList().ConvertAll<int>(y=>y.AsInt));
                    // A package is complete only if it has at least one exercise and every
                    // exercise's second value is 1. Examples: [[5,1],[6,1]] gives true,
                    // [[5,1],[6,0]] gives false, and [] gives false.
                    bool m_eS = listAns.TrueForAll(x => x[1] == 1) && (listAns.Count > 0);

                    packages.Add(new Tuple<int, bool>(m_idPackage, m_eS));
                }

                // Filled by hand instead of through a conversion, so every other field keeps its
                // default value.
                contest = new Contest_x_profile_BE();
                contest.score = root["total_score"].AsFloat;
                contest.Profile_AccumulatedMagicPoints = root["total_points"].AsInt;
                contest.last_enemy_defeated = root["last_enemy_defeated"].AsInt;

                
            }
            catch (Exception ex)
            {
                if (ProjectValues.AllowDebugging)
                {
                    Debug.LogWarning(CN + "Error al convertir JSONNode a ContestClass: " + ex.Message);
                }
                LastProcessError = EnumErrorTypes.ERROR_WS_RESPONSE_FORMAT;
            }
        }
       
        if (ProjectValues.AllowDebugging)
        {
            Debug.Log(CN + (IsLastProcessOK ? "...se obtubieron " + packages.Count + " elementos." : "...error, no se obtubieron elementos."));
        }
        if (ProjectValues.AllowDebugging)
        {
            Debug.Log(CN + (packages != null ? "Return: " + packages.ToString() : "Return null."));
        }
        if (onReturn != null)
        {
            onReturn(contest, packages);
        }
    }

    /// <summary>
    /// Turns a package body into an assignment and a download list. The "result" node becomes the
    /// assignment through an implicit conversion. Each exercise then adds its question image,
    /// followed by the images of its alternatives, in document order. On any exception it returns
    /// false and sets both outputs to null.
    /// </summary>
    private bool ParseContestAssignmentJSON(string data, out AssignmentClass asgmC, out List<Tuple<ImgResType, string>> downloadFiles)
    {
        try {
            JSONNode jN = JSONNode.Parse (data) ["result"];
            asgmC = jN;
            // Double-quote characters are removed from each image value before
            // ComNetworkValues.GetImageURL turns it into a URL.
            string old = "\"";

            List<Tuple<ImgResType, string>> downFiles = new List<Tuple<ImgResType, string>>();
            // Shared by both lambdas and reassigned before each null check, so no value carries
            // over from one exercise or alternative to the next.
            JSONNode node;
            jN["exercises"].ToList().ForEach(x=> 
            {
                node = x["graphic_enunciate"];
                // Entries without an image add nothing. The list can therefore be shorter than the
                // number of questions plus alternatives, or empty.
                if(!node.IsNull) {
                    downFiles.Add(new Tuple<ImgResType, string>(ImgResType.Question, ComNetworkValues.GetImageURL(node.Value.Replace(old, string.Empty))));
                }
                x["alternatives"].ToList().ForEach(a=> 
                {
                    node = a["graphic_alternative"];
                    if(!node.IsNull) {
                        downFiles.Add(new Tuple<ImgResType, string>(ImgResType.Alternative, ComNetworkValues.GetImageURL(node.Value.Replace(old, string.Empty))));
                    }
                });
            });

            downloadFiles = downFiles;

            return true;
        }
        catch {
            if (ProjectValues.AllowDebugging) {
                Debug.LogWarning(CN + "Error al convertir JSONNode a AssignmentClass");
            }
            asgmC = null;
            downloadFiles = null;
            return false;
        }
    }
}

/// <summary>
/// Totals returned after a package or enemy result is sent. Its default value, with every field
/// zero, is what the send methods pass on failure.
/// </summary>
public struct ResultResponce
{
    public int PackagePoints { get; set; }
    public float PackageScore { get; set; }
    public float PackageBonusScore { get; set; }
    public int TotalPoints { get; set; }
    public float TotalScore { get; set; }
    public int ContestStatus { get; set; }

    /// <summary>
    /// Maps the partial_* keys to the Package* properties and the total_* keys to the Total*
    /// properties, with contest_status going to ContestStatus. Both send methods cast the "result"
    /// node through this operator.
    /// </summary>
    public static implicit operator ResultResponce(JSONNode jN)
    {
        return new ResultResponce
        {
            PackagePoints = jN["partial_points"].AsInt,
            PackageScore = jN["partial_score"].AsFloat,
            PackageBonusScore = jN["partial_bonus"].AsFloat,
            TotalPoints = jN["total_points"].AsInt,
            TotalScore = jN["total_score"].AsFloat,
            ContestStatus = jN["contest_status"].AsInt
        };
    }
}
