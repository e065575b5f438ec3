// Stand-in for the ad plug-in: no ad network; an interstitial ad is only announced on the console.
using UnityEngine;

public class SA_Singleton<T> : MonoBehaviour where T : new() {
	static T one;
	public static T Instance => one ??= new T ();
}

public class UM_AdManager : SA_Singleton<UM_AdManager> {
	public void Init () {}
	public void StartInterstitialAd () { System.Console.WriteLine ("interstitial ad shows"); }
}
