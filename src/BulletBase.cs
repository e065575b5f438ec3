using UnityEngine;

public class BulletBase : MonoBehaviour {

	public int damage;
	public bool isSwatBullet;

	// A police bullet hurts the player it reaches and is gone; it passes by everything else.
	void OnTriggerEnter(Collider col){
		if(isSwatBullet && col.GetComponent<TheBossController>() != null){
			col.GetComponent<TheBossController>().TakeDamage(damage);
			Destroy(gameObject);
		}
	}
}
