/*
 * Exposes the SQL text assets stored under the Resources folder SQL/.
 */
using UnityEngine;

public class TextLib : ResourcesLibrary
{
    public const string RESOURCE_DIR = "SQL/";

    public static TextAsset[] SQLs
    {
        // Each access loads the whole folder again, because GetAllOnce does not cache.
        get { return GetAllOnce<TextAsset>(RESOURCE_DIR); }
    }
}
