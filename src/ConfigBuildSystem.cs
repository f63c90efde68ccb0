/*
 * Serializable Unity asset of build settings: a default build name, store application identifiers,
 * an Android APK filter flag, a version code and task paths.
 */
using UnityEngine;

[System.Serializable]
public class ConfigBuildSystem : ScriptableObject
{
    public string defaultBuildName;

    public string googleApplicationIdentifier;
    public string amazonApplicationIdentifier;
    public bool androidBuildAPKByFilter;
    public int bundleVersionCode;

    public string debugTasksPath;
    public string releaseTasksPath;
}
