using System;
using UnityEngine;

/// <summary>
/// Sits on a trigger collider and hands its trigger messages on as events.
/// </summary>
public class TriggerEventController : MonoBehaviour
{
	public event Action<Collider> myTriggerEntered;
	public event Action<Collider> myTriggerExited;

	void OnTriggerEnter(Collider other)
	{
		if(myTriggerEntered != null)
		{
			myTriggerEntered(other);
		}
	}

	void OnTriggerExit(Collider other)
	{
		if(myTriggerExited != null)
		{
			myTriggerExited(other);
		}
	}
}
