/*
 * Checks the game's shipped data against the code that reads it, each test starting from
 * Play.Fresh() on a newly reset game. The tests look up every item type in the catalogue, load
 * every weapon and gear prefab through the weapon manager and a player character, and gather text
 * keys from LocalizationKeys constants and source GetText calls. They also walk the level
 * progression to check that each world and difficulty it reaches has a parsed level chunk whose
 * prefabs load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The game's data in Resources, read through the code that loads it.</summary>
public class GameDataTests
{
	[Fact]
	public void CatalogueLoadsEveryItemWithTheFreePistolOwnedAndActive()
	{
		Play.Fresh();
		InventoryMaster master = GlobalStorage.Instance.InventoryMaster;

		foreach (InventoryItemTypes type in Enum.GetValues(typeof(InventoryItemTypes)))
		{
			// Unset is skipped; every other enum value must have a catalogue item, and its group
			// must hand back the very same instance.
			if (type == InventoryItemTypes.Unset)
			{
				continue;
			}
			InventoryItem item = master.GetItemByType(type);
			Assert.True(item != null, type + " is in the catalogue");
			Assert.Same(item, master.GetGroupByType(item.GroupType).GetItemByType(type));
		}
		InventoryItem pistol = master.GetItemByType(InventoryItemTypes.Pistol_1);
		Assert.Equal(InventoryGroupTypes.PrimaryWeapons, pistol.GroupType);
		Assert.True(pistol.Quantity >= 1);
		Assert.True(pistol.Activated);
	}

	[Fact]
	public void EveryWeaponAndGearPrefabLoadsWhereTheGameUsesIt()
	{
		Play.Fresh();
		InventoryMaster master = GlobalStorage.Instance.InventoryMaster;
		WeaponManager weapons = WeaponManager.Instance;
		// The weapon is looked up by the item type's enum name, so a prefab must exist under that
		// name and report the same type back.
		foreach (InventoryItem item in master.GetGroupByType(InventoryGroupTypes.PrimaryWeapons).Items)
		{
			Assert.Equal(item.Type, weapons.GetAnyPrimaryWeaponWithoutInit(item.Type.ToString()).InvItemType);
		}
		foreach (InventoryItem item in master.GetGroupByType(InventoryGroupTypes.PowerWeapons).Items)
		{
			Assert.Equal(item.Type, weapons.GetAnySecondaryWeaponWithoutInit(item.Type.ToString()).InvItemType);
		}

		GameObject avatar = new GameObject("Avatar");
		// The avatar stays inactive until its bones and renderer are assigned, and only then is
		// switched on.
		avatar.SetActive(false);
		PlayerCharacter character = avatar.AddComponent<PlayerCharacter>();
		character.headAttachBone = new GameObject("Head").transform;
		character.torsoAttachBone = new GameObject("Torso").transform;
		character.characterRenderer = new GameObject("Body").AddComponent<Renderer>();
		character.characterRenderer.sharedMaterials = new[] { new Material(Shader.Find("Diffuse")), new Material(Shader.Find("Diffuse")) };
		avatar.SetActive(true);
		foreach (InventoryItem gear in master.GetGroupByType(InventoryGroupTypes.Gear).Items)
		{
			character.EquipGear(gear);
			Assert.True(GameObject.Find(gear.Type.ToString()) != null, gear.Type + " is worn");
		}
		Assert.DoesNotContain(Debug.lines, l => l.StartsWith("Error") || l.StartsWith("Exception"));

		// A manager placed in a scene loads the weapons as one the getter makes.
		Play.Fresh();
		// Adding the component to a scene object must make it the instance that
		// WeaponManager.Instance returns.
		WeaponManager placed = new GameObject("WeaponManager").AddComponent<WeaponManager>();
		Assert.Same(placed, WeaponManager.Instance);
		Assert.Equal(InventoryItemTypes.Pistol_1, placed.GetUnlockedPrimaryWeaponInventoryType());
	}

	[Fact]
	public void EveryTextKeyTheCodeNamesHasAText()
	{
		Play.Fresh();
		List<string> keys = new List<string>();
		foreach (Type group in typeof(LocalizationKeys).GetNestedTypes())
		{
			foreach (FieldInfo field in group.GetFields(BindingFlags.Public | BindingFlags.Static))
			{
				if (field.IsLiteral && field.Name != "CATEGORY")
				{
					keys.Add((string)field.GetRawConstantValue());
				}
			}
		}
		// Only .cs files directly in src are searched, and the regex only catches calls with a
		// literal argument: GetText("Title") adds Title, while a call with a variable adds
		// nothing.
		foreach (string file in Directory.GetFiles(Path.Combine(RepositoryRoot(), "src"), "*.cs"))
		{
			foreach (Match m in Regex.Matches(File.ReadAllText(file), "GetText\\(\"([^\"]+)\"\\)"))
			{
				keys.Add(m.Groups[1].Value);
			}
		}
		Assert.True(keys.Count > 100);
		Assert.DoesNotContain(keys.Distinct(), k => LocalizationManager.GetText(k) == string.Empty);
	}

	[Fact]
	public void EveryWorldAndDifficultyTheProgressionReachesHasABuildableChunk()
	{
		Play.Fresh();
		GeneralData data = GlobalStorage.Instance.GeneralData;
		HashSet<string> reached = new HashSet<string>();
		for (int lvl = 1; lvl <= 200; lvl++)
		{
			int totalDifficulty = data.GetTotalDifficultyFromLvl(lvl);
			int zone = data.GetTotalZoneNumFromTotalDifficulty(totalDifficulty);
			// Zones alternate between the two worlds: zone 1 gives world 1, zone 2 gives world 2,
			// and zone 3 gives world 1 again.
			int world = (zone - 1) % 2 + 1;
			int difficulty = data.ConvertTotalDifficultyToZoneSpecificDifficulty(totalDifficulty);
			reached.Add(world + "-" + difficulty);
			// The difficulty one below is counted as reached too, unless it would go under the
			// zone's lowest.
			if (difficulty > data.LowestDifficultyByZone(zone))
			{
				reached.Add(world + "-" + (difficulty - 1));
			}
		}

		// ParseLevelChunk is private, so it is called through reflection with the XML text, the
		// world number and the asset name.
		MethodInfo parse = typeof(LevelBuilder).GetMethod("ParseLevelChunk", BindingFlags.NonPublic | BindingFlags.Static);
		HashSet<string> built = new HashSet<string>();
		foreach (int world in new[] { 1, 2 })
		{
			foreach (TextAsset asset in ResourceLoader.LoadAllXMLFromResources("Levels/Level" + world))
			{
				LevelChunkObject chunk = (LevelChunkObject)parse.Invoke(null, new object[] { asset.text, world, asset.name });
				foreach (LevelObject levelObject in chunk.LevelObjs)
				{
					string path = "Prefabs/" + Path.ChangeExtension(levelObject.PrefabFullPath, null);
					Assert.True(Resources.Load(path) is GameObject, asset.name + " needs " + path);
				}
				// Chunks left out of the game still need their prefabs but do not count as built.
				if (chunk.IncludeInGame)
				{
					built.Add(world + "-" + chunk.DifficultyRating);
				}
			}
		}
		Assert.NotNull(Resources.Load("Levels/Level1/Level1-Start"));
		Assert.NotNull(Resources.Load("Levels/Level1/Level1-StartTutorial"));
		// Passes when every reached world-difficulty pair appears among the built ones.
		Assert.Subset(built, reached);
	}

	static string RepositoryRoot()
	{
		DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
		// Walks up from the test binary's folder until it reaches the folder that holds Game.slnx.
		while (!File.Exists(Path.Combine(dir.FullName, "Game.slnx")))
		{
			dir = dir.Parent;
		}
		return dir.FullName;
	}
}
