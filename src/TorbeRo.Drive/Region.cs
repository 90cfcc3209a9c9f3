/*
 * Maps Oracle Cloud region codes to a catalogue of display names and authentication endpoints.
 * Region wraps an OracleCloudRegion code and casts explicitly to RegionId, which shares its
 * values, to look up a LocationEntry. LocationEntry casts its id back to rebuild a Region.
 * GetLocations builds the catalogue on its first call and returns that same dictionary afterwards.
 */
using System.Collections.Generic;
using TorbeRo.Client.Options;

/// <summary>
/// Oracle Cloud storage regions.
/// </summary>
public enum RegionId
{
	/// <summary>
	/// Each member takes its value from OracleCloudRegion, so casts in either direction keep the
	/// same region.
	/// </summary>
	US2 = OracleCloudRegion.US2,
	EM2 = OracleCloudRegion.EM2,
	US6 = OracleCloudRegion.US6
}

/// <summary>
/// A region of the Oracle Cloud catalogue, and the catalogue itself.
/// </summary>
public class Region
{
	private static Dictionary<RegionId, LocationEntry> s_locations;
	private readonly OracleCloudRegion m_code;

	public Region(OracleCloudRegion code)
	{
		m_code = code;
	}

	public OracleCloudRegion GetCode()
	{
		return m_code;
	}

	public static explicit operator RegionId(Region region)
	{
		// The cast keeps the numeric value, so a code with no matching RegionId member still
		// converts.
		return (RegionId)region.m_code;
	}

	public static Dictionary<RegionId, LocationEntry> GetLocations()
	{
		if (s_locations == null)
		{
			s_locations = new Dictionary<RegionId, LocationEntry>
			{
				{ RegionId.US2, new LocationEntry(RegionId.US2, "US Commercial 2 (us2)", "https://us2.storage.oraclecloud.com") },
				{ RegionId.EM2, new LocationEntry(RegionId.EM2, "EMEA Commercial 2 (em2)", "https://em2.storage.oraclecloud.com") },
				{ RegionId.US6, new LocationEntry(RegionId.US6, "US Commercial 6 (us6)", "https://us6.storage.oraclecloud.com") }
			};
		}
		return s_locations;
	}

	/// <summary>The region's name; a region outside the catalogue shows its code.</summary>
	public static string GetDisplayName(Region region)
	{
		LocationEntry entry;
		// TryGetValue keeps codes outside the catalogue from throwing KeyNotFoundException.
		return GetLocations().TryGetValue((RegionId)region, out entry) ? entry.GetDisplayName() : region.m_code.ToString();
	}
}

public class LocationEntry
{
	private readonly RegionId m_id;
	private readonly string m_displayName;
	private readonly string m_authEndpoint;

	public LocationEntry(RegionId id, string displayName, string authEndpoint)
	{
		m_id = id;
		m_displayName = displayName;
		m_authEndpoint = authEndpoint;
	}

	public Region GetRegion()
	{
		return new Region((OracleCloudRegion)m_id);
	}

	public string GetDisplayName()
	{
		return m_displayName;
	}

	public string GetAuthEndpoint()
	{
		return m_authEndpoint;
	}
}
