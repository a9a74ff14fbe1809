/*
 * Checks that a level chunk written to XML by LevelChunkXMLGenerator parses back through
 * LevelBuilder's non-public ParseLevelChunk with the same chunk settings and per-object fields.
 * The check is repeated under a culture that writes decimal commas.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The chunk-export job: what LevelChunkXMLGenerator writes, LevelBuilder's parsing reads back.</summary>
public class LevelChunkExportTests
{
	static LevelChunkObject Parse(string xml)
	{
		// ParseLevelChunk is not public, so it is found by reflection and invoked as a static
		// method with the XML, world number 2 and a name. The WorldNum checked below comes from
		// this argument, not from the XML.
		MethodInfo parse = typeof(LevelBuilder).GetMethod("ParseLevelChunk", BindingFlags.NonPublic | BindingFlags.Static);
		return (LevelChunkObject)parse.Invoke(null, new object[] { xml, 2, "Level2-Export" });
	}

	[Fact]
	public void ExportedChunkReadsBackWithTheSamePlacesAnglesAndScales()
	{
		// The three objects are a plain entry, an enemy entry and a nuts entry. Values such as
		// 40.125 and -1e-05 must keep their exact value through text and back.
		List<LevelObject> written = new List<LevelObject>
		{
			new LevelObject("Ground", "Environment/Ground.prefab", new Vector3(12.5f, -0.25f, 5f), new Vector3(0f, 90f, 0f), new Vector3(64f, 1f, 15f), LevelObject.Types.Default, -1, false),
			new EnemyLevelObject("TankBot", "Enemies/TankBot.prefab", new Vector3(40.125f, 0f, -5f), new Vector3(0f, 270f, 0f), Vector3.one, LevelObject.Types.Enemy, 2, true),
			new LevelObject("Nut", "Pickups/Nut.prefab", new Vector3(-1e-05f, 1.5f, 0f), Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f), LevelObject.Types.Nuts, 1, false),
		};

		string xml = LevelChunkXMLGenerator.GenerateLevelChunkXML(written, 0.5f, false, 3);
		LevelChunkObject chunk = Parse(xml);

		Assert.Equal(0.5f, chunk.LevelChunkWidth);
		Assert.False(chunk.IncludeInGame);
		Assert.Equal(3, chunk.DifficultyRating);
		Assert.Equal(2, chunk.WorldNum);
		Assert.Equal(written.Count, chunk.LevelObjs.Count);
		for (int i = 0; i < written.Count; i++)
		{
			LevelObject read = chunk.LevelObjs[i];
			// Each object must come back in the same position in the list, as the same class, with
			// each asserted field equal.
			Assert.Equal(written[i].GetType(), read.GetType());
			Assert.Equal(written[i].PrefabName, read.PrefabName);
			Assert.Equal(written[i].PrefabFullPath, read.PrefabFullPath);
			Assert.Equal(written[i].Position, read.Position);
			Assert.Equal(written[i].EulerAngles, read.EulerAngles);
			Assert.Equal(written[i].Scale, read.Scale);
			Assert.Equal(written[i].Type, read.Type);
			Assert.Equal(written[i].Variant, read.Variant);
			Assert.Equal(written[i].HideOnSlow, read.HideOnSlow);
		}

		// The same where the device's locale writes a decimal comma.
		CultureInfo culture = CultureInfo.CurrentCulture;
		// de-DE formats 12.5 as "12,5". The asserts require the XML to hold "12.5" all the same
		// and the parser to read it back.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			xml = LevelChunkXMLGenerator.GenerateLevelChunkXML(written, 12.5f, false, 3);
			Assert.Contains("width=\"12.5\"", xml);
			Assert.Equal(12.5f, Parse(xml).LevelChunkWidth);
		}
		finally
		{
			// The culture is restored even when an assert fails, so later code on this thread does
			// not run under de-DE.
			CultureInfo.CurrentCulture = culture;
		}
	}
}
