using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fixed set of copies of one prefab, made at once and handed out and taken back instead of
/// being instantiated and destroyed.
/// </summary>
public class GameObjectPool : MonoBehaviour
{
	private readonly List<GameObject> pool = new List<GameObject>();
	private readonly HashSet<GameObject> inUse = new HashSet<GameObject>();
	private GameObject prefab;
	private bool partOfResourcesFolder;
	private bool hasSelfManaged;

	/// <summary>
	/// Every copy, free or handed out.
	/// </summary>
	public List<GameObject> Pool { get { return pool; } }

	/// <summary>
	/// Makes count inactive copies under parent, each named exactly like the prefab. Self-managed
	/// objects switch their own active state, so only Release frees them; others are free while inactive.
	/// partOfResourcesFolder: the prefab was loaded from Resources, and is let go when the pool goes.
	/// </summary>
	public void Init(GameObject prefab, int count, bool partOfResourcesFolder, bool hasSelfManaged, Transform parent)
	{
		this.prefab = prefab;
		this.partOfResourcesFolder = partOfResourcesFolder;
		this.hasSelfManaged = hasSelfManaged;
		for(int i = 0; i < count; i++)
		{
			GameObject copy = (GameObject)Instantiate(prefab);
			copy.name = prefab.name;
			copy.transform.parent = parent;
			copy.SetActive(false);
			pool.Add(copy);
		}
	}

	public GameObject Fetch(Vector3 position, Quaternion rotation)
	{
		GameObject go = TakeFree();
		if(go != null)
		{
			go.transform.position = position;
			go.transform.rotation = rotation;
			go.SetActive(true);
		}
		return go;
	}

	/// <summary>
	/// Hands out a free copy placed, rotated and scaled, switched on when activate is set; null when none is free.
	/// </summary>
	public GameObject Fetch(Vector3 position, Quaternion rotation, bool activate, Vector3 scale)
	{
		GameObject go = TakeFree();
		if(go != null)
		{
			go.transform.position = position;
			go.transform.rotation = rotation;
			go.transform.localScale = scale;
			if(activate)
			{
				go.SetActive(true);
			}
		}
		return go;
	}

	public void Release(GameObject go)
	{
		go.SetActive(false);
		inUse.Remove(go);
	}

	private GameObject TakeFree()
	{
		foreach(GameObject go in pool)
		{
			bool isFree = hasSelfManaged ? !inUse.Contains(go) : !go.activeSelf;
			if(isFree)
			{
				inUse.Add(go);
				return go;
			}
		}
		return null;
	}

	void OnDestroy()
	{
		if(partOfResourcesFolder)
		{
			prefab = null;
			Resources.UnloadUnusedAssets();
		}
	}
}
