/*
 * Applies database schema changes shipped as SQL text assets. GetStructuralUpdateFiles picks the
 * assets whose version, read from the file name, is above the project's current structure version.
 * ProccessStructuralUpdate runs their statements in one rollable transaction. On success it
 * records the highest applied version in both the project values and the game table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DRAVIVIA;

public class StructuralUpdate
{
    private static readonly string CN = OMUtilities.DebugClassNameLabel<DownSync>();

    public StructuralUpdate() { }

    public static List<TextAsset> GetStructuralUpdateFiles()
    {
        if(ProjectValues.AllowDebugging) Debug.Log(CN + "Revisando si es necesario una actualización estructural...");

        var files = TextLib.SQLs;
        // Returns null when there are no SQL assets at all, but an empty list when assets exist
        // and none is newer, so callers must handle both cases.
        if(files.Length == 0)
        {
            if(ProjectValues.AllowDebugging) Debug.Log(CN + "...no se han encontrado archivos SQL, no es necesaria.");
            return null;
        }
        else
        {
            List<TextAsset> listS = new List<TextAsset>();
            foreach(var s in files)
            {
                int fileStrVer = GetStructuralVersionFromFile(s.name);
                // Files are kept in the order TextLib.SQLs gives them; nothing here sorts them by
                // version.
                if(ProjectValues.DBStructureVersion < fileStrVer) listS.Add(s);
            }
            if(ProjectValues.AllowDebugging) Debug.Log(CN + (listS.Count > 0? "...se han encontrado " + listS.Count + " para actualizar.":"...no se han encontrado archivos para actualizar."));
            return listS;
        }
    }

    private static int GetStructuralVersionFromFile(string fileName)
    {
        // The version is the part after the first dot in the third underscore-separated field, so
        // a name like a_b_c.12 gives 12. Names with fewer fields, no dot or non-numeric text there
        // throw.
        return int.Parse(fileName.Split('_')[2].Split('.')[1]);
    }

    public static void ProccessStructuralUpdate(List<TextAsset> updateFiles)
    {
        if(ProjectValues.AllowDebugging) Debug.Log(CN + "Iniciando actualización estructural.");
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // The starting version comes from the dbStructureVersion row, and it is raised as files
        // run.
        int tempStrVer = int.Parse(new DaoGame().dbo_Select_ByName("dbStructureVersion").value);

        DataService dao = new DataService(null, true);
        if(!dao.Error)
        {
            if(ProjectValues.AllowDebugging) Debug.Log(CN + "Capturando version actual de estructura: " + tempStrVer);

            Func<DataService, bool> transition = new Func<DataService, bool>((daob) =>
            {
                foreach(var file in updateFiles)
                {
                    if(ProjectValues.AllowDebugging) Debug.Log(CN + "Attempting to execute SQL in file: " + file.name + "...");
                    if(file.text == string.Empty)
                    {
                        if(ProjectValues.AllowDebugging) Debug.LogWarning(CN + "...file is empty!");
                    }
                    else
                    {
                        int fileStrVer = GetStructuralVersionFromFile(file.name);
                        if(ProjectValues.AllowDebugging) Debug.Log(CN + "...version file " + fileStrVer + "...");

                        // Statements are split on semicolons, so text ending in ';' yields a
                        // trailing empty piece, which is skipped with a warning; for example,
                        // "A;B;" runs A and B.
                        var sqlList = file.text.Split(';');
                        if(ProjectValues.AllowDebugging) Debug.Log(CN + "..." + sqlList.Length + " SQL instrtuctions detected:..");
                        foreach(var sql in sqlList)
                        {
                            if(sql != string.Empty)
                            {
                                if(ProjectValues.AllowDebugging) Debug.Log(CN + "...executing instruction: " + sql);
                                dao.Connection.Execute(sql);
                            }
                            else
                            {
                                if(ProjectValues.AllowDebugging) Debug.LogWarning(CN + "...instruction is empty!");
                            }
                        }
                        // Keeps the highest file version seen, so the stored version does not
                        // depend on file order.
                        if(fileStrVer > tempStrVer) tempStrVer = fileStrVer;
                    }
                }
                return true;
            });
            bool structSuccess;
            // An exception from the transaction is treated as failure, and the connection is
            // closed either way.
            try
            {
                structSuccess = BaseDAO<int>.TryRollableTransaction(dao, transition);
            }
            catch(System.Exception e)
            {
                if(ProjectValues.AllowDebugging) Debug.Log(CN + "Error al ejecutar la actualización estructural: " + e.Message);
                structSuccess = false;
            }
            finally
            {
                dao.Close();
            }

            if(structSuccess)
            {
                // On success the new version goes into the project values first; that value is
                // then written back to the dbStructureVersion row with the session's sync-adjusted
                // time.
                ComProjectValues.SetBDStructureVersion(tempStrVer);
                if(ProjectValues.AllowDebugging) Debug.Log(CN + "Actualizando version estructural en la BD.");
                DaoGame bdStructVer = new DaoGame();
                Game_BE strVer = bdStructVer.dbo_Select_ByName("dbStructureVersion");
                strVer.value = ProjectValues.DBStructureVersion.ToString();
                strVer.modified = SessionTracker.StaticInstance.SyncPlusAppTime;
                bdStructVer.dbo_Update(strVer);
                if(ProjectValues.AllowDebugging) Debug.Log(CN + "Actualización estructural completada.");
            }
            else
            {
                if(ProjectValues.AllowDebugging) Debug.LogError(CN + "No se ha logrado completar la actualización estructural.");
            }

            Screen.sleepTimeout = SleepTimeout.SystemSetting;
        }
        else
        {
            if(ProjectValues.AllowDebugging) Debug.LogError(CN + "Error al abrir la BD.");
        }
    }
}
