using UnityEngine;

/// <summary>
/// On a car's trigger, tagged "Car": the car's root object.
/// </summary>
public class CarMeshTrigger : MonoBehaviour {

	public GameObject car;
}
