/// <summary>
/// Settings shared by the debug controls.
/// </summary>
public class SettingsUpdater : SingletonBehaviour<SettingsUpdater>
{
    public bool hideAll;
}
