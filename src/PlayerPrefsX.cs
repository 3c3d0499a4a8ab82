/*
 * Stores bools in PlayerPrefs as the ints 1 and 0; GetBool without a default reads a missing key
 * as 0, so false.
 */
using UnityEngine;

public class PlayerPrefsX  
{
	
	public static bool setInitialState = false;
		
	public static void SetBool(string name, bool booleanValue) 
	{
		PlayerPrefs.SetInt(name, booleanValue ? 1 : 0);
	}
	
	public static bool GetBool(string name) 
	{
		return PlayerPrefs.GetInt(name) == 1 ? true : false;
	}
	
	public static bool GetBool(string name, bool defaultValue) 
	{
		if (PlayerPrefs.HasKey(name)) 
		{
			return GetBool(name);
		}	
		
		return defaultValue;
	}
		
}
