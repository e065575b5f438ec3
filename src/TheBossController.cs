/*
 * Tracks the player's health, gold and death. Start loads full health from the saved playerHealth,
 * which menu upgrades raise, and keeps it as startHealth; TakeDamage lowers health, scales the
 * health bar's x by the remaining fraction, and at zero starts the game-over sequence. Trigger
 * contacts add coins to the saved gold and restore full health from health packs, while Update
 * copies the saved gold to the label every frame.
 */
using UnityEngine;
using System.Collections;

public class TheBossController : MonoBehaviour {

	public Animator anim;
	public float health;
	public bool isDead;
	private UILabel txtGoldCount;
	public AudioClip coinCollect;
	public AudioClip healthCollect;

	private Vector3 healthBarScale;
	private float startHealth;

	public GameObject healthBar;
	public GameObject gameOverScreen;

	void Start () {
	
		// Assigned before the GetInt and GetFloat calls below, using the same list as MenuButtons.
		EncryptedPlayerPrefs.keys= new string[]{"KEY_PLACEHOLDER_01","KEY_PLACEHOLDER_02","KEY_PLACEHOLDER_03","KEY_PLACEHOLDER_04","KEY_PLACEHOLDER_05","KEY_PLACEHOLDER_06","KEY_PLACEHOLDER_07","KEY_PLACEHOLDER_08","KEY_PLACEHOLDER_09","KEY_PLACEHOLDER_10","KEY_PLACEHOLDER_11","KEY_PLACEHOLDER_12","KEY_PLACEHOLDER_13","KEY_PLACEHOLDER_14","KEY_PLACEHOLDER_15","KEY_PLACEHOLDER_16","KEY_PLACEHOLDER_17","KEY_PLACEHOLDER_18","KEY_PLACEHOLDER_19","KEY_PLACEHOLDER_20","KEY_PLACEHOLDER_21","KEY_PLACEHOLDER_22","KEY_PLACEHOLDER_23","KEY_PLACEHOLDER_24"};

		SA_Singleton<UM_AdManager>.Instance.Init ();

		anim = GetComponent<Animator> ();
		txtGoldCount = GameObject.Find ("txtCurrentGold").GetComponent<UILabel> ();
		txtGoldCount.text = EncryptedPlayerPrefs.GetInt ("goldCount").ToString ();
		health = EncryptedPlayerPrefs.GetFloat ("playerHealth");
		print (EncryptedPlayerPrefs.GetFloat ("playerHealth"));
		startHealth = health;
		healthBarScale = healthBar.transform.localScale;
	
		
	}

	void Update () {
		
		
		txtGoldCount.text = EncryptedPlayerPrefs.GetInt ("goldCount").ToString ();
	}

	public void TakeDamage(float amount){
		// A dead player takes no more hits, so death and game over happen once.
		if(isDead) return;
		health -= amount;

		if(health <= 0){

			print("Die");
			isDead = true;
			anim.SetBool("isDead" , true);
			// Health is clamped to 0 so the bar below scales to 0 rather than a negative value.
			health = 0;

			GameObject.Find("Joystick").SetActive(false);

			StartCoroutine(waitForGameover());
		}

		// For example, with startHealth 125 a 25-point hit leaves 100, so the bar's x scale
		// becomes 0.8.
		healthBarScale.x = (health / startHealth);
		healthBar.transform.localScale = healthBarScale;
	}

	void OnTriggerEnter(Collider col){
		if(col.tag == "Coin"){
			print("Coin Take");
			int gold = EncryptedPlayerPrefs.GetInt("goldCount");
			EncryptedPlayerPrefs.SetInt("goldCount",gold + col.GetComponent<CoinBase>().coinAmount);
			GetComponent<AudioSource>().PlayOneShot(coinCollect);
			GameObject.Find("goldHudText").GetComponent<HUDText>().Add("+ "+col.GetComponent<CoinBase>().coinAmount.ToString() +" Coins Collected", Color.yellow, 1f);
			Destroy(col.gameObject);
		}else if(col.tag == "HealthPack" && startHealth != health){
			health = startHealth;
			GetComponent<AudioSource>().PlayOneShot(healthCollect);
			GameObject.Find("goldHudText").GetComponent<HUDText>().Add("Now, You are healthy..", Color.yellow, 1f);
			healthBarScale.x = (health / startHealth);
			healthBar.transform.localScale = healthBarScale;
			Destroy(col.gameObject);
		}
	}

	/// <summary>
	/// Waits 2 seconds after death, shows an interstitial ad, waits 3 more seconds, then shows the
	/// game over screen.
	/// </summary>
	IEnumerator waitForGameover(){
		yield return new WaitForSeconds (2);


        SA_Singleton<UM_AdManager>.Instance.StartInterstitialAd();


		yield return new WaitForSeconds (3);

	
	
		
		gameOverScreen.SetActive(true);

	}
	
}
