using UnityEngine;

/// <summary>
/// Forward-only reader over one string. Each Read moves idx to the '&gt;' of the next tag and
/// refreshes tagName, isOpeningTag and the attribute arrays.
/// </summary>
public class TinyXmlReader
{	
	private string xmlString = string.Empty;
	private int idx;
	public string tagName = string.Empty;
	public bool isOpeningTag;
	
	public bool isAttributes;
	public string[] attributes;
	public string[] attributeValues;
	
	public TinyXmlReader(string newXmlString)
	{
		xmlString = newXmlString;
	}
	
	// Find the next instance of a character after an index
	private int NextIndexOf(char _c, int _i)
	{
		for (int i = _i; i < xmlString.Length; i++)
		{
			if (xmlString[i] == _c)
				return i;
		}
		return -1;
	}
	
	// Find the last instance of a character before an index
	private int PrevIndexOf(char _c, int _i)
	{
		for (int i = _i; i > 0; i--)
		{
			if (xmlString[i] == _c)
				return i;
		}
		return -1;
	}
	
	public bool Read()
	{
		// Once idx is -1 the reader stays exhausted, and IndexOf is never given a negative start.
		if (idx > -1)
		{
			// Find the next tag
			idx = xmlString.IndexOf("<", idx);
		}
		
		// If there are no more tags, bail
		if (idx == -1)
			return false;
		
		// Extract the tag name, ignoring opening bracket
		++idx;
		
		// Make sure the tag is valid	
		int end = NextIndexOf('>', idx);
		int nameEnd;
		
		// Check for the possibility of attributes
		nameEnd = NextIndexOf(' ', idx);
		isAttributes = false;
		if (nameEnd != -1 && nameEnd < end)
		{
			isAttributes = true;
		}
		
		// With no space before '>', the name runs up to '>', so "<item>" gives "item".
		if (nameEnd == -1 || end < nameEnd)
			nameEnd = end;

		if (end == -1)
			return false;
		
		tagName = xmlString.Substring(idx, nameEnd - idx);
		// A comment tag ends reading just as the end of input does, so callers that loop on Read
		// stop here.
		if (tagName == "!--") // It's a comment tag, stop here
		{
			return false;
		}
		idx = end;

		// Closing tags keep their name without the slash, so "</item>" yields tagName "item" with
		// isOpeningTag false.
		if (tagName.StartsWith("/"))
		{
			isOpeningTag = false;
			tagName = tagName.Remove(0, 1);
		}
		else
		{
			isOpeningTag = true;
			
			if (isAttributes)
			{
				// Count how many attributes there are
				int count = 0;
				int cursor = nameEnd+1;
				// One slot is made for each '=' between the name and '>'.
				for (int i = cursor; xmlString[i] != '>'; ++i)
				{	
					if (xmlString[i] == '=')
					{
						count++;
					}

				}
				// Initialize arrays
				cursor = nameEnd+1;
				attributes = new string[count];
				attributeValues = new string[count];
								
				// Find and store the attributes
				bool foundAttribute = true;
				bool insideQuotes = false;
				string attri = string.Empty;
				string value = string.Empty;
				// k advances only on a closing quote, so each name pairs with the next quoted
				// value. For example, a="1" b="2" gives attributes {a,b} and values {1,2}.
				for (int i = cursor, k = 0; xmlString[i] != '>'; ++i)
				{	
					
					// Check for the start of an attribute
					if (xmlString[i] == '=')
					{
						attributes[k] = attri;
						attri = string.Empty;
						foundAttribute = false;
					}
					else if (xmlString[i] == '"')
					{
						// Check for the start and end of an attribute value
						if (insideQuotes == false)
						{	
							insideQuotes = true;
						}
						else
						{
							insideQuotes = false;
							attributeValues[k] = value;
							value = string.Empty;
							++k;
						}
					}
					else if (foundAttribute == false && insideQuotes == false
								&& xmlString[i] != ' ' && xmlString[i] != '/')
					{
						foundAttribute = true;
					}
					
					if (foundAttribute)
					{
						attri += xmlString.Substring(i, 1);
					}
					else if (insideQuotes && xmlString[i] != '"')
					{
						value += xmlString.Substring(i, 1);
					}
				}			
			}			
		}
		return true;
	}
	
	/// <summary>
	/// Returns false at the matching closing tag, so a loop over Read(name) stops at the end of
	/// that element.
	/// </summary>
	public bool Read(string endingTag)
	{
		bool result = Read();
		if (tagName == endingTag && isOpeningTag == false)
		{
			result = false;	
		}
		return result;
	}
	
	/// <summary>
	/// Returns the text between the current tag's '&gt;' and the next '&lt;'. Call it right after
	/// Read returns an opening tag.
	/// </summary>
	public string GetContents()
	{
		// Extract the tag's contents
		int contentEnd = NextIndexOf('<', idx + 1);
		int contentStart = idx + 1;
		string value = xmlString.Substring(contentStart, contentEnd - contentStart);
		return value;
	}
}
