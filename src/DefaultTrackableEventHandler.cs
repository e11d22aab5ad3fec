using UnityEngine;

/// <summary>
/// Tells GUIHandler whether the target on this object is tracked.
/// </summary>
public class DefaultTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
{
    void Start()
    {
        var trackable = GetComponent<TrackableBehaviour>();
        if (trackable)
            trackable.RegisterTrackableEventHandler(this);
    }

    /// <summary>
    /// Only DETECTED and TRACKED count as tracking.
    /// </summary>
    public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
    {
        GUIHandler.instance.isTracking = newStatus == TrackableBehaviour.Status.DETECTED ||
                                         newStatus == TrackableBehaviour.Status.TRACKED;
    }
}
