// Stand-in for the touch-input kit: keys come from the host's pressed keys; touch zones only keep
// whether their button is hidden.
using UnityEngine;

public static class CFInput {
	public static bool GetKeyDown (KeyCode key) { return Engine.keys.Contains (key); }
}

public class TouchZone { public bool disableGui; }

public class TouchController : MonoBehaviour { public TouchZone[] touchZones; }
