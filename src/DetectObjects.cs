/*
 * Lets the player enter and leave cars. Each frame while the player is alive, a 4-unit ray cast
 * forward from 1 unit above the player shows touch zone 1 when it hits a Car-tagged collider, and
 * pressing F then hands the player, camera and controls to that car. LeaveCar reverses the
 * handover and needs DriveCar to have run first, since it uses the car stored there.
 */
using UnityEngine;
using System.Collections;

public class DetectObjects : MonoBehaviour {

	private TouchController touchController;
	private PlayerController playerController;
	
	private GameObject drivedCar;
	// Use this for initialization
	void Start () {
	    touchController = GetComponent<PlayerBase>().Joystick;
		playerController = GetComponent<PlayerController>();
	}
	
	// Update is called once per frame
	void Update () {
	
		if(!playerController.player.GetComponent<TheBossController>().isDead){
	    	SendRaycast();
		}
	}
	
	
	void SendRaycast(){
	
		Vector3 fwd = playerController.player.transform.TransformDirection(Vector3.forward);
		Debug.DrawRay(new Vector3(playerController.player.transform.position.x,playerController.player.transform.position.y + 1, playerController.player.transform.position.z), fwd * 4, Color.green);
		
        			
		RaycastHit hit;
		if (Physics.Raycast (new Vector3(playerController.player.transform.position.x,playerController.player.transform.position.y + 1, playerController.player.transform.position.z), fwd, out hit, 4f)) {
			if (hit.collider.gameObject.tag == "Car"){
				Debug.Log ("Car detected");
				// Touch zone 1's GUI is shown only while the ray hits a Car-tagged object, and
				// hidden on a miss or a hit on any other tag.
				touchController.touchZones[1].disableGui = false;
				
				
				if(CFInput.GetKeyDown(KeyCode.F)){
					print("bindi "+hit.collider.gameObject.name);
					DriveCar(hit.collider.gameObject);
				}
				
				
			}else touchController.touchZones[1].disableGui = true;
		}else touchController.touchZones[1].disableGui = true;
	}
	
	void DriveCar(GameObject car){
		// The hit collider's CarMeshTrigger points at the car root; parenting the deactivated
		// player to it keeps the player's position tied to the car until LeaveCar unparents it.
		playerController.player.transform.parent = car.GetComponent<CarMeshTrigger>().car.transform;
		playerController.player.SetActive (false);
		playerController.cameraSPC.target = car.GetComponent<CarMeshTrigger>().car.transform;
		playerController.cameraSPC.distance = 11f;
		playerController.cameraSPC.targetOffset.x = 0f;
		
		GameObject.Find("RCCNGUI Root").transform.FindChild("Controllers").gameObject.SetActive(true);
		car.GetComponent<CarMeshTrigger>().car.GetComponent<RCCCarControllerV2>().enabled = true;
		
		
		drivedCar = car.GetComponent<CarMeshTrigger>().car;
		drivedCar.GetComponent<CarDamageController>().isDriving = true;
        
		touchController.enabled = false;
	}
	
	public void LeaveCar(){
		print("Left Car");
		playerController.player.SetActive (true);
		playerController.player.transform.parent = null;
		playerController.cameraSPC.target = playerController.player.transform;
		// Clearing the quaternion's x and z leaves only the turn about the vertical axis, so the
		// player stands upright even if the car was tilted.
		Quaternion pRot = playerController.player.transform.rotation;
		pRot.x = 0f;
		pRot.z = 0f;
		playerController.player.transform.rotation = pRot;
		playerController.cameraSPC.distance = 5f;
        playerController.cameraSPC.targetOffset.x = 1.5f;
		
		GameObject.Find("RCCNGUI Root").transform.FindChild("Controllers").gameObject.SetActive(false);
		drivedCar.GetComponent<RCCCarControllerV2>().enabled = false;
		drivedCar.GetComponent<CarDamageController>().isDriving = false;
		StartCoroutine(joystickActive());
	}
	
	/// <summary>
	/// Restores the touch controller and touch zone 1's GUI 0.1 seconds after leaving, not in the
	/// same frame.
	/// </summary>
	IEnumerator joystickActive(){
		yield return new WaitForSeconds(0.1f);
	    touchController.enabled = true;
	    touchController.touchZones[1].disableGui = false;
	}
	
	
}
