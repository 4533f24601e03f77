/*
 * Turns a JSON node into a list of its elements by index, returning null when the node itself is
 * null.
 */
using DRAVIVIA;
using SimpleJSON;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

internal static class Extension
{
	public static List<JSONNode> ToList(this JSONNode jsonList)
	{
		if (jsonList != null)
		{
			List<JSONNode> output = new List<JSONNode>(jsonList.Count);
			for (int i = 0; i < jsonList.Count; i++) { output.Add(jsonList[i]); }
			return output;
		}
		else
			return null;
	}
}
