using UnityEngine;

/// <summary>
/// Holds the player object and the camera shared by other scripts.
/// </summary>
public class PlayerController : MonoBehaviour {


	public GameObject player;
	public SimpleRpgCamera cameraSPC;

    public GameObject LoadingScreen;
	// Use this for initialization
	void Start () {


	}
	
	// Update is called once per frame
	void Update () {
	
		// Escape reloads the game scene, which restarts play.
		if(CFInput.GetKeyDown(KeyCode.Escape)){
			Application.LoadLevel("Game");
		}
	}
}
