/*
 * Places one copy of the swat prefab at each spawn point's position and rotation when SpawnSwats
 * is called.
 */
using UnityEngine;

public class SpawnSwat : MonoBehaviour {

	[SerializeField]
	private GameObject[] spawnPoints;
	[SerializeField]
	private GameObject swat;
	
	public void SpawnSwats(){

		for (int i = 0; i < spawnPoints.Length; i ++) {
						Instantiate (swat, spawnPoints [i].transform.position, spawnPoints [i].transform.rotation);
				}
	}
}
