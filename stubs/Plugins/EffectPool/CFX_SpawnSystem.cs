// Stand-in for the particle-effect spawn pool plug-in (CFX_SpawnSystem): a pool of copies of effect prefabs.
// The first spawn of a prefab instantiates a copy; later spawns reuse a copy that has been set inactive
// or whose particles have all finished playing.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Spawns pooled copies of prefabs: reuses an inactive copy, or instantiates a new one when none is free.</summary>
public static class CFX_SpawnSystem
{
	private static readonly Dictionary<GameObject, List<GameObject>> pool =
		new Dictionary<GameObject, List<GameObject>>(ReferenceEqualityComparer.Instance);

	/// <summary>
	/// Places an active copy of the prefab at the position and rotation and returns it. When allowCreation is false
	/// and no inactive copy is free, nothing is spawned and null is returned.
	/// </summary>
	public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation, bool allowCreation = true)
	{
		if (prefab == null)
		{
			Debug.LogWarning("CFX_SpawnSystem: Spawn of a missing prefab");
			return null;
		}
		DropDestroyedPrefabs();
		List<GameObject> copies;
		if (!pool.TryGetValue(prefab, out copies))
		{
			copies = new List<GameObject>();
			pool.Add(prefab, copies);
		}
		copies.RemoveAll(c => !c);
		GameObject copy = copies.Find(c => !c.activeSelf || HasFinished(c));
		if (copy != null)
		{
			copy.transform.position = position;
			copy.transform.rotation = rotation;
		}
		else
		{
			if (!allowCreation)
			{
				return null;
			}
			copy = (GameObject)Object.Instantiate(prefab, position, rotation);
			copies.Add(copy);
		}
		copy.SetActive(true);
		return copy;
	}

	/// <summary>Spawns as Spawn does, then plays every ParticleSystem on the copy and its children.</summary>
	public static GameObject SpawnAndPlay(GameObject prefab, Vector3 position, Quaternion rotation, bool allowCreation = true)
	{
		GameObject copy = Spawn(prefab, position, rotation, allowCreation);
		if (copy != null)
		{
			foreach (ParticleSystem particles in copy.GetComponentsInChildren<ParticleSystem>())
			{
				particles.Play();
			}
		}
		return copy;
	}

	/// <summary>Forgets prefabs that were destroyed (scene objects used as prefabs), with their copies.</summary>
	/// <summary>An effect is done once it has particle systems and none is playing.</summary>
	private static bool HasFinished(GameObject copy)
	{
		ParticleSystem[] systems = copy.GetComponentsInChildren<ParticleSystem>();
		return systems.Length > 0 && System.Array.TrueForAll(systems, p => !p.isPlaying);
	}

	private static void DropDestroyedPrefabs()
	{
		List<GameObject> gone = null;
		foreach (GameObject key in pool.Keys)
		{
			if (!key)
			{
				(gone ??= new List<GameObject>()).Add(key);
			}
		}
		if (gone != null)
		{
			foreach (GameObject key in gone)
			{
				pool.Remove(key);
			}
		}
	}
}
