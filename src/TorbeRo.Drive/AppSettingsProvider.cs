/*
 * Loads the UI settings from an XML file in the settings folder, keeps them in memory and writes
 * them back on request. Instance builds the one provider on first access, and Store reads the file
 * on first access. When reading yields null, Store falls back to a store seeded with the default
 * header catalogue. Save does nothing until Store has been read at least once, so a provider that
 * was never asked for its settings leaves the file as it is.
 */
using System;
using System.Collections.Generic;
using TorbeRo.Base.StructBase;

/// <summary>
/// Settings of the UI itself: the header catalogue the header editor offers and grows, and the
/// last advanced values. Kept in the settings folder.
/// </summary>
public class AppSettingsProvider
{
	private static AppSettingsProvider s_instance;
	private AppSettingsStore m_store;

	public static AppSettingsProvider Instance
	{
		get { return s_instance ?? (s_instance = new AppSettingsProvider()); }
	}

	public static string FilePath
	{
		get { return AppContext.SettingsFolder + "\\UISettings.xml"; }
	}

	public AppSettingsStore Store
	{
		get { return m_store ?? (m_store = Load()); }
	}

	public void Save()
	{
		if (m_store == null)
		{
			return;
		}
		XmlSettingsFile.Save(m_store, FilePath);
	}

	private static AppSettingsStore Load()
	{
		// A plain new AppSettingsStore starts with an empty catalogue, so the defaults are filled
		// in only here, when nothing could be read from the file.
		return XmlSettingsFile.Load<AppSettingsStore>(FilePath, "Failed to read UI settings") ?? new AppSettingsStore { HttpHeaders = HttpHeaderCatalog.CreateDefault() };
	}
}

[Serializable]
public class AppSettingsStore
{
	public HttpHeaderCatalog HttpHeaders { get; set; } = new HttpHeaderCatalog();

	public AdvancedUISettings AdvancedOptions { get; set; } = new AdvancedUISettings();
}

[Serializable]
public class AdvancedUISettings
{
	public int ThreadCount { get; set; }
}

/// <summary>
/// The headers offered when a header is added to an upload rule.
/// </summary>
[Serializable]
public class HttpHeaderCatalog
{
	public List<HttpHeaderItem> UploadHeaders { get; set; } = new List<HttpHeaderItem>();

	public void Add(HttpHeaderItem header)
	{
		UploadHeaders.Add(header);
	}

	/// <summary>
	/// The first string after the name is the example, and the rest are the offered values. Expires
	/// gets an example and no values.
	/// </summary>
	public static HttpHeaderCatalog CreateDefault()
	{
		var catalog = new HttpHeaderCatalog();
		catalog.Add(Item("Cache-Control", "max-age=3600", "no-cache", "max-age=3600"));
		catalog.Add(Item("Content-Type", "text/plain", "text/plain", "application/octet-stream"));
		catalog.Add(Item("Content-Disposition", "attachment", "attachment", "inline"));
		catalog.Add(Item("Content-Encoding", "gzip", "gzip"));
		catalog.Add(Item("Content-Language", "en", "en"));
		catalog.Add(Item("Expires", "Thu, 01 Dec 2033 16:00:00 GMT"));
		return catalog;
	}

	private static HttpHeaderItem Item(string name, string example, params string[] values)
	{
		// The values are copied into a new list, so the item does not share the params array.
		return new HttpHeaderItem { Name = name, Example = example, Values = new List<string>(values) };
	}
}
