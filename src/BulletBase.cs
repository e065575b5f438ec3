using UnityEngine;

public class BulletBase : MonoBehaviour {

	public int damage;
	public bool isSwatBullet;
}
