/*
 * Forwards save and load requests for typed values, settings and statistics to
 * DataCenter.instance, so callers reach persistence through one scene singleton. Every method is a
 * one-line pass-through with no checks or conversion of its own. Behaviour on missing keys, nulls
 * or type mismatches is therefore whatever DataCenter does. The instance field is assigned in
 * Awake, so calls made before this component has awoken find it null.
 */
using UnityEngine;

public class InformationManager : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake; if several of these components exist, the last one to awake is the one used.
	/// </summary>
	public static InformationManager instance;
	
	void Awake() 
	{
		instance = this;
	}
	
	public void SaveData(string key, bool value)
	{
		DataCenter.instance.Save(key, value);
	}
	
	public void SaveData(string key, float value)
	{
		DataCenter.instance.Save(key, value);
	}
	
	public void SaveData(string key, int value)
	{
		DataCenter.instance.Save(key, value);
	}
	
	public void SaveData(string key, string value)
	{
		DataCenter.instance.Save(key, value);
	}
	
	public void SaveData(string key, int[] value)
	{
		DataCenter.instance.Save(key, value);
	}
	
	public void SaveData(string key, string[] value)
	{
		DataCenter.instance.Save(key, value);
	}
	
	public void SaveData(string key, bool[] value)
	{
		DataCenter.instance.Save(key, value);
	}
	
	/// <summary>
	/// Load overloads return the result through an out parameter, and the default passed in is
	/// handed to DataCenter.instance.Get unchanged.
	/// </summary>
	public void LoadData(string key, out bool value, bool defaultValue)
	{
		value = DataCenter.instance.Get(key, defaultValue);
	}
	
	public void LoadData(string key, out float value, float defaultValue)
	{
		value = DataCenter.instance.Get(key, defaultValue);
	}
	
	public void LoadData(string key, out int value, int defaultValue)
	{
		value = DataCenter.instance.Get(key, defaultValue);
	}
	
	public void LoadData(string key, out string value, string defaultValue)
	{
		value = DataCenter.instance.Get(key, defaultValue);
	}
	
	/// <summary>
	/// Array overloads forward both a per-element default and a size alongside the key, unlike the
	/// scalar loads, which forward a single default value.
	/// </summary>
	public void LoadData(string key, out int[] value, int defaultValue, int defaultSize)
	{
		value = DataCenter.instance.Get(key, defaultValue, defaultSize);
	}
	
	public void LoadData(string key, out string[] value, string defaultValue, int defaultSize)
	{
		value = DataCenter.instance.Get(key, defaultValue, defaultSize);
	}
	
	public void LoadData(string key, out bool[] value, bool defaultValue, int defaultSize)
	{
		value = DataCenter.instance.Get(key, defaultValue, defaultSize);
	}
	
	/// <summary>
	/// Settings and statistics are addressed by kSettings and kStatistics enum values instead of
	/// string keys, and only int, float and string overloads exist for them.
	/// </summary>
	public void UpdateSettings(kSettings setting, int value)
	{
		DataCenter.instance.SaveSettings(setting, value);
	}
	
	public void UpdateSettings(kSettings setting, float value)
	{
		DataCenter.instance.SaveSettings(setting, value);
	}
	
	public void UpdateSettings(kSettings setting, string value)
	{
		DataCenter.instance.SaveSettings(setting, value);
	}
	
	/// <summary>
	/// The out parameter is passed straight through, so its value is whatever
	/// DataCenter.instance.GetStatistics assigns.
	/// </summary>
	public void GetStatistics(kStatistics statistic, out int value, int defaultValue)
	{
		DataCenter.instance.GetStatistics(statistic, out value, defaultValue);
	}
	
	public void GetStatistics(kStatistics statistic, out float value, float defaultValue)
	{
		DataCenter.instance.GetStatistics(statistic, out value, defaultValue);
	}
	
	public void GetStatistics(kStatistics statistic, out string value, string defaultValue)
	{
		DataCenter.instance.GetStatistics(statistic, out value, defaultValue);
	}
	
	public void GetSetting(kSettings settings, out int value, int defaultValue)
	{
		DataCenter.instance.GetSetting(settings, out value, defaultValue);
	}
	
	public void GetSetting(kSettings settings, out float value, float defaultValue)
	{
		DataCenter.instance.GetSetting(settings, out value, defaultValue);
	}
	
	public void GetSetting(kSettings settings, out string value, string defaultValue)
	{
		DataCenter.instance.GetSetting(settings, out value, defaultValue);
	}
	
	public void UpdateStatistics(kStatistics statistic, int value)
	{
		DataCenter.instance.SaveStatistics(statistic, value);
	}
	
	public void UpdateStatistics(kStatistics statistic, float value)
	{
		DataCenter.instance.SaveStatistics(statistic, value);
	}
	
	public void UpdateStatistics(kStatistics statistic, string value)
	{
		DataCenter.instance.SaveStatistics(statistic, value);
	}
}
