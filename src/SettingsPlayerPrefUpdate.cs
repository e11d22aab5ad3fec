using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On a settings toggle: NGUI's OnActivate stores 1 or 0 in PlayerPrefs under key and tells the
/// watchers added for that key.
/// </summary>
public class SettingsPlayerPrefUpdate : MonoBehaviour
{
    public delegate void OnPlayerPrefChange();

    private static Dictionary<string, OnPlayerPrefChange> watchers = new Dictionary<string, OnPlayerPrefChange>();

    public string key;

    public static void AddPrefWatch(string key, OnPlayerPrefChange watcher)
    {
        OnPlayerPrefChange added;
        watchers.TryGetValue(key, out added);
        watchers[key] = added + watcher;
    }

    void OnActivate(bool isChecked)
    {
        PlayerPrefs.SetInt(key, isChecked ? 1 : 0);
        OnPlayerPrefChange watcher;
        if (watchers.TryGetValue(key, out watcher) && watcher != null)
            watcher();
    }
}
