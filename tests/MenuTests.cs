/*
 * Checks the main menu through the same text commands a player types: each test opens the menu
 * with Game.Begin, presses buttons with "Menu.method" lines and sets gold straight in
 * EncryptedPlayerPrefs. Results are read from the screen text Run returns, from saved preferences,
 * and from Shop, which lists every label of the menu script. Calling Game.Begin a second time
 * reloads the menu, which is how the tests check what survives a restart; the Play base gives each
 * test empty preferences.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Play {

	static MenuButtons Menu => Script<MenuButtons> ();

	static string Shop () {
		// Reads the fields directly rather than the screen, so labels under closed panels are
		// included, in the order GetFields returns them.
		return string.Join (" | ", typeof(MenuButtons).GetFields ().Where (f => f.FieldType == typeof(UILabel)).Select (f => ((UILabel)f.GetValue (Menu)).text));
	}

	[Fact]
	public void FirstLaunchSeedsTheDefaultsAndALaterStartKeepsProgress () {
		Assert.Contains ("txtCoins: 0\nCarModel: carColor0\n", Game.Begin ());
		Assert.Equal ("0 | Damage: 10 | 1500 | Fire Rate: 0.3 | 1000 | Health: 100 | 2000 | Armor: 100 | 3000 | Max Speed: 160 | 2500 | Graphic Quality: Normal", Shop ());
		// Gold is set in the saved preferences, which the purchase reads; the attack upgrade then
		// costs all 1500, damage goes from 10 to 12 and its price to 3000.
		EncryptedPlayerPrefs.SetInt ("goldCount", 1500);
		Game.Run ("Menu.btnPlayerAttack");
		Game.Run ("Menu.nextCarColor");
		Game.Run ("Menu.btnQualityHigh");
		Assert.Contains ("CarModel: carColor1\n", Game.Begin ());
		Assert.Equal ("0 | Damage: 12 | 3000 | Fire Rate: 0.3 | 1000 | Health: 100 | 2000 | Armor: 100 | 3000 | Max Speed: 160 | 2500 | Graphic Quality: High", Shop ());
	}

	[Fact]
	public void UpgradesAreBoughtOnlyWithEnoughGold () {
		Game.Begin ();
		// 13000 is exactly what these six purchases cost: 1500 + 3000 for two attack upgrades,
		// then 1000, 2000, 3000 and 2500, leaving 0.
		EncryptedPlayerPrefs.SetInt ("goldCount", 13000);
		foreach (var button in new[] { "btnPlayerAttack", "btnPlayerAttack", "btnFireRate", "btnPlayerHealth", "btnCarArmor", "btnCarSpeed" })
			Game.Run ("Menu." + button);
		var bought = "0 | Damage: 14 | 4500 | Fire Rate: 0.28 | 2000 | Health: 125 | 4000 | Armor: 130 | 6000 | Max Speed: 165 | 5000 | Graphic Quality: Normal";
		Assert.Equal (bought, Shop ());
		// One short of the 4500 attack price, so nothing is bought and the gold stays.
		EncryptedPlayerPrefs.SetInt ("goldCount", 4499);
		Game.Run ("Menu.btnPlayerAttack");
		Assert.Equal (bought, Shop ());
		Assert.Equal (4499, EncryptedPlayerPrefs.GetInt ("goldCount"));
		EncryptedPlayerPrefs.SetInt ("goldCount", 200000);
		for (int i = 0; i < 15; i++) Game.Run ("Menu.btnFireRate");
		// Whatever the fifteen presses buy costs 104000 in all, and the fire rate never drops to
		// 0.01 or below.
		Assert.Equal (200000 - 104000, EncryptedPlayerPrefs.GetInt ("goldCount"));
		Assert.True (EncryptedPlayerPrefs.GetFloat ("fireRate") > 0.01f);
	}

	[Fact]
	public void CarColourStepsWithinTheFourMaterials () {
		Game.Begin ();
		Assert.Contains ("carColor0", Game.Run ("Menu.prevCarColor"));
		Assert.Equal (0, EncryptedPlayerPrefs.GetInt ("carColor"));
		for (int i = 0; i < 3; i++) Game.Run ("Menu.nextCarColor");
		// Three presses reach colour 3 and the fourth stays there, just as the earlier prev at
		// colour 0 stayed at 0.
		Assert.Contains ("carColor3", Game.Run ("Menu.nextCarColor"));
		Assert.Equal (3, EncryptedPlayerPrefs.GetInt ("carColor"));
		Assert.Contains ("carColor2", Game.Run ("Menu.prevCarColor"));
	}

	[Fact]
	public void GraphicQualityIsSavedAndShownOnTheNextStart () {
		Game.Begin ();
		Game.Run ("Menu.btnQualityLow");
		Assert.Equal ("Graphic Quality: Low", Menu.txtGraphicQuality.text);
		Game.Begin ();
		Assert.Equal ("Graphic Quality: Low", Menu.txtGraphicQuality.text);
		Game.Run ("Menu.btnQualityNormal");
		Assert.Equal (1, EncryptedPlayerPrefs.GetInt ("graphicQuality"));
	}

	[Fact]
	public void PanelsOpenAndClose () {
		Game.Begin ();
		Assert.Contains ("open: uiQuality", Game.Run ("Menu.btnQualityOpen"));
		// The open button toggles, so a second press closes the panel.
		Assert.DoesNotContain ("open: uiQuality", Game.Run ("Menu.btnQualityOpen"));
		Assert.Contains ("txtPlayerDamage: Damage: 10", Game.Run ("Menu.btnBossUpgradeOpen"));
		Assert.DoesNotContain ("open: uiBossUpgrade", Game.Run ("Menu.btnBossUpgradeClose"));
		Assert.Contains ("open: uiCarUpgrade", Game.Run ("Menu.btnCarUpgradeOpen"));
		Assert.DoesNotContain ("open: uiCarUpgrade", Game.Run ("Menu.btnCarUpgradeOpen"));
		Game.Run ("Menu.btnCarUpgradeOpen");
		Assert.DoesNotContain ("open: uiCarUpgrade", Game.Run ("Menu.btnCarUpgradeClose"));
	}

	[Fact]
	public void PlayLoadsTheGameAndTheLinksOpen () {
		Game.Begin ();
		Assert.StartsWith ("usage:", Game.Run ("Menu.nosuch"));
		Game.Run ("Menu.btnRate");
		Game.Run ("Menu.btnFacebook");
		Assert.Contains ("open https://play.google.com/store/apps/details?id=com.examplestudio.citycars\n", console.ToString ());
		Assert.Contains ("open https://www.facebook.com/examplestudio?fref=ts\n", console.ToString ());
		// Loading happens at the end of the frame, and Run steps one more so the Game level's
		// start state is shown.
		var game = Game.Run ("Menu.btnPlayStory");
		Assert.Contains ("txtCurrentGold: 0\n", game);
		Assert.Contains ("health bar: 1\n", game);
	}
}
