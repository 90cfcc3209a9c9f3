using System;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Reads and writes one settings object as an XML file.
/// </summary>
internal static class XmlSettingsFile
{
	/// <summary>
	/// The object in the file; null when there is no file or it can't be read (logged).
	/// </summary>
	public static T Load<T>(string fileName, string errorMessage) where T : class
	{
		try
		{
			if (File.Exists(fileName))
			{
				using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
				{
					return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
				}
			}
		}
		catch (Exception ex)
		{
			Log.Error2(errorMessage, ex);
		}
		return null;
	}

	public static void Save<T>(T target, string fileName)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(fileName));
		using (var stream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.Read))
		{
			new XmlSerializer(typeof(T)).Serialize(stream, target);
		}
	}
}
