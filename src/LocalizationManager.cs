/*
 * Reads localized strings from a per-language Resources XML into a LanguageObject keyed
 * "category-item" and serves static lookups. currLang is shared static state: GetText and
 * GetNumTextEntriesInCategory load the default language if none is loaded yet, and LoadLanguage
 * replaces it. The editor helpers reparse the default language file on every call, independent of
 * currLang.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 	The LocalizationManager is responsible for providing
/// 	text string that are localizable via XML files.
/// 	It also handles parsing and managing all localized 
/// 	text.
/// </summary>
public class LocalizationManager : MonoBehaviour
{
	public const Languages DEFAULT_LANGUAGE = Languages.EN;

	private const string XML_FOLDER_LOCATION = "Localization/";
	private const string XML_NAME_START = "Text_";

	private const string TAG_CATEGORY = "category";
	private const string ATTR_CATEGORY_ID = "id";
	private const string TAG_ITEM = "item";
	private const string ATTR_ITEM_KEY = "key";
	private const string ATTR_ITEM_TEXT = "text";

	private static bool isInitialized = false; public static bool IsInitialized{ get{ return isInitialized; } }

	// Private Vars
	private static LanguageObject currLang;
	
	/// Returns Localized Text via String Key
	private static string resultText = string.Empty;
	/// <summary>
	/// An empty key returns empty without logging; an unknown key logs an error and also returns
	/// empty. The lazy load runs before either check.
	/// </summary>
	public static string GetText(string key)
	{
		if(currLang == null)
		{
			LoadDefaultLanguage();
		}
		
		if(key == string.Empty)
		{
			return string.Empty;
		}
		
		if(currLang.Items.TryGetValue(key, out resultText))
		{
			return resultText;
		}
		
		Debug.LogError("Key:" + key + ", not found");
		return string.Empty;
	}
	
	/// Overload, Returns Localized Text via category/item-Key string pair
	public static string GetText(string categoryKey, string textKey)
	{
		return GetText(BuildKey(categoryKey, textKey));
	}
	
	public static string BuildKey (string categoryKey, string textKey)
	{
		// If either part is empty the key is empty, which GetText returns as empty without a
		// lookup; ("menu", "play") gives "menu-play".
		if(categoryKey == string.Empty || textKey == string.Empty)
		{
			return string.Empty;
		}
		
		return categoryKey + "-" + textKey;
	}
	
	/// Loads the Default language
	public static void LoadDefaultLanguage()
	{
		LoadLanguage(DEFAULT_LANGUAGE);
	}
	
	/// Loads the specified language
	public static void LoadLanguage(Languages language)
	{
		currLang = ParseLanguageXML(language);
	}
	
	public static void TestLocalization()
	{
	}
	
	// Parse XMLs
	public static LanguageObject ParseLanguageXML(Languages language)
	{
		// Languages.EN, for example, resolves to "Localization/Text_EN".
		string xmlString = ResourceLoader.LoadXMLFromResources(XML_FOLDER_LOCATION + XML_NAME_START + language.ToString());
		
		Dictionary<string,string> itemTexts = new Dictionary<string, string>();
		List<string> textCategoryKeys = new List<string>();

		TinyXmlReader tinyXmlReader = new TinyXmlReader(xmlString);

		string attrName, attrVal, itemKey = string.Empty, itemText = string.Empty;
		string catId = string.Empty;
		// Parsing is flat. A category opening tag sets catId for every following item until the
		// next category, and items before any named category are ignored.
		while(tinyXmlReader.Read())
		{
			if(tinyXmlReader.isOpeningTag && tinyXmlReader.tagName == TAG_CATEGORY)
			{
				// The reset means a category without an id stops items being collected until the
				// next category with an id.
				catId = string.Empty;
				
				for(int i = 0; i < tinyXmlReader.attributes.Length; i++)
				{
					attrName = tinyXmlReader.attributes[i];
					attrVal = tinyXmlReader.attributeValues[i];

					if(attrName == ATTR_CATEGORY_ID)
					{
						catId = attrVal;
					}
				} // for each attr

				if(catId != string.Empty)
				{
					textCategoryKeys.Add(catId);
				}
				else
				{
					Debug.LogError("Category Missing ID in language:" + language.ToString());
				}
			}
			else if(tinyXmlReader.isOpeningTag && tinyXmlReader.tagName == TAG_ITEM && catId != string.Empty)
			{
				itemKey = string.Empty;
				itemText = string.Empty;
				
				for(int i = 0; i < tinyXmlReader.attributes.Length; i++)
				{
					attrName = tinyXmlReader.attributes[i];
					attrVal = tinyXmlReader.attributeValues[i];

					if(attrName == ATTR_ITEM_KEY)
					{
						itemKey = attrVal;
					}
					else if(attrName == ATTR_ITEM_TEXT)
					{
						itemText = attrVal;
					}
				} // for each attr

				if(itemKey != string.Empty)
				{
					// An item with a key but no text is still stored, with empty text, after the
					// warning.
					if(itemText == string.Empty)
					{
						Debug.LogWarning("Missing Text For Key:" + itemKey + " in language: " + language.ToString());
					}
					
					// For duplicate keys the first entry wins; later ones only log a warning.
					if(itemTexts.ContainsKey(BuildKey(catId, itemKey)))
					{
						Debug.LogWarning("Duplicate Key:" + BuildKey(catId, itemKey) + " in language:" + language.ToString());
					}
					else
					{
						itemTexts.Add(BuildKey(catId, itemKey), itemText);
					}
				}
				else
				{
					Debug.LogWarning("Missing Key for item in language:" + language.ToString());
				}
			}
		} // while read

		LanguageObject lo = new LanguageObject(language, textCategoryKeys, itemTexts);
		return lo;
	}	

	// Editor Helpers
	public static string[] EditorGetCategoryKeysFromLanguageXML()
	{
		LanguageObject lo = ParseLanguageXML(DEFAULT_LANGUAGE);
		
		return lo.Categories.ToArray();
	}
	
	public static string[] EditorGetTextKeysFromLanguageXMLByCategoryKey(string categoryKey)
	{
		LanguageObject lo = ParseLanguageXML(DEFAULT_LANGUAGE);

		// Keeps keys that start with "category-" and strips that prefix: "menu-play" with category
		// "menu" yields "play".
		return lo.Items.Where(pv => pv.Key.StartsWith(categoryKey + "-")).Select(pv => pv.Key.Substring(categoryKey.Length + 1)).ToArray();
	}
	
	// RUNTIME
	public static int GetNumTextEntriesInCategory(string categoryKey)
	{
		if(currLang == null)
		{
			LoadDefaultLanguage();
		}
		
		// Counts items in the current language whose key starts with categoryKey as passed.
		int count = currLang.Items.Where(pv => pv.Key.StartsWith(categoryKey)).Count();
		
		return count;
	}
}
