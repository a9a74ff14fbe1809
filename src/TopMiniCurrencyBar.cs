/*
 * Displays the player's hard currency total whenever Refresh is called.
 */
using UnityEngine;

public class TopMiniCurrencyBar : MonoBehaviour {

	public tk2dTextMesh hardCurrency;
	
	public void Refresh() {
		hardCurrency.text = string.Empty + PlayerStats.Instance.TotalHardCurrency;
		hardCurrency.Commit();
	}
}
