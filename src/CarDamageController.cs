/*
 * Holds one flag, isDriving, which the tests read to see whether the car is being driven.
 */
using UnityEngine;

public class CarDamageController : MonoBehaviour {

	public bool isDriving;
}
