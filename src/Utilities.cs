using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Reads the XML copies that ship in Resources, for the first launch on mobile platforms.
/// </summary>
public static class Utilities
{
	/// <summary>
	/// Returns default(T) and logs a warning when the resource is missing.
	/// </summary>
	public static T DeserializeFromResources<T>(string path)
	{
		TextAsset textAsset = (TextAsset)Resources.Load(path);
		if (textAsset == null)
		{
			Debug.LogWarning("No resource at " + path);
			return default(T);
		}
		XmlSerializer serializer = new XmlSerializer(typeof(T));
		using (StringReader reader = new StringReader(textAsset.text))
		{
			return (T)serializer.Deserialize(reader);
		}
	}
}
