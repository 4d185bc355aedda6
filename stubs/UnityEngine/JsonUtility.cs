/*
 * Stand-in for the Unity engine: JsonUtility, handing on to Newtonsoft.Json. Unreadable JSON
 * throws ArgumentException, as in Unity.
 */
using System;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class JsonUtility
	{
		public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj); }

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			try
			{
				JsonConvert.PopulateObject(json, objectToOverwrite);
			}
			catch (JsonException e)
			{
				throw new ArgumentException("JSON parse error: " + e.Message, e);
			}
		}
	}
}
