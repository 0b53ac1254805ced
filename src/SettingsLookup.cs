/*
 * Static lookup of named settings backed by a built-in table of defaults. TryGetSetting reads the
 * settings dictionary, or the defaults table when settings is null. If the key is missing it tries
 * the defaults, and each fallback logs an error. It returns false only when neither table holds
 * the key.
 */
using System;
using System.Collections.Generic;

internal static class SettingsLookup
{
	private static Dictionary<string, object> settings;

	/// <summary>
	/// Filled once by the static constructor with nine entries, all of them strings.
	/// </summary>
	private static readonly Dictionary<string, object> defaults;

	static SettingsLookup()
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add(StringDecoder.GetString(-1602798098), StringDecoder.GetString(-1602798073));
		dictionary.Add(StringDecoder.GetString(-1602798047), StringDecoder.GetString(-1602798012));
		dictionary.Add(StringDecoder.GetString(-1602801590), StringDecoder.GetString(-1602797970));
		dictionary.Add(StringDecoder.GetString(-1602797944), StringDecoder.GetString(-1602797909));
		dictionary.Add(StringDecoder.GetString(-1602797835), StringDecoder.GetString(-1602797844));
		dictionary.Add(StringDecoder.GetString(-1602797764), StringDecoder.GetString(-1602797738));
		dictionary.Add(StringDecoder.GetString(-1602797712), StringDecoder.GetString(-1602797676));
		dictionary.Add(StringDecoder.GetString(-1602797634), StringDecoder.GetString(-1602797664));
		dictionary.Add(StringDecoder.GetString(-1602809114), StringDecoder.GetString(-1602797622));
		defaults = dictionary;
	}

	public static bool TryGetSetting<T>(string serviceName, out T service)
	{
		Dictionary<string, object> obj = settings;
		if (obj == null)
		{
			RemoteLogger.LogErrorWithData(StringDecoder.GetString(-1602799594), null, null, null);
			obj = defaults;
		}
		object value;
		if (obj.TryGetValue(serviceName, out value))
		{
			if (value is T)
			{
				service = (T)value;
				return true;
			}
			// A key that exists with a value of another type throws here rather than falling back
			// to the defaults.
			throw new Exception(StringDecoder.GetString(-1602799584) + serviceName + StringDecoder.GetString(-1602809947));
		}
		// When settings was null, obj is already defaults, so this second lookup cannot find
		// anything new.
		if (defaults.TryGetValue(serviceName, out value))
		{
			RemoteLogger.LogErrorWithData(StringDecoder.GetString(-1602799491) + serviceName + StringDecoder.GetString(-1602809947), null, null, null);
			// Unlike the typed branch above, this cast is not checked first, so asking for a T
			// other than string throws InvalidCastException.
			service = (T)value;
			return true;
		}
		RemoteLogger.LogErrorWithDefaultContext(StringDecoder.GetString(-1602799451) + serviceName + StringDecoder.GetString(-1602809947), null, null, null);
		// An unknown key gives the out value default(T), for example null for string or 0 for int.
		service = default(T);
		return false;
	}
}
