/*
 * On Start, destroys every object tagged "Light" except this one, so of those present only this
 * object remains.
 */
using UnityEngine;

public class LightManager : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		GameObject[] lightGameObjects = GameObject.FindGameObjectsWithTag("Light");
		foreach(GameObject lightGameObject in lightGameObjects)
		{
			if(lightGameObject != this.gameObject)
			{
				GameObject.Destroy(lightGameObject);
			}
		}
	}
}
