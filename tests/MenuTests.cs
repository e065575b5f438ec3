using UnityEngine;
using Xunit;

public class MenuTests : Play {

	[Fact]
	public void TheStartShowsTheMenuAndPlayLoadsTheGame () {
		Assert.Contains ("txtCoins: 0\n", Game.Begin ());
		var menu = Script<MenuButtons> ();
		Assert.Equal ("Damage: 10", menu.txtPlayerDamage.text);
		Assert.Equal ("1500", menu.txtPlayerDamagePrice.text);
		Assert.Equal ("Graphic Quality: Normal", menu.txtGraphicQuality.text);
		Assert.StartsWith ("usage:", Game.Run ("Menu.nosuch"));
		var game = Game.Run ("Menu.btnPlayStory");
		Assert.Contains ("txtCurrentGold: 0\n", game);
		Assert.Contains ("health bar: 1\n", game);
	}
}
