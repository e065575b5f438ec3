/*
 * Fires at most one bullet per fireRate seconds: StartShootingProcess starts a run only when none
 * is active, and each run waits fireRate, spawns a swat bullet carrying damage, plays the shot
 * sound and pushes the bullet along the fire point's forward.
 */
using UnityEngine;
using System.Collections;

public class SwatWeaponType : MonoBehaviour {

	public GameObject preBullet;
	public GameObject firePoint;

	public AudioClip shotSound;
	bool isShooting;
	public float fireRate;
	public int damage;

	public void StartShootingProcess () {
		


		if (!isShooting) {
			StartCoroutine(Shooting());
		}
			
	}

	IEnumerator Shooting(){
		isShooting = true;
		yield return new WaitForSeconds (fireRate);
		GameObject bullet = Instantiate (preBullet, firePoint.transform.position , Quaternion.identity) as GameObject;
		bullet.GetComponent<BulletBase> ().damage = damage;
		bullet.GetComponent<BulletBase>().isSwatBullet = true;
		GetComponent<AudioSource>().PlayOneShot(shotSound);
		bullet.GetComponent<Rigidbody>().AddForce(firePoint.transform.forward * 5000);
		isShooting = false;
	}
}
