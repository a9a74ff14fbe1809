/*
 * Moves the stats, engagement and two store view transforms to their parents' origin when the
 * object wakes.
 */
using UnityEngine;

public class MenuMover : MonoBehaviour 
{
	public Transform stats;
	public Transform engagement;
	public Transform storePrimaryView;
	public Transform storeBankView;

	void Awake()
	{
		stats.localPosition = Vector3.zero;
		storePrimaryView.localPosition = Vector3.zero;		
		storeBankView.localPosition = Vector3.zero;
		engagement.localPosition = Vector3.zero;
	}
}
