/*
 * Test component that generates random assignment-per-profile records, one per fixed update. It
 * then inserts the whole list in a single DAO call.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(SessionTracker))]
public class MinorTests : MonoBehaviour {

    static readonly string CN = OMUtilities.DebugClassNameLabel<MinorTests>();
    [SerializeField] private int Ammount_Registry_To_Create = 1001;

	// Use this for initialization
	void Start ()
    {
        StartCoroutine(PopulateTable(Ammount_Registry_To_Create));
	}

    private System.Collections.IEnumerator PopulateTable(int qtyRegisters)
    {
        List<DRAVIVIA.Assignment_x_profile_BE> a_x_p_list = new List<DRAVIVIA.Assignment_x_profile_BE>();

        for (int i = 0; i < qtyRegisters; i++)
        {
            a_x_p_list.Add(new DRAVIVIA.Assignment_x_profile_BE()
            {
                id_assignment = Mathf.RoundToInt(UnityEngine.Random.Range(1, 501)),
                id_profile = Mathf.RoundToInt(UnityEngine.Random.Range(1, 11)),
                completed = Mathf.RoundToInt(UnityEngine.Random.Range(0, 101)),
                exercise_state = string.Empty,
                created = System.DateTime.UtcNow.AddDays(UnityEngine.Random.Range(-15f, 15f))
            });
            UnityEngine.Debug.Log(CN + "... New registry generated: " + a_x_p_list[i]);
            // Generation is spread over fixed steps, so 1001 records take about 20 seconds at a
            // 0.02 s timestep.
            yield return new WaitForFixedUpdate();
        }

        UnityEngine.Debug.Log(CN + "... Data created. Inserting to the Database.");

        DRAVIVIA.DaoAssignment_x_profile dao_a_x_p = new DRAVIVIA.DaoAssignment_x_profile();
        dao_a_x_p.dbo_Insert(a_x_p_list);

        UnityEngine.Debug.Log(CN + "... Insert Done. Getting Server Time.");
    }
}
