/*
 * Builds a chunk's XML as one string. It writes a header, then a levelData element carrying width,
 * includeInGame and difficulty attributes, then one self-closing element per LevelObject, then the
 * closing tag. Each object's element is named after its type with the first letter lowercased, and
 * its attributes come from ConvertToXMLParams.
 */
using UnityEngine;
using System.Collections.Generic;

// The Level XML generator takes all the information currently in the level and
// transforms it into XML.
// Only the logic that converts data into XML format should occur in this code
// Any other logic should be handled in the appropriate class and/or in LevelChunkController.cs
public class LevelChunkXMLGenerator : MonoBehaviour
{
	private const string XML_HEADER = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\n";
	private const string LEVEL_DATA_STUB_OPENING_BEGIN = "<levelData ";
	private const string LEVEL_DATA_STUB_OPENING_END = ">\n";
	private const string LEVEL_DATA_STUB_CLOSING = "</levelData>";
	private const string LEVEL_OBJ_STUB_OPENING_BEGIN = "    <";
	private const string LEVEL_OBJ_STUB_OPENING_END = " ";
	private const string LEVEL_OBJ_STUB_CLOSING = "/>\n";
	private const string WIDTH_TAG = "width";
	private const string INCLUDE_IN_GAME_TAG = "includeInGame";
	private const string DIFFICULTY_TAG = "difficulty";

	public static string GenerateLevelChunkXML(List<LevelObject> levelObjList, float chunkWidth, bool includeInGame, int difficulty)
	{
		string xmlString = XML_HEADER;
		// Each stub already ends in a space, so the extra separators give double spaces, e.g.
		// width="12.5"  includeInGame="True"  difficulty="1" >.
		xmlString += LEVEL_DATA_STUB_OPENING_BEGIN + GenerateAttributeStub(WIDTH_TAG, chunkWidth) +  " " + GenerateAttributeStub(INCLUDE_IN_GAME_TAG, includeInGame) + " " + GenerateAttributeStub(DIFFICULTY_TAG, difficulty) + LEVEL_DATA_STUB_OPENING_END;

        foreach (LevelObject levelObj in levelObjList)
        {
            xmlString += GenerateLevelObjXMLStub(levelObj);
        }

        xmlString += LEVEL_DATA_STUB_CLOSING;

        return xmlString;
	}

    private static string GenerateLevelObjXMLStub(LevelObject levelObj)
    {
        // The runtime type name becomes the tag, so a class named Coin yields "    <coin ".
        string xmlString = LEVEL_OBJ_STUB_OPENING_BEGIN
				+ GeneralUtils.LowerCaseFirstLetter(levelObj.GetType().ToString())
				+ LEVEL_OBJ_STUB_OPENING_END;

        Dictionary<string, string> XMLAttributes = levelObj.ConvertToXMLParams();

        // Attributes appear in the dictionary's enumeration order.
        foreach (KeyValuePair<string, string> pair in XMLAttributes)
        {
            xmlString += GenerateAttributeStub(pair.Key, pair.Value);
        }

        xmlString += LEVEL_OBJ_STUB_CLOSING;

        return xmlString;
    }

    private static string GenerateAttributeStub(string attrName, int attrVal)
    {
        return GenerateAttributeStub(attrName, "" + attrVal);
    }

    private static string GenerateAttributeStub(string attrName, float attrVal)
    {
        // Invariant culture keeps '.' as the decimal separator whatever the device locale.
        string attrValString = attrVal.ToString(System.Globalization.CultureInfo.InvariantCulture);

        // The leading zero is dropped for values between 0 and 1: 0.25 becomes ".25". -0.25 keeps
        // its zero because it starts with "-".
        if (attrValString.StartsWith("0."))
        {
            attrValString = attrValString.Substring(1, attrValString.Length - 1);
        }

        return GenerateAttributeStub(attrName, attrValString);
    }

    private static string GenerateAttributeStub(string attrName, string attrVal)
    {
        // The trailing space separates this attribute from the next one or from the closing "/>".
        return attrName + "=\"" + attrVal + "\" ";
    }
	
	private static string GenerateAttributeStub(string attrName, bool attrVal)
	{
		// bool.ToString gives capitalised "True" or "False".
		return attrName + "=\"" + attrVal.ToString() + "\" ";
	}
}
