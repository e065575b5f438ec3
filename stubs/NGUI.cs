// Stand-in for the NGUI interface kit: labels keep their text, HUD text goes to the console.
using UnityEngine;

public class UILabel : MonoBehaviour { public string text = ""; }

public class HUDText : MonoBehaviour {
	public void Add (object text, Color color, float stayDuration) { System.Console.WriteLine (text); }
}
