using UnityEngine;

public class ChangeGUIState : MonoBehaviour {

	public GUIHandler.States targetState;
	
	void OnClick () {
		// Only requests the state; GUIHandler switches over its next two Update steps.
		GUIHandler.instance.State = targetState;
	}
}
