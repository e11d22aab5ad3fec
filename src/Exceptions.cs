/// <summary>
/// Standard generic exception for not assigned AudioClip
/// </summary>
public class AudioClipNotSetException : System.Exception
{
    /// <summary>
    /// Message for a required AudioClip left unassigned.
    /// </summary>
    public AudioClipNotSetException() : base("Please assign all AudioClips!") { }
}

/// <summary>
/// Standard generic exception for not assigned GameObject (prefab excluded)
/// </summary>
public class GameObjectNotSetException : System.Exception
{
    public GameObjectNotSetException() : base("Please assign all GameObjects!") { }

    /// <summary>
    /// objectName goes at the front of the message, for example "Base Object not found! Please add
    /// it to the scene".
    /// </summary>
    public GameObjectNotSetException(string objectName) : base(string.Format("{0} Object not found! Please add it to the scene", objectName)) { }
}
