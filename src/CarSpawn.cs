/*
 * Spawns cars one at a time at random spawn points, each after a carSpawnTime wait, until
 * currentCarCount reaches maxCarCount.
 */
using UnityEngine;
using System.Collections;

public class CarSpawn : MonoBehaviour {

	[SerializeField]
	private GameObject swatCar;
	[SerializeField]
	private GameObject[] spawnPoints;

	public int maxCarCount, currentCarCount;
	[SerializeField]
	private float carSpawnTime;
	private bool isSpawned;
	
	// Update is called once per frame
	void Update () {
		// isSpawned stays true through the wait, so only one spawn runs at a time; with
		// carSpawnTime 5, cars appear about 5 seconds apart.
		if(!isSpawned && currentCarCount < maxCarCount) {
			StartCoroutine(spawnSwatCar());
		}
	}

	IEnumerator spawnSwatCar(){
		isSpawned = true;
		yield return new WaitForSeconds (carSpawnTime);
		int rnd = Random.Range (0, spawnPoints.Length);
		GameObject spawnedCar = Instantiate (swatCar, spawnPoints [rnd].transform.position, spawnPoints [rnd].transform.rotation) as GameObject;
		spawnedCar.name="SwatCar";
		spawnedCar.GetComponent<SwatCar> ().spawner = this.gameObject;
		currentCarCount ++;
		isSpawned = false;
	}
}
