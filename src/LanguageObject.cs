using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the parsed text of one language.
/// </summary>
public class LanguageObject
{
	public LanguageObject(Languages lang, List<string> categories, Dictionary<string,string> items)
	{
		this.Lang = lang;
		this.Categories = categories;
		this.Items = items;
	}
	
	public Languages Lang { get; private set; }

	/// <summary>
	/// Category ids in file order; ids with no items still appear here.
	/// </summary>
	public List<string> Categories { get; private set; }

	// Key is concatenation of all category keys + item key
	public Dictionary<string,string> Items { get; private set; }
}
