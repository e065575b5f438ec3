/*
 * Stops a spawned car the first time the player comes within 20 units: it disables both car
 * controllers, has the transporter spawn its swats, and activates the brake area; isStopedCar
 * keeps this to once.
 */
using UnityEngine;

public class SwatCar : MonoBehaviour {

	private GameObject target;

	public GameObject transporter, brakeArea, spawner;
	private bool isStopedCar;
	// Use this for initialization
	void Start () {
		target = GameObject.Find ("PlayerController").GetComponent<PlayerController> ().player;
	}
	
	// Update is called once per frame
	void Update () {

		if ((target.transform.position - transform.position).magnitude < 20f && !isStopedCar) {

			isStopedCar = true;
			GetComponent<RCCAICarController>().enabled = false;
			GetComponent<RCCCarControllerV2>().enabled = false;
			transporter.GetComponent<SpawnSwat>().SpawnSwats();
			brakeArea.SetActive(true);

		}
		
	}
}
