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
}
