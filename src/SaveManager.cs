/*
 * Stores objects as XML strings in PlayerPrefs under a key and reads them back. Save and Load
 * catch every exception and report it only through their bool result. Load also returns false,
 * with default(T), when the key is absent.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

public static class GameSaveManager
{
	public static bool Save(string saveName, object data)
	{
		var r = true;
		
		try
		{
			var serializeToString = Serializer.SerializeToString(data);
			PlayerPrefs.SetString(saveName, serializeToString);
		}
		catch
		{
			r = false;
		}
		return r;
	}
	
	public static bool Load<T>(string saveName, out T data)
	{
		bool sucess = true;
		
		try
		{
			if (PlayerPrefs.HasKey(saveName))
			{
				data = Serializer.DeserializeFromString<T>(PlayerPrefs.GetString(saveName));
			}
			else
			{
				data = default(T);
				sucess = false;
			}
		}
		catch
		{
			sucess = false;
			data = default(T);
		}
		
		return sucess;
	}
}

internal static class Serializer
{
	public static string SerializeToString(object obj)
	{
		// Built from the runtime type, while DeserializeFromString uses T, so the two types must
		// match for a saved value to load.
		var serializer = new XmlSerializer(obj.GetType());
		using (var textWriter = new StringWriter())
		{
			serializer.Serialize(textWriter, obj);
			return textWriter.ToString();
		}
	}
	
	public static T DeserializeFromString<T>(string data)
	{
		var serializer = new XmlSerializer(typeof(T));
		// Documents with a DTD are rejected, and with no resolver no external resources are loaded
		// while reading.
		var settings = new XmlReaderSettings { ProhibitDtd = true, XmlResolver = null };
		using (var textReader = new StringReader(data))
		using (var xmlReader = XmlReader.Create(textReader, settings))
		{
			var t = (T) serializer.Deserialize(xmlReader);
			return t;
		}
	}
}
