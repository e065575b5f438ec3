// Stand-in for the RPG camera: it keeps what it follows and how; there is nothing to render.
using UnityEngine;

public class SimpleRpgCamera : MonoBehaviour {
	public Transform target;
	public float distance;
	public Vector3 targetOffset;
}
