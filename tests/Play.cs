using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Starts each test from empty preferences, in a file of its own, with the console captured.</summary>
public abstract class Play : IDisposable {
	protected readonly StringWriter console = new StringWriter ();

	protected Play () {
		EncryptedPlayerPrefs.path = Path.GetTempFileName ();
		File.Delete (EncryptedPlayerPrefs.path);
		Console.SetOut (console);
	}

	public void Dispose () { File.Delete (EncryptedPlayerPrefs.path); }

	protected static T Script<T> () { return Engine.Live<T> ().First (); }

	/// <summary>From the menu into the Game level, with the player's saved health.</summary>
	protected static string StartGame (float health = 100) {
		Game.Begin ();
		EncryptedPlayerPrefs.SetFloat ("playerHealth", health);
		return Game.Run ("Menu.btnPlayStory");
	}
}
