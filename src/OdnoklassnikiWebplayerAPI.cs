/*
 * Builds a flat JSON object string from a string dictionary, putting each key and value between
 * quotes as given.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;

public class OdnoklassnikiWebplayerAPI : MonoBehaviour {	

	

	private string StringDictionaryToJSON(Dictionary<string,string> parameters)
	{
		StringBuilder json = new StringBuilder();
		json.Append("{");
		foreach (KeyValuePair<string,string> kv in parameters) 
		{
			json.Append("\"").Append(kv.Key).Append("\":\"").Append(kv.Value).Append("\",");
		}
		// A trailing comma becomes the closing brace, and an empty dictionary gives "{}".
		if (json[json.Length - 1] == ',')
			json.Replace(",", "}", json.Length - 1, 1);
		else
			json.Append("}");
		return json.ToString();
	}
	
}
