/*
 * Static cache over Unity's Resources API, keyed by resource path and shared by every library
 * subclass. GetWithCache loads a path once and serves later requests from the dictionary. Between
 * StartLoad and EndLoad, GetWithLateLoad also records each path it newly caches. EndLoad returns
 * those paths so a caller can later pass them to Unload. Unload removes entries and releases
 * non-GameObject assets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ResourcesLibrary
{
    public static readonly string CN = OMUtilities.DebugClassNameLabel<ResourcesLibrary>(3, null);
    
    protected static Dictionary<string, UnityEngine.Object> _resourcesCache { get; private set; }
    
    /// <summary>
    /// True only between StartLoad and EndLoad.
    /// </summary>
    protected static bool _lateLoadOn = false;
    /// <summary>
    /// Paths newly cached during the current session; it is empty outside one.
    /// </summary>
    protected static List<string> _lateLoadList = new List<string>();
    
    static ResourcesLibrary()
    {
        _resourcesCache = new Dictionary<string, UnityEngine.Object>();
    }

    /// <summary>
    /// Reads straight from Resources each time without touching the cache.
    /// </summary>
    protected static T GetOnce<T>(string resourcePath) where T : UnityEngine.Object
    {
        if (ProjectValues.AllowDebugging)
            Debug.Log(CN + "Cargando desde carpeta: " + resourcePath);

        return Resources.Load<T>(resourcePath);
    }

    /// <summary>
    /// Loads the resource into the cache on first request and returns the cached object after.
    /// </summary>
    protected static T GetWithCache<T>(string resourcePath) where T : UnityEngine.Object
    {
        if (!_resourcesCache.ContainsKey(resourcePath))
            Load<T>(resourcePath);

        // A path that failed to load stays cached as null, so later calls return null without
        // retrying. If the cached object is not a T, as also yields null.
        return _resourcesCache[resourcePath] as T;
    }

    /// <summary>
    /// Same as GetWithCache; inside a StartLoad/EndLoad session the newly cached path is also
    /// collected, so it can be unloaded with the session's other resources.
    /// </summary>
    protected static T GetWithLateLoad<T>(string resourcePath) where T : UnityEngine.Object
    {
        // Checked before loading: a path that was already cached is not recorded, so unloading the
        // session leaves resources loaded earlier in place.
        if (_lateLoadOn && !_resourcesCache.ContainsKey(resourcePath))
            _lateLoadList.Add(resourcePath);

        return GetWithCache<T>(resourcePath);
    }

    /// <summary>
    /// Not cached; every call loads the folder again.
    /// </summary>
    protected static T[] GetAllOnce<T>(string resourcePath) where T : UnityEngine.Object
    {
        return Resources.LoadAll<T>(resourcePath);
    }

    protected static void UnloadAll()
    {
        // Keys are copied first because Unload removes entries, and changing a Dictionary while
        // enumerating it throws.
        string[] keys = new string[_resourcesCache.Keys.Count];
        _resourcesCache.Keys.CopyTo(keys, 0);

        Unload(keys);
    }

    /// <summary>
    /// Collects matching keys before unloading for the same reason as UnloadAll.
    /// </summary>
    protected static void UnloadAllStarWith(string startWith)
    {
        List<string> keys = new List<string>();

        foreach (KeyValuePair<string, UnityEngine.Object> kvp in _resourcesCache)
        {
            if (kvp.Key.StartsWith(startWith))
                keys.Add(kvp.Key);
        }

        Unload(keys.ToArray());
    }

    protected static void Unload(string resourcePath)
    {
        if (ProjectValues.AllowDebugging)
            Debug.Log(CN + "Quitando recurso de cache: " + resourcePath);

        UnityEngine.Object resource;
        if (_resourcesCache.TryGetValue(resourcePath, out resource))
        {
            _resourcesCache.Remove(resourcePath);
            // GameObjects are only dropped from the cache; any other asset is also released with
            // Resources.UnloadAsset.
            if (resource is GameObject)
            {
                if(ProjectValues.AllowDebugging)
                    Debug.LogWarning("TODO: Asegurarar que el Prefab se a eliminado eliminado.");
            }
            else
            {
                Resources.UnloadAsset(resource);
            }
        }
        else if (ProjectValues.AllowDebugging)
            Debug.LogError(CN + "Objeto a eliminar del cache no encontrado: " + resourcePath);
    }

    protected static void Unload(string[] resourcesPaths)
    {
        for (int i = 0; i < resourcesPaths.Length; ++i)
            Unload(resourcesPaths[i]);
    }

    protected static void Load<T>(string resourcePath) where T : UnityEngine.Object
    {
        if (!_resourcesCache.ContainsKey(resourcePath))
        {
            _resourcesCache.Add(resourcePath, GetOnce<T>(resourcePath));
        }
        else if (ProjectValues.AllowDebugging)
            Debug.LogWarning(CN + "Objeto a cargar ya existe en el cache: " + resourcePath);
    }

    /// <summary>
    /// Opens a session only if the list is empty. If it is not, the call only logs, and the flag
    /// keeps its current value.
    /// </summary>
    protected static void StartLoad()
    {
        if (ProjectValues.AllowDebugging)
            Debug.Log(CN + "Iniciando carga de recursos...");

        if (_lateLoadList.Count == 0)
            _lateLoadOn = true;
        else if (ProjectValues.AllowDebugging)
            Debug.LogError(CN + "La lista interna de carga ya contiene elementos.");
    }

    /// <summary>
    /// Returns the recorded paths and closes the session. Without an open session it returns null.
    /// </summary>
    protected static string[] EndLoad()
    {
        if (ProjectValues.AllowDebugging)
            Debug.Log(CN + "Finalizando carga de recursos...");

        if (_lateLoadOn)
        {
            _lateLoadOn = false;

            string[] resources = _lateLoadList.ToArray();
            _lateLoadList.Clear();

            return resources;
        }
        else if(ProjectValues.AllowDebugging)
            Debug.LogError(CN + "No hay un proceso de carga iniciado.");

        return null;
    }
}
