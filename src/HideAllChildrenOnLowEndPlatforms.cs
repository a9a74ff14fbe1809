/*
 * Does nothing, because Awake is empty, so attaching this has no effect.
 */
using UnityEngine;

public class HideAllChildrenOnLowEndPlatforms : MonoBehaviour
{
	void Awake ()
	{
	}
}
