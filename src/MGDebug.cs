/*
 * Keeps per-developer log colors and on/off switches, loaded lazily from encrypted stored keys
 * named LogColor_ and LogEnabled_ followed by each DevId name. Log and LogError load these
 * settings first, then write to the Unity console with the current stack trace appended.
 */
using UnityEngine;

using System.Collections.Generic;
using System;

public class MGDebug
{
	public static Dictionary<DevId, bool> logEnabledDevs;
	public static Dictionary<DevId, Color> logColors;
	public static Dictionary<DevId, string> logHexColors;

	public static bool settingsLoaded;

	public static void LoadSettings(bool useDefault = false)
	{
		// Loads once per run; passing useDefault true rebuilds all three dictionaries from
		// built-in values, ignoring stored ones.
		if (!useDefault && settingsLoaded)
		{
			return;
		}

		logHexColors = new Dictionary<DevId, string>();
		logColors = new Dictionary<DevId, Color>();
		logEnabledDevs = new Dictionary<DevId, bool>();

		// Every DevId value gets an entry, so Log can index the dictionaries with any member.
		foreach (var dev in Enum.GetValues(typeof(DevId)))
		{
			DevId devId = (DevId)dev;
			string colorKey = "LogColor_" + dev.ToString();
			if (!useDefault && MGEncryptedData.HasKey(colorKey, true))
			{
				logHexColors[devId] = MGEncryptedData.GetString(colorKey, "", true);
			}
			else
			{
				// A member not listed in this switch gets white.
				switch (devId)
				{
					case DevId.NONE:
						logHexColors[devId] = "CCCCCC";
						break;
					case DevId.Melvovex:
						logHexColors[devId] = "FF004F";
						break;
					case DevId.Quarelix:
						logHexColors[devId] = "FFAE00";
						break;
					case DevId.Dung:
						logHexColors[devId] = "77F80D";
						break;
					case DevId.Tan: // pink
						logHexColors[devId] = "FF00AE";
						break;
					case DevId.Syvaza:
						logHexColors[devId] = "00ABFF";
						break;
					default:
						logHexColors[devId] = "FFFFFF";
						break;
				}
			}
			
			// logColors is derived from the hex string, so both maps agree after a load.
			logColors[devId] = logHexColors[devId].ToColor();

			string enabledKey = "LogEnabled_" + dev.ToString();
			if (!useDefault && MGEncryptedData.HasKey(enabledKey, true))
			{
				// Any stored value above 0 enables the developer's logs; missing keys default to
				// enabled.
				logEnabledDevs[devId] = MGEncryptedData.GetInt(enabledKey, 0, true) > 0;
			}
			else
			{
				logEnabledDevs[devId] = true;
			}
		}
		
		settingsLoaded = true;

	}

	public static void Log(DevId dev, string str)
	{
		LoadSettings();
		
		if (logEnabledDevs[dev])
		{
			// The hex value goes into a rich-text color tag, e.g. FF004F gives <color=#FF004F>.
			Debug.Log("<color=#" + logHexColors[dev] + ">" + str + "</color>\n\n" + Environment.StackTrace);
		}
	}

	public static void LogError(string str, string colorHex = null)
	{
		LoadSettings();
		// colorHex is not used; errors are printed without color and regardless of the enable
		// switches.
		Debug.LogError(str + "\n\n" + Environment.StackTrace);
	}
}
