/*
 * Generic data access for an entity type T, where every table operation runs through a DataService
 * connection. Each public method builds a lambda over the connection and passes it to
 * GenericConnection. GenericConnection either takes the shared persistent connection or opens a
 * fresh one, runs the lambda, and closes only the fresh one. List writes and the single-item
 * upsert also pass through TryRollableTransaction, which wraps the work in BeginTransaction and
 * then commits or rolls back depending on the lambda's boolean result. The persistent connection
 * is static state on DataService, shared by every DAO built with usePersistentConn set.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using UnityEngine;

// Clase de acceso a base de datos generica para todas las clases que representan tablas en la base de datos

public class BaseDAO<T> where T : new()
{
    /// <summary>
    /// Log prefix naming this closed generic type; every debug message from this class starts with
    /// it.
    /// </summary>
    private static readonly string CN = OMUtilities.DebugClassNameLabel<BaseDAO<T>>();
    /// <summary>
    /// Passed to each DataService this DAO creates, including the shared persistent one if this DAO
    /// is the one that opens it.
    /// </summary>
    private readonly bool _timeAsTicks;
    /// <summary>
    /// When set, every call uses DataService.PersistentConnection and never closes it; otherwise
    /// each call opens and closes its own connection.
    /// </summary>
    private readonly bool _usePersistentConn;
    
    public BaseDAO(string dbName = null, bool timeAsTicks = true, bool usePersistentConn = false)
    {
        DatabaseName = dbName;
        _timeAsTicks = timeAsTicks;
        _usePersistentConn = usePersistentConn;
        
        // Only the first persistent-mode DAO opens the shared connection; later ones reuse it as
        // it is, even if their dbName or timeAsTicks differ.
        if (_usePersistentConn && DataService.PersistentConnection == null)
        {
            DataService.OpenPersistentConn(DatabaseName, _timeAsTicks);
        }
    }

    public string DatabaseName { get; private set; }

    /// <summary>
    /// Runs one unit of work and returns its result. If the connection reports Error, the work is
    /// skipped and default(K) comes back: 0 for counts, false for the bool methods, null for lists
    /// and entities. That is the same value an empty or unsuccessful answer would give.
    /// </summary>
    protected K GenericConnection<K>(Func<DataService, K> transaction, string description = null)
    {
        if (ProjectValues.AllowDebugging) Debug.Log(CN + typeof(T).Name + " " + (description ?? string.Empty));
        var ret = default(K);
        // The persistent connection is read at call time, not cached in the constructor.
        var connection = _usePersistentConn ? DataService.PersistentConnection : new DataService(DatabaseName, _timeAsTicks);

        if(!connection.Error)
        {
            try
            {
                ret = transaction(connection);
            }
            catch (Exception e)
            {
                if(ProjectValues.AllowDebugging) Debug.LogError(CN + "GenericConnection(): Exception: " + e.ToString());
                // Closes the per-call connection before the exception leaves, because the close
                // after the if/else is not reached on this path.
                if (!_usePersistentConn)
                    connection.Close();
                throw;
            }
        }
        else
        {
            if (ProjectValues.AllowDebugging) Debug.LogWarning(CN + "GenericConnection(): Error al abrir la conexión con la BD");
        }

        // The persistent connection stays open for the next call.
        if (!_usePersistentConn)
            connection.Close();
        return ret;
    }

    public int dbo_Count()
    {
        Func<DataService, int> transaction = (dao) => dao.Connection.Table<T>().Count();
        return GenericConnection<int>(transaction, "Count");
    }

    /// <summary>
    /// True when a row with this primary key exists; Find yields null for a missing key.
    /// </summary>
    public virtual bool dbo_Exist(int id)
    {
        Func<DataService, bool> transaction = (dao) => dao.Connection.Find<T>(id) != null;
        return GenericConnection<bool>(transaction, "Exist");
    }

    public virtual List<T> dbo_Select_All()
    {
        Func<DataService, List<T>> transaction = (dao) => new List<T>(dao.Connection.Table<T>());
        return GenericConnection<List<T>>(transaction, "SelectAll");
    }

    /// <summary>
    /// Looks up each id with a separate Find on one connection. The result keeps the order and
    /// length of ids, with null where an id has no row; an empty array gives an empty list.
    /// </summary>
    public virtual List<T> dbo_Select(int[] ids)
    {
        Func<DataService, List<T>> transaction =
            (dao) =>
            {
                var ret = new List<T>();
                for (int i = 0; i < ids.Length; i++)
                {
                    ret.Add(dao.Connection.Find<T>(ids[i]));
                }

                return ret;
            };
        return GenericConnection<List<T>>(transaction, "SelectAllById");
    }

    public virtual T dbo_Select(int id)
    {
        Func<DataService, T> transaction = (dao) => dao.Connection.Find<T>(id);
        return GenericConnection<T>(transaction, "Select");
    }

    /// <summary>
    /// The expression filters the table query, and the description is appended to the log label.
    /// </summary>
    public virtual List<T> dbo_Select_By(Expression<Func<T, bool>> predExpr, string description = null)
    {
        return GenericConnection<List<T>>(
            (dao) => new List<T>(dao.Connection.Table<T>().Where(predExpr)), "Select_By" + description);
    }

    /// <summary>
    /// Returns the first row matching the predicate, or default(T) when none does.
    /// </summary>
    public virtual T dbo_Find_By(Expression<Func<T, bool>> predExpr, string description = null)
    {
        return GenericConnection<T>((dao) => dao.Connection.Find(predExpr), "Find_By" + description);
    }

    public virtual bool dbo_Exists(int id)
    {
        Func<DataService, bool> transaction = (dao) => dao.Connection.Find<T>(id) != null;
        return GenericConnection<bool>(transaction, "Exists");
    }

    /// <summary>
    /// Insert reports the number of rows added; zero maps to false.
    /// </summary>
    public virtual bool dbo_Insert(T obj)
    {
        Func<DataService, bool> transaction = (dao) => dao.Connection.Insert(obj) != 0;
        return GenericConnection<bool>(transaction, "Insert");
    }

    /// <summary>
    /// An empty list returns true at once, without opening a connection.
    /// </summary>
    public virtual bool dbo_Insert(List<T> list)
    {
        if (list.Count == 0)
        {
            if (ProjectValues.AllowDebugging) Debug.Log(CN + "dbo_Insert(): ...no hay elementos para procesar en esta lista. ");
            return true;
        }
        Func<DataService, bool> transaction =
                (dao) =>
                {
                    bool error = false;
                    foreach (T item in list)
                    {
                        try
                        {
                            error = dao.Connection.Insert(item) == 0;
                        }
                        catch (Exception e)
                        {
                            if (ProjectValues.AllowDebugging) Debug.Log(CN + "dbo_Insert(): Excepcion al insertar: " + e.ToString());
                            error = true;
                            // The rethrow ends the loop at the first failing item;
                            // TryRollableTransaction catches it and rolls back, so earlier inserts
                            // from this list are undone as well.
                            throw;
                        }
                    }
                    return !error;
                };
        // Runs the loop inside TryRollableTransaction, so the list is written as one transaction
        // when the connection allows it.
        return GenericConnection<bool>(dao => TryRollableTransaction(dao, transaction), "InsertList");
    }

    /// <summary>
    /// Runs transaction inside BeginTransaction, commits when it returns true, and rolls back when
    /// it returns false or throws; a thrown exception is logged, swallowed and turned into a false
    /// result. The local error holds the transaction's own return value, true on success, and that
    /// value is returned.
    /// </summary>
    public static bool TryRollableTransaction(DataService dao, Func<DataService, bool> transaction)
    {
        bool error = false;
        try
        {
            if (ProjectValues.AllowDebugging) Debug.Log(CN + "...intentando usar BeginTransaction...");
            dao.Connection.BeginTransaction();
            try
            {
                error = transaction(dao);
            }
            catch (Exception e)
            {
                if (ProjectValues.AllowDebugging) Debug.LogWarning(CN + "...error dentro de la transacción: " + e.Message);
            }
            // Example: a two-item insert where both Inserts return 1 makes the lambda return
            // !false, which is true, so this branch commits and the method returns true.
            if (error)
            {
                if (ProjectValues.AllowDebugging) Debug.Log(CN + "...commiteando transacción...");
                dao.Connection.Commit();   
            }
            else
            {
                if (ProjectValues.AllowDebugging) Debug.Log(CN + "...rollbackeando transacción...");
                dao.Connection.Rollback();
            }
        }
        catch (Exception e)
        {
            // Reached when BeginTransaction throws. The work then runs without a transaction, so a
            // failure midway leaves the earlier writes in place.
            if (ProjectValues.AllowDebugging) Debug.LogWarning(CN + "...error fuera de la transacción, posiblemente al usar BeginTransaction: " + e.Message);
            if (ProjectValues.AllowDebugging) Debug.Log(CN + "...intentando transaccion en forma atómica...");
            try
            {
                error = transaction(dao);
            }
            catch (Exception ex)
            {
                if (ProjectValues.AllowDebugging) Debug.LogWarning(CN + "...error dentro de la transacción: " + ex.Message);
            }
        }

        // A swallowed exception on either path leaves this false.
        return error;
    }

    /// <summary>
    /// Tries InsertOrReplace for each item. Only an exception whose text contains "Constraint"
    /// falls back to Update; any other exception rethrows, ends the loop and rolls the transaction
    /// back.
    /// </summary>
    public virtual bool dbo_InsertOrUpdate(List<T> list)
    {
        if (list.Count == 0)
        {
            if (ProjectValues.AllowDebugging) Debug.Log(CN + "dbo_InsertOrUpdate(): ...no hay elementos para procesar en esta lista. ");
            return true;
        }
        Func<DataService, bool> transaction =
                (dao) =>
                {
                    bool error = false;
                    foreach (T item in list)
                    {
                        try
                        {
                            if (ProjectValues.AllowDebugging) Debug.Log(CN + "dbo_InsertOrUpdate(): ...intentando insertar elemento: " + item.ToString());
                            error = dao.Connection.InsertOrReplace(item) == 0;
                            if (!error && ProjectValues.AllowDebugging) Debug.Log(CN + "dbo_InsertOrUpdate(): ...elemento insertado.");
                        }
                        catch (Exception e)
                        {
                            // Matches on the exception text, so the fallback depends on the
                            // wording the database layer uses for constraint failures.
                            if (e.ToString().Contains("Constraint"))
                            {
                                try
                                {
                                    if (ProjectValues.AllowDebugging) Debug.Log(CN + "dbo_InsertOrUpdate(): ...intentando actualizar elemento: " + item.ToString());
                                    error = dao.Connection.Update(item) == 0;
                                    if (!error && ProjectValues.AllowDebugging) Debug.Log(CN + "dbo_InsertOrUpdate(): ...elemento actualizado.");
                                }
                                catch (Exception ex)
                                {
                                    if (ProjectValues.AllowDebugging) Debug.LogWarning(CN + "dbo_InsertOrUpdate: Excepcion al insertar y actualizar: \n" + e.ToString() + "\n" + ex.ToString());
                                    error = true;
                                    throw;
                                }
                            }
                            else
                            {
                                if (ProjectValues.AllowDebugging) Debug.LogWarning(CN + "dbo_InsertOrUpdate(): Excepcion al insertar: " + e.ToString());
                                error = true;
                                throw;
                            }
                        }
                    }
                    return !error;
                };
        return GenericConnection<bool>(dao => TryRollableTransaction(dao, transaction), "InsertOrUpdate");
    }

    /// <summary>
    /// Updates each item first and inserts it only when the update touched no row, all inside one
    /// transaction.
    /// </summary>
    public virtual bool dbo_UpdateOrInsert(List<T> list)
    {
        if (list.Count == 0)
        {
            if (ProjectValues.AllowDebugging) Debug.Log(CN + "dbo_UpdateOrInsert(): ...no hay elementos para procesar en esta lista. ");
            return true;
        }
        Func<DataService, bool> transaction =
                (dao) =>
                {
                    bool error = false;
                    foreach (T item in list)
                    {
                        try
                        {
                            if (ProjectValues.AllowDebugging) Debug.Log(CN + "dbo_UpdateOrInsert(): ...intentando actualizar elemento: " + item.ToString());
                            error = dao.Connection.Update(item) == 0;
                            if (!error && ProjectValues.AllowDebugging) Debug.Log(CN + "dbo_UpdateOrInsert(): ...elemento actualizado.");
                            // A zero-row update throws an exception whose message is
                            // false.ToString(), "False", and the catch below reads that message as
                            // the signal to insert instead.
                            if (error) throw new Exception(false.ToString());
                        }
                        catch (Exception e)
                        {
                            // Any other exception, such as one raised by Update itself, takes the
                            // else branch and rethrows.
                            if (e.Message == false.ToString())
                            {
                                try
                                {
                                    if (ProjectValues.AllowDebugging) Debug.Log(CN + "dbo_UpdateOrInsert(): ...intentando insertar elemento: " + item.ToString());
                                    // Example: for an item with id 7 that is absent from the
                                    // table, Update returns 0, the "False" exception is thrown and
                                    // caught, and InsertOrReplace adds the row.
                                    error = dao.Connection.InsertOrReplace(item) == 0;
                                    if (!error && ProjectValues.AllowDebugging) Debug.Log(CN + "dbo_UpdateOrInsert(): ...elemento insertado.");
                                }
                                catch (Exception ex)
                                {
                                    if (ProjectValues.AllowDebugging) Debug.LogWarning(CN + "dbo_UpdateOrInsert: Excepcion al actualizar y al insertar: \n" + e.ToString() + "\n" + ex.ToString());
                                    error = true;
                                    throw;
                                }
                            }
                            else
                            {
                                if (ProjectValues.AllowDebugging) Debug.LogWarning(CN + "dbo_UpdateOrInsert(): Excepcion al actualizar en lista: " + e.ToString());
                                error = true;
                                throw;
                            }
                        }
                    }
                    return !error;
                };
        return GenericConnection<bool>(dao => TryRollableTransaction(dao, transaction), "UpdateOrInsert");
    }

    /// <summary>
    /// Uses the same update-then-insert signal as the list overload for one object, still run
    /// through TryRollableTransaction.
    /// </summary>
    public virtual bool dbo_UpdateOrInsert(T obj)
    {
        Func<DataService, bool> transaction =
                (dao) =>
                {
                    bool error = false;
                    try
                    {
                        if (ProjectValues.AllowDebugging) Debug.Log(CN + "dbo_UpdateOrInsert(): ...intentando actualizar elemento: " + obj.ToString());
                        error = dao.Connection.Update(obj) == 0;
                        if (!error && ProjectValues.AllowDebugging) Debug.Log(CN + "dbo_UpdateOrInsert(): ...elemento actualizado.");
                        if (error) throw new Exception(false.ToString());
                    }
                    catch (Exception e)
                    {
                        if (e.Message == false.ToString())
                        {
                            try
                            {
                                if (ProjectValues.AllowDebugging) Debug.Log(CN + "dbo_UpdateOrInsert(): ...intentando insertar elemento: " + obj.ToString());
                                // Uses a plain Insert here, unlike the InsertOrReplace in the list
                                // overload.
                                error = dao.Connection.Insert(obj) == 0;
                                if (!error && ProjectValues.AllowDebugging) Debug.Log(CN + "dbo_UpdateOrInsert(): ...elemento insertado.");
                            }
                            catch (Exception ex)
                            {
                                if (ProjectValues.AllowDebugging) Debug.LogWarning(CN + "dbo_UpdateOrInsert: Excepcion al actualizar y al insertar: \n" + e.ToString() + "\n" + ex.ToString());
                                error = true;
                                throw;
                            }
                        }
                        else
                        {
                            if (ProjectValues.AllowDebugging) Debug.LogWarning(CN + "dbo_UpdateOrInsert(): Excepcion al actualizar: " + e.ToString());
                            error = true;
                            throw;
                        }
                    }
                    return !error;
                };
        return GenericConnection<bool>(dao => TryRollableTransaction(dao, transaction), "UpdateOrInsert...");
    }

    /// <summary>
    /// Runs without a transaction; returns false when no row has the object's key, because Update
    /// then changes nothing.
    /// </summary>
    public virtual bool dbo_Update(T obj)
    {
        Func<DataService, bool> transaction = (dao) => dao.Connection.Update(obj) != 0;
        return GenericConnection<bool>(transaction, "Update");
    }

    public virtual bool dbo_Update(List<T> list)
    {
        if (list.Count == 0)
        {
            if (ProjectValues.AllowDebugging) Debug.Log(CN + "dbo_Update(): ...no hay elementos para procesar en esta lista. ");
            return true;
        }
        Func<DataService, bool> transaction =
                (dao) =>
                {
                    bool error = false;
                    foreach (T item in list)
                    {
                        try
                        {
                            if (ProjectValues.AllowDebugging) Debug.Log(CN + "dbo_Update(): ...intentando actualizar elemento: " + item.ToString());
                            // |= keeps an earlier zero-row result. Example: for items [a, b], a
                            // updates 1 row and b updates 0, so error ends true, the lambda
                            // returns false, and the whole list rolls back with no exception
                            // thrown.
                            error |= dao.Connection.Update(item) == 0;
                        }
                        catch (Exception e)
                        {
                            if (ProjectValues.AllowDebugging) Debug.Log(CN + "dbo_Update(): Excepcion al actualizar: " + e.ToString());
                            error = true;
                            throw;
                        }
                    }
                    return !error;
                };
        return GenericConnection<bool>(dao => TryRollableTransaction(dao, transaction), "UpdateList");
    }

    /// <summary>
    /// DeleteAll returns the number of rows removed, so an already empty table reports false.
    /// </summary>
    public virtual bool dbo_Delete_All()
    {
        Func<DataService, bool> transaction = (dao) => dao.Connection.DeleteAll<T>() != 0;
        return GenericConnection<bool>(transaction, "DeleteAll");
    }

    /// <summary>
    /// Deletes by primary key; returns false when no row had that id.
    /// </summary>
    public virtual bool dbo_Delete(int id)
    {
        Func<DataService, bool> transaction = (dao) => dao.Connection.Delete<T>(id) != 0;
        return GenericConnection<bool>(transaction, "Delete");
    }

    /// <summary>
    /// Delete returns a count that is never negative, so this is true whenever no exception occurs,
    /// including when nothing matched.
    /// </summary>
    public virtual bool dbo_Delete_By(Expression<Func<T, bool>> predExpr, string description = null)
    {
        return GenericConnection<bool>((dao) => dao.Connection.Table<T>().Delete(predExpr) >= 0, "Delete_By" + description);
    }
}
