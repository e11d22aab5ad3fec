using UnityEngine;

/// <summary>
/// A unit's voice: AddSource adds the object's AudioSource, and the members below act on it.
/// </summary>
public class UnitAudioSource : MonoBehaviour
{
    private AudioSource source;

    public void AddSource()
    {
        source = gameObject.AddComponent<AudioSource>();
    }

    public AudioClip clip
    {
        get { return source.clip; }
        set { source.clip = value; }
    }

    public bool loop
    {
        get { return source.loop; }
        set { source.loop = value; }
    }

    public float pitch
    {
        get { return source.pitch; }
        set { source.pitch = value; }
    }

    public bool isPlaying
    {
        get { return source.isPlaying; }
    }

    public void Play()
    {
        source.Play();
    }

    public void PlayOneShot(AudioClip oneShot)
    {
        source.PlayOneShot(oneShot);
    }
}
