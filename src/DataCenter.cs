using UnityEngine;

/// <summary>
/// Keeps every saved value in PlayerPrefs and holds the menu prefabs. A key that was never saved,
/// or was saved as another type, gives back the default.
/// </summary>
public class DataCenter : MonoBehaviour {
	
	public static DataCenter instance;
	
	/// <summary>
	/// Menu prefabs indexed by the kMenuID value.
	/// </summary>
	public GameObject[] menus;
	
	void Awake()
	{
		instance = this;
	}
	
	// MENUS
	public GameObject GetMenuWithID(kMenuID menuID)
	{
		int index = (int)menuID;
		
		if(menus == null || index < 0 || index >= menus.Length)
			return null;
		
		return menus[index];
	}
	
	// SAVE
	/// <summary>
	/// Bools are kept as the ints 0 and 1.
	/// </summary>
	public void Save(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}
	
	public void Save(string key, float value)
	{
		PlayerPrefs.SetFloat(key, value);
	}
	
	public void Save(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}
	
	public void Save(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}
	
	/// <summary>
	/// Arrays are kept as a length under LengthKey(key) and one entry under EntryKey(key, i) each.
	/// </summary>
	public void Save(string key, int[] value)
	{
		PlayerPrefs.SetInt(LengthKey(key), value.Length);
		for(int i = 0; i < value.Length; i++)
			Save(EntryKey(key, i), value[i]);
	}
	
	public void Save(string key, string[] value)
	{
		PlayerPrefs.SetInt(LengthKey(key), value.Length);
		for(int i = 0; i < value.Length; i++)
			Save(EntryKey(key, i), value[i]);
	}
	
	public void Save(string key, bool[] value)
	{
		PlayerPrefs.SetInt(LengthKey(key), value.Length);
		for(int i = 0; i < value.Length; i++)
			Save(EntryKey(key, i), value[i]);
	}
	
	// GET
	public bool Get(string key, bool defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
	}
	
	public float Get(string key, float defaultValue)
	{
		return PlayerPrefs.GetFloat(key, defaultValue);
	}
	
	public int Get(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}
	
	public string Get(string key, string defaultValue)
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}
	
	/// <summary>
	/// Always returns defaultSize entries: the saved ones first, then defaultValue for the rest.
	/// Saved entries beyond defaultSize are left out.
	/// </summary>
	public int[] Get(string key, int defaultValue, int defaultSize)
	{
		int[] result = new int[defaultSize];
		int saved = SavedLength(key, defaultSize);
		
		for(int i = 0; i < defaultSize; i++)
			result[i] = i < saved ? Get(EntryKey(key, i), defaultValue) : defaultValue;
		
		return result;
	}
	
	public string[] Get(string key, string defaultValue, int defaultSize)
	{
		string[] result = new string[defaultSize];
		int saved = SavedLength(key, defaultSize);
		
		for(int i = 0; i < defaultSize; i++)
			result[i] = i < saved ? Get(EntryKey(key, i), defaultValue) : defaultValue;
		
		return result;
	}
	
	public bool[] Get(string key, bool defaultValue, int defaultSize)
	{
		bool[] result = new bool[defaultSize];
		int saved = SavedLength(key, defaultSize);
		
		for(int i = 0; i < defaultSize; i++)
			result[i] = i < saved ? Get(EntryKey(key, i), defaultValue) : defaultValue;
		
		return result;
	}
	
	// SETTINGS
	public void SaveSettings(kSettings setting, int value)
	{
		PlayerPrefs.SetInt(SettingKey(setting), value);
	}
	
	public void SaveSettings(kSettings setting, float value)
	{
		PlayerPrefs.SetFloat(SettingKey(setting), value);
	}
	
	public void SaveSettings(kSettings setting, string value)
	{
		PlayerPrefs.SetString(SettingKey(setting), value);
	}
	
	public void GetSetting(kSettings setting, out int value, int defaultValue)
	{
		value = PlayerPrefs.GetInt(SettingKey(setting), defaultValue);
	}
	
	public void GetSetting(kSettings setting, out float value, float defaultValue)
	{
		value = PlayerPrefs.GetFloat(SettingKey(setting), defaultValue);
	}
	
	public void GetSetting(kSettings setting, out string value, string defaultValue)
	{
		value = PlayerPrefs.GetString(SettingKey(setting), defaultValue);
	}
	
	// STATISTICS
	public void SaveStatistics(kStatistics statistic, int value)
	{
		PlayerPrefs.SetInt(StatisticKey(statistic), value);
	}
	
	public void SaveStatistics(kStatistics statistic, float value)
	{
		PlayerPrefs.SetFloat(StatisticKey(statistic), value);
	}
	
	public void SaveStatistics(kStatistics statistic, string value)
	{
		PlayerPrefs.SetString(StatisticKey(statistic), value);
	}
	
	public void GetStatistics(kStatistics statistic, out int value, int defaultValue)
	{
		value = PlayerPrefs.GetInt(StatisticKey(statistic), defaultValue);
	}
	
	public void GetStatistics(kStatistics statistic, out float value, float defaultValue)
	{
		value = PlayerPrefs.GetFloat(StatisticKey(statistic), defaultValue);
	}
	
	public void GetStatistics(kStatistics statistic, out string value, string defaultValue)
	{
		value = PlayerPrefs.GetString(StatisticKey(statistic), defaultValue);
	}
	
	// KEYS
	/// <summary>
	/// Settings and statistics keys start with their enum's type name, for example
	/// "kSettings.SettingsVolume", so they stay apart from the free-form keys.
	/// </summary>
	private static string SettingKey(kSettings setting)
	{
		return typeof(kSettings).Name + "." + setting.ToString();
	}
	
	private static string StatisticKey(kStatistics statistic)
	{
		return typeof(kStatistics).Name + "." + statistic.ToString();
	}
	
	private static string LengthKey(string key)
	{
		return key + ".Length";
	}
	
	private static string EntryKey(string key, int index)
	{
		return key + "[" + index + "]";
	}
	
	/// <summary>
	/// How many saved entries can be read, at most defaultSize; 0 when the array was never saved.
	/// </summary>
	private static int SavedLength(string key, int defaultSize)
	{
		return Mathf.Clamp(PlayerPrefs.GetInt(LengthKey(key), 0), 0, defaultSize);
	}
}
