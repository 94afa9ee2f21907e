// Stand-in for the PListManager plist reader: parses an XML property list file into a Hashtable
// (dict to Hashtable, array to ArrayList, integer to int, real to float, string to string,
// true/false to bool). A missing file, bad XML or another value type throws.
using System;
using System.Collections;
using System.Globalization;
using System.Xml;

public static class PListManager
{
	// The top dict of the file replaces what plist held.
	public static void ParsePListFile(string path, ref Hashtable plist)
	{
		XmlReaderSettings settings = new XmlReaderSettings();
		settings.DtdProcessing = DtdProcessing.Ignore;
		settings.XmlResolver = null;
		XmlDocument document = new XmlDocument();
		using (XmlReader reader = XmlReader.Create(path, settings))
		{
			document.Load(reader);
		}
		XmlElement top = FirstElement(document.DocumentElement);
		if (document.DocumentElement.Name != "plist" || top == null || top.Name != "dict")
		{
			throw new FormatException(path + ": not a plist whose top value is a dict");
		}
		plist = ParseDict(top);
	}

	static XmlElement FirstElement(XmlNode node)
	{
		foreach (XmlNode child in node.ChildNodes)
		{
			if (child is XmlElement)
			{
				return (XmlElement)child;
			}
		}
		return null;
	}

	static Hashtable ParseDict(XmlElement dict)
	{
		Hashtable table = new Hashtable();
		string key = null;
		foreach (XmlNode child in dict.ChildNodes)
		{
			XmlElement element = child as XmlElement;
			if (element == null)
			{
				continue;
			}
			if (key == null)
			{
				if (element.Name != "key")
				{
					throw new FormatException("plist dict: <" + element.Name + "> where a <key> was expected");
				}
				key = element.InnerText;
			}
			else
			{
				table[key] = ParseValue(element);
				key = null;
			}
		}
		if (key != null)
		{
			throw new FormatException("plist dict: key " + key + " has no value");
		}
		return table;
	}

	static object ParseValue(XmlElement element)
	{
		switch (element.Name)
		{
			case "dict":
				return ParseDict(element);
			case "array":
				ArrayList list = new ArrayList();
				foreach (XmlNode child in element.ChildNodes)
				{
					if (child is XmlElement)
					{
						list.Add(ParseValue((XmlElement)child));
					}
				}
				return list;
			case "integer":
				return int.Parse(element.InnerText.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
			case "real":
				return float.Parse(element.InnerText.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
			case "string":
				return element.InnerText;
			case "true":
				return true;
			case "false":
				return false;
			default:
				throw new FormatException("plist: unsupported value <" + element.Name + ">");
		}
	}
}
