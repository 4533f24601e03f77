using DRAVIVIA;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ControlTables
{
    private const int BDLimit = 1000;
    private const int minimunTableBD = 200;

    /// <summary>
    /// Elimina los datos redundantes o viejos de la palicación
    /// para no desbordar la BD.
    /// </summary>
    /// <param name="onReturn">Función a la que se le devolverá la invocación.</param>
    /// <param name="onProgress">
    /// Función para mostrar cuanto se ha progresado.
    /// Los parametros son el número actual y el número total de pasos.
    /// </param>
    /// <returns></returns>
    public static IEnumerator CleanupData(Action onReturn = null, Action<int, int> onProgress = null)
    {
        if (ProjectValues.AllowDebugging) { Debug.Log(CN + "Iniciando limpiesa de BD..."); }
        DaoAssignment_x_profile dao_a_x_p = new DaoAssignment_x_profile();

        int currentRegsOnAsmXProf = dao_a_x_p.dbo_Count();
        // Cleanup runs only once the table holds at least BDLimit rows.
        if (currentRegsOnAsmXProf < BDLimit)
        {
            if (ProjectValues.AllowDebugging) { Debug.Log(CN + "...Still under the limit... no need to clean"); }
            if (onReturn != null) { onReturn.Invoke(); }
            yield break;
        }

        if (ProjectValues.AllowDebugging) { Debug.Log(CN + "...Start cleaning process... reading data..."); }
        // Unfinished assignments are deleted only when they are more than a day old, measured with
        // synced time.
        DateTime aDayAgo = SessionTracker.StaticInstance.SyncPlusAppTime.AddDays(-1);
        List<Assignment_x_profile_BE> asgmToDelete = dao_a_x_p.dbo_Select_All_NonCompleted_OlderThan(aDayAgo);
        // Completed duplicates are also removed, but only while more than minimunTableBD rows
        // would remain after the first set of deletions.
        if (currentRegsOnAsmXProf - asgmToDelete.Count > minimunTableBD)
        {
            asgmToDelete.AddRange(dao_a_x_p.dbo_Select_All_Completed_And_Repeated_Except_Lastest());
        }
            
        if (asgmToDelete.Count == 0)
        {
            if (ProjectValues.AllowDebugging) { Debug.Log(CN + "...No redundant data to delete. Ending Cleanup."); }
            if (onReturn != null) { onReturn.Invoke(); }
            yield break;
        }

        for (int i = 0; i < asgmToDelete.Count; i++)
        {
            if (ProjectValues.AllowDebugging) { Debug.Log(CN + "deleting... " + asgmToDelete[i].id); }
            dao_a_x_p.dbo_Delete(asgmToDelete[i].id);
            // Progress reports the index just deleted, from 0 to count-1, out of the total.
            if (onProgress != null) onProgress(i, asgmToDelete.Count);
            // One row is deleted per frame so the game keeps responding during cleanup.
            yield return new WaitForEndOfFrame();
        }

        if (ProjectValues.AllowDebugging) { Debug.Log(CN + "...Cleanup compete... Registries Deleted: " + asgmToDelete.Count); }
        if (onReturn != null) { onReturn.Invoke(); }
        yield break;
    }

    private static readonly string CN = OMUtilities.DebugClassNameLabel<ControlTables>(3, null);
}
