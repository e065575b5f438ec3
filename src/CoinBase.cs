/*
 * Holds the gold a coin is worth; Game.Level makes one worth 1000.
 */
using UnityEngine;

public class CoinBase : MonoBehaviour {

	public int coinAmount;
}
