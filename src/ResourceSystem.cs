using UnityEngine;

public static class ResourceSystem
{
    public delegate void OnLoad(Object asset);

    /// <summary>
    /// Loads the asset at path (as Resources.Load) and hands it to the callback.
    /// </summary>
    public static void Load(string path, OnLoad callback)
    {
        callback(Resources.Load(path));
    }
}
