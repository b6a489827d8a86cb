/*
 * Converts integer lists and string-to-int or int-to-bool dictionaries to and from comma-separated
 * text, each element followed by a comma, so a non-empty value ends in one. The readers split on
 * commas and rely on the empty token after that final comma either stopping the loop or being
 * ignored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Serializers {
	
	public static string SerializeIntList(List<int> list) {
		string ret = string.Empty;
		foreach(int i in list) {
			ret += i.ToString () + "," ;
		}
		return ret;
	}
	
	/// <summary>
	/// Stops at the first token that isn't an integer, so the trailing empty token ends the loop
	/// and anything after a bad token is dropped: "4,7," gives [4, 7], "1,x,3," gives [1] and ""
	/// gives an empty list.
	/// </summary>
	public static List<int> DeserializeIntList(string serializedString) {
		string[] split = serializedString.Split(',');
		List<int> list = new List<int>();
		
		foreach(string s in split) {
			try {
				int p = int.Parse (s);
				list.Add (p);
			}
			catch {
				break;
			}
		}
		return list;
	}
	
	public static string SerializeStringIntDictionary(Dictionary<string, int> dict) {
		string ret = string.Empty;
		Debug.Log ("Serializing string int");
		foreach(KeyValuePair<string,int> i in dict) {
			ret += i.Key.ToString () + "," + i.Value.ToString () + ",";
		}
		return ret;
	}
	
	public static string SerializeIntBoolDictionary(Dictionary<int, bool> dict) {
		string ret = string.Empty;
		
		foreach(KeyValuePair<int,bool> i in dict) {
			ret += i.Key.ToString () + "," + i.Value.ToString () + ",";
		}
		return ret;
	}
	
	/// <summary>
	/// Tokens alternate key then value; a key that fails to parse, including the trailing empty
	/// one, ends the loop. A repeated key makes Dictionary.Add throw.
	/// </summary>
	public static Dictionary<int, bool> DeserializeIntBoolDictionary(string serializedString) {
		Dictionary<int,bool> dict = new Dictionary<int, bool>();
		
		int currentKey = 0;
		
		bool key = true;

		string[] split = serializedString.Split(',');
		foreach(string s in split) {
			
			if (key) {
				try {
					currentKey = int.Parse (s);
				}
				catch {
					break;
				}
				key = false;
			}
			else {
				if (s.CompareTo ("true") == 1) {
					dict.Add (currentKey, true);
				}
				else {
					dict.Add (currentKey, false);
				}
				key = true;
			}
		}
		return dict;
	}
	
	/// <summary>
	/// Values go through int.Parse, which throws on non-numeric text; "a,1,b,2," yields a→1 and
	/// b→2, the trailing empty token being read as a key that never gets a value. Duplicate keys
	/// make Add throw.
	/// </summary>
	public static Dictionary<string, int> DeserializeStringIntDictionary(string serializedString) {
		Dictionary<string, int> dict = new Dictionary<string, int>();
		
		string currentKey = string.Empty;
		
		bool key = true;

		string[] split = serializedString.Split(',');
		foreach(string s in split) {
			
			if (key) {
				try {
					currentKey = s;
				}
				catch {
					break;
				}
				key = false;
			}
			else {
				dict.Add (currentKey, int.Parse (s));
				key = true;
			}
		}
		return dict;
	}
}
