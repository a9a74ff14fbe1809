/*
 * Serializable reward value with a currency flag that defaults to soft.
 */
using UnityEngine;

[System.Serializable]
public class RewardObject {
	public float value;
	public bool currencyIsSoft = true;
	public RewardObject(){
		
	}
}
