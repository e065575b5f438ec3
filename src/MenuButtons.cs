/*
 * Runs the main menu: it seeds saved player and car stats with defaults, shows them with their
 * upgrade prices, and handles buttons for playing, external links, panels, car color, graphic
 * quality and upgrades. All state lives in EncryptedPlayerPrefs; each purchase reads the gold
 * count and the stat's level, charges level times a fixed price, recomputes the stat from its base
 * and the old level, raises the level, then refreshes the labels. Prices grow linearly with level,
 * so each next purchase costs more.
 */
using UnityEngine;

public class MenuButtons : MonoBehaviour {

	public UILabel txtCoins, txtPlayerDamage, txtPlayerDamagePrice, txtPlayerFireRate,
		txtPlayerFireRatePrice, txtPlayerHealth, txtPlayerHealthPrice, txtCarArmor,
		txtCarArmorPrice, txtCarSpeed, txtCarSpeedPrice, txtGraphicQuality;

	public GameObject uiBossUpgrade, uiCarUpgrade, uiQuality;

	public Material[] carColors;
	public MeshRenderer carMesh;
	
	// Use this for initialization
	void Start () {

		// The key list is set before the first EncryptedPlayerPrefs call below; TheBossController
		// assigns the same list, so both classes read and write with the same keys.
		EncryptedPlayerPrefs.keys= new string[]{"KEY_PLACEHOLDER_01","KEY_PLACEHOLDER_02","KEY_PLACEHOLDER_03","KEY_PLACEHOLDER_04","KEY_PLACEHOLDER_05","KEY_PLACEHOLDER_06","KEY_PLACEHOLDER_07","KEY_PLACEHOLDER_08","KEY_PLACEHOLDER_09","KEY_PLACEHOLDER_10","KEY_PLACEHOLDER_11","KEY_PLACEHOLDER_12","KEY_PLACEHOLDER_13","KEY_PLACEHOLDER_14","KEY_PLACEHOLDER_15","KEY_PLACEHOLDER_16","KEY_PLACEHOLDER_17","KEY_PLACEHOLDER_18","KEY_PLACEHOLDER_19","KEY_PLACEHOLDER_20","KEY_PLACEHOLDER_21","KEY_PLACEHOLDER_22","KEY_PLACEHOLDER_23","KEY_PLACEHOLDER_24"};
	
		// Each default is written only when its key is absent, so saved gold, levels and stats
		// survive later menu loads; levels start at 1, so each first price equals its base price.
		if(!EncryptedPlayerPrefs.HasKey("goldCount")){
			EncryptedPlayerPrefs.SetInt("goldCount",0);
		}

		if(!EncryptedPlayerPrefs.HasKey("attackDamage")){
			EncryptedPlayerPrefs.SetInt("attackDamage",10);
		}

		if(!EncryptedPlayerPrefs.HasKey("attackDamageLevel")){
			EncryptedPlayerPrefs.SetInt("attackDamageLevel",1);
		}
		
		if(!EncryptedPlayerPrefs.HasKey("fireRate")){
			EncryptedPlayerPrefs.SetFloat("fireRate",0.3f);
		}

		if(!EncryptedPlayerPrefs.HasKey("fireRateLevel")){
			EncryptedPlayerPrefs.SetInt("fireRateLevel",1);
		}

		if(!EncryptedPlayerPrefs.HasKey("playerHealth")){
			EncryptedPlayerPrefs.SetFloat("playerHealth",100f);
		}

		if(!EncryptedPlayerPrefs.HasKey("healthLevel")){
			EncryptedPlayerPrefs.SetInt("healthLevel",1);
		}

		if(!EncryptedPlayerPrefs.HasKey("carArmor")){
			EncryptedPlayerPrefs.SetFloat("carArmor",100f);
		}
		
		if(!EncryptedPlayerPrefs.HasKey("carArmorLevel")){
			EncryptedPlayerPrefs.SetInt("carArmorLevel",1);
		}
		
		if(!EncryptedPlayerPrefs.HasKey("carSpeed")){
			EncryptedPlayerPrefs.SetFloat("carSpeed",160f);
		}
		
		if(!EncryptedPlayerPrefs.HasKey("carSpeedLevel")){
			EncryptedPlayerPrefs.SetInt("carSpeedLevel",1);
		}
		
		if(!EncryptedPlayerPrefs.HasKey("carColor")){
			EncryptedPlayerPrefs.SetInt("carColor",0);
		}
		
		if(!EncryptedPlayerPrefs.HasKey("graphicQuality")){
			EncryptedPlayerPrefs.SetInt("graphicQuality",1);
		}

	

		txtCoins.text = EncryptedPlayerPrefs.GetInt("goldCount").ToString ();

		txtPlayerDamage.text = "Damage: "+EncryptedPlayerPrefs.GetInt ("attackDamage").ToString ();
		// Prices are level times a per-stat base: damage 1500, fire rate 1000, health 2000, armor
		// 3000, speed 2500, so level 2 damage costs 3000.
		txtPlayerDamagePrice.text = (EncryptedPlayerPrefs.GetInt ("attackDamageLevel") * 1500).ToString ();

		txtPlayerFireRate.text = "Fire Rate: "+ EncryptedPlayerPrefs.GetFloat ("fireRate").ToString ();
		txtPlayerFireRatePrice.text = (EncryptedPlayerPrefs.GetInt ("fireRateLevel") * 1000).ToString ();

		txtPlayerHealth.text = "Health: "+ EncryptedPlayerPrefs.GetFloat ("playerHealth").ToString ();
		txtPlayerHealthPrice.text = (EncryptedPlayerPrefs.GetInt ("healthLevel") * 2000).ToString ();
		
		txtCarArmor.text = "Armor: "+ EncryptedPlayerPrefs.GetFloat ("carArmor").ToString ();
		txtCarArmorPrice.text = (EncryptedPlayerPrefs.GetInt ("carArmorLevel") * 3000).ToString ();
		
		txtCarSpeed.text = "Max Speed: "+ EncryptedPlayerPrefs.GetFloat ("carSpeed").ToString ();
		txtCarSpeedPrice.text = (EncryptedPlayerPrefs.GetInt ("carSpeedLevel") * 2500).ToString ();


		// A stored 0 shows Low, 1 shows Normal, and any other value shows High.
		if(EncryptedPlayerPrefs.GetInt("graphicQuality") == 0) txtGraphicQuality.text = "Graphic Quality: Low";
		else if(EncryptedPlayerPrefs.GetInt("graphicQuality") == 1) txtGraphicQuality.text = "Graphic Quality: Normal";
		else txtGraphicQuality.text = "Graphic Quality: High";
		

		// The stored color index picks the material directly, so carColors needs an entry for
		// every index from 0 to 3 that the color buttons can store.
		carMesh.material = carColors [EncryptedPlayerPrefs.GetInt ("carColor")];
	}

	public void btnPlayStory(){
		Application.LoadLevel ("Game");
	}

	public void btnRate(){
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.examplestudio.citycars");
	}

	public void btnFacebook(){
		Application.OpenURL ("https://www.facebook.com/examplestudio?fref=ts");
	}

	/// <summary>
	/// Each Open button toggles its panel, so a second press hides it; the Close buttons only hide.
	/// </summary>
	public void btnQualityOpen(){
		if(uiQuality.activeSelf)
			uiQuality.SetActive (false);
		else
			uiQuality.SetActive (true);
	}

	public void btnBossUpgradeOpen(){
		if(uiBossUpgrade.activeSelf)
			uiBossUpgrade.SetActive (false);
		else
			uiBossUpgrade.SetActive (true);
	}

	public void btnBossUpgradeClose(){
			uiBossUpgrade.SetActive (false);
	}

	public void btnCarUpgradeOpen(){
		if(uiCarUpgrade.activeSelf)
			uiCarUpgrade.SetActive (false);
		else
			uiCarUpgrade.SetActive (true);
	}

	public void btnCarUpgradeClose(){
		uiCarUpgrade.SetActive (false);
	}


	public void nextCarColor(){

		int colorIndex = EncryptedPlayerPrefs.GetInt ("carColor");

		// The index stops at 3 and the change is saved at once, so the chosen color persists;
		// pressing at 3 does nothing.
		if (colorIndex < 3) {
						EncryptedPlayerPrefs.SetInt ("carColor", colorIndex + 1);
						carMesh.material = carColors [EncryptedPlayerPrefs.GetInt ("carColor")];
			print (colorIndex + 1);
				}
	}

	public void prevCarColor(){
		int colorIndex = EncryptedPlayerPrefs.GetInt ("carColor");
		
		// Mirror of nextCarColor: the index stops at 0, so pressing at 0 leaves the color
		// unchanged.
		if (colorIndex > 0) {
			EncryptedPlayerPrefs.SetInt ("carColor", colorIndex - 1);
			carMesh.material = carColors [EncryptedPlayerPrefs.GetInt ("carColor")];
			print (colorIndex - 1);
		}
	}

	//Graphic Quality Settings
	public void btnQualityLow(){
		// Only the saved value and the label change; no quality level is applied here.
		EncryptedPlayerPrefs.SetInt ("graphicQuality", 0);
		txtGraphicQuality.text = "Graphic Quality: Low";
	}
	
	public void btnQualityNormal(){
		EncryptedPlayerPrefs.SetInt ("graphicQuality", 1);
		txtGraphicQuality.text = "Graphic Quality: Normal";
	}
	
	public void btnQualityHigh(){
		EncryptedPlayerPrefs.SetInt ("graphicQuality", 2);
		txtGraphicQuality.text = "Graphic Quality: High";
	}

	//Player Upgrade Settings

	public void btnPlayerAttack(){

		// The purchase needs gold of at least level times 1500; with less, nothing changes and no
		// message is shown.
		if(EncryptedPlayerPrefs.GetInt ("goldCount") >= (EncryptedPlayerPrefs.GetInt ("attackDamageLevel") * 1500) ){
			int goldCount = EncryptedPlayerPrefs.GetInt ("goldCount");
			int level = EncryptedPlayerPrefs.GetInt("attackDamageLevel");
			// Gold and the new damage both use the level before it is raised, so the order
			// matters: at level 1 the cost is 1500 and damage becomes 10 + 1*2 = 12, then the
			// level becomes 2 and the shown price 3000.
			EncryptedPlayerPrefs.SetInt("goldCount",goldCount - (EncryptedPlayerPrefs.GetInt ("attackDamageLevel") * 1500));
			// Damage is recomputed from base 10, not added to the old value, so after any purchase
			// it equals 10 + 2 * (new level - 1).
			EncryptedPlayerPrefs.SetInt("attackDamage",10 + (EncryptedPlayerPrefs.GetInt("attackDamageLevel") * 2));
			EncryptedPlayerPrefs.SetInt("attackDamageLevel",level + 1);
			
			txtPlayerDamage.text = "Damage: "+EncryptedPlayerPrefs.GetInt ("attackDamage").ToString ();
			txtPlayerDamagePrice.text = (EncryptedPlayerPrefs.GetInt ("attackDamageLevel") * 1500).ToString ();
			
			// The coin label is refreshed after each purchase because Start set it only once.
			txtCoins.text = EncryptedPlayerPrefs.GetInt ("goldCount").ToString ();
			
			print("Damage Level:"+EncryptedPlayerPrefs.GetInt("attackDamageLevel") + "Damage:"+EncryptedPlayerPrefs.GetInt ("attackDamage")+ " Gold Count:"+ EncryptedPlayerPrefs.GetInt ("goldCount"));
		
		}
	}

	public void btnFireRate(){

		// Level 15 is the last: a purchase there would bring the delay to zero.
		if(EncryptedPlayerPrefs.GetInt ("goldCount") >= (EncryptedPlayerPrefs.GetInt ("fireRateLevel") * 1000) && EncryptedPlayerPrefs.GetInt ("fireRateLevel") < 15){
			// At level 1 this purchase costs 1000; at level 14, the last allowed, it costs 14000.
			int goldCount = EncryptedPlayerPrefs.GetInt ("goldCount");
			int level = EncryptedPlayerPrefs.GetInt("fireRateLevel");
			EncryptedPlayerPrefs.SetInt("goldCount",goldCount - (EncryptedPlayerPrefs.GetInt ("fireRateLevel") * 1000));
			// Each purchase lowers the delay by 0.02 from 0.3, so level 1 gives 0.28 and level 14,
			// the last, gives 0.02.
			EncryptedPlayerPrefs.SetFloat("fireRate",0.3f - (EncryptedPlayerPrefs.GetInt("fireRateLevel") * 0.02f));
			EncryptedPlayerPrefs.SetInt("fireRateLevel",level + 1);
			
			// The label shows the delay in seconds, so an upgrade makes the shown number smaller.
			txtPlayerFireRate.text = "Fire Rate: "+ EncryptedPlayerPrefs.GetFloat ("fireRate").ToString ();
			txtPlayerFireRatePrice.text = (EncryptedPlayerPrefs.GetInt ("fireRateLevel") * 1000).ToString ();
			
			txtCoins.text = EncryptedPlayerPrefs.GetInt ("goldCount").ToString ();
		}
	}

	public void btnPlayerHealth(){
		// At level 1 a purchase costs 2000 and sets health to 100 + 1*25 = 125; at level 2 it
		// costs 4000 and gives 150.
		if(EncryptedPlayerPrefs.GetInt ("goldCount") >= (EncryptedPlayerPrefs.GetInt ("healthLevel") * 2000) ){
			int goldCount = EncryptedPlayerPrefs.GetInt ("goldCount");
			int level = EncryptedPlayerPrefs.GetInt("healthLevel");
			EncryptedPlayerPrefs.SetInt("goldCount",goldCount - (EncryptedPlayerPrefs.GetInt ("healthLevel") * 2000));
			// This is the full health TheBossController reads at start and restores with health
			// packs.
			EncryptedPlayerPrefs.SetFloat("playerHealth",100 + (EncryptedPlayerPrefs.GetInt("healthLevel") * 25));
			EncryptedPlayerPrefs.SetInt("healthLevel",level + 1);
			
			txtPlayerHealth.text = "Health: "+ EncryptedPlayerPrefs.GetFloat ("playerHealth").ToString ();
			txtPlayerHealthPrice.text = (EncryptedPlayerPrefs.GetInt ("healthLevel") * 2000).ToString ();
			
			txtCoins.text = EncryptedPlayerPrefs.GetInt ("goldCount").ToString ();
		}
	}

	//Car Upgrade Settings

	public void btnCarArmor(){
		if(EncryptedPlayerPrefs.GetInt ("goldCount") >= (EncryptedPlayerPrefs.GetInt ("carArmorLevel") * 3000) ){
			int goldCount = EncryptedPlayerPrefs.GetInt ("goldCount");
			int level = EncryptedPlayerPrefs.GetInt("carArmorLevel");
			EncryptedPlayerPrefs.SetInt("goldCount",goldCount - (EncryptedPlayerPrefs.GetInt ("carArmorLevel") * 3000));
			// At level 1 the cost is 3000 and armor becomes 100 + 1*30 = 130; level 2 costs 6000
			// and gives 160.
			EncryptedPlayerPrefs.SetFloat("carArmor",100 + (EncryptedPlayerPrefs.GetInt("carArmorLevel") * 30));
			EncryptedPlayerPrefs.SetInt("carArmorLevel",level + 1);
			
			txtCarArmor.text = "Armor: "+ EncryptedPlayerPrefs.GetFloat ("carArmor").ToString ();
			txtCarArmorPrice.text = (EncryptedPlayerPrefs.GetInt ("carArmorLevel") * 3000).ToString ();
			
			txtCoins.text = EncryptedPlayerPrefs.GetInt ("goldCount").ToString ();
		}
	}

	public void btnCarSpeed(){
		if(EncryptedPlayerPrefs.GetInt ("goldCount") >= (EncryptedPlayerPrefs.GetInt ("carSpeedLevel") * 2500) ){
			int goldCount = EncryptedPlayerPrefs.GetInt ("goldCount");
			int level = EncryptedPlayerPrefs.GetInt("carSpeedLevel");
			EncryptedPlayerPrefs.SetInt("goldCount",goldCount - (EncryptedPlayerPrefs.GetInt ("carSpeedLevel") * 2500));
			// At level 1 the cost is 2500 and max speed becomes 160 + 1*5 = 165; unlike fire rate,
			// no level cap is checked.
			EncryptedPlayerPrefs.SetFloat("carSpeed",160 + (EncryptedPlayerPrefs.GetInt("carSpeedLevel") * 5));
			EncryptedPlayerPrefs.SetInt("carSpeedLevel",level + 1);
			
			txtCarSpeed.text = "Max Speed: "+ EncryptedPlayerPrefs.GetFloat ("carSpeed").ToString ();
			txtCarSpeedPrice.text = (EncryptedPlayerPrefs.GetInt ("carSpeedLevel") * 2500).ToString ();

			txtCoins.text = EncryptedPlayerPrefs.GetInt ("goldCount").ToString ();
		}
	}


}
