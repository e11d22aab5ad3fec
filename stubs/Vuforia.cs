// Stand-in for Vuforia (QCAR), the AR tracker: the host changes a target's status and the
// registered handlers hear it; there is no camera or tracking here.
using System.Collections.Generic;
using UnityEngine;

public interface ITrackableEventHandler
{
	void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
}

public class TrackableBehaviour : MonoBehaviour
{
	public enum Status { UNKNOWN, UNDEFINED, NOT_FOUND, DETECTED, TRACKED, EXTENDED_TRACKED }

	public string trackableName = "";
	Status status = Status.UNKNOWN;
	readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

	public string TrackableName { get { return trackableName; } }

	public void RegisterTrackableEventHandler(ITrackableEventHandler handler) { handlers.Add(handler); }

	internal void ChangeStatus(Status newStatus)
	{
		var previous = status;
		status = newStatus;
		foreach (var handler in handlers.ToArray()) handler.OnTrackableStateChanged(previous, newStatus);
	}
}

public static class QCARRuntimeUtilities
{
	/// <summary>True while the host says the tracker runs.</summary>
	public static bool IsQCAREnabled() { return UnityHost.TrackerRunning; }
}

public class WireframeBehaviour : MonoBehaviour { }

public abstract class UserDefinedTargetBuildingAbstractBehaviour : MonoBehaviour { }

public abstract class VirtualButtonAbstractBehaviour : MonoBehaviour { }

public abstract class WebCamAbstractBehaviour : MonoBehaviour { }

public abstract class WordAbstractBehaviour : MonoBehaviour { }
