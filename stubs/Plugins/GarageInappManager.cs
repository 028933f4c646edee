// Stand-in for the in-app purchase bridge to the store plug-in (no store here): every purchase is
// answered unpaid, so nothing is granted; requests are recorded in Requests and logged.
using System.Collections.Generic;
using UnityEngine;

public static class GarageInappManager
{
	/// <summary>The product ids asked for, in order.</summary>
	public static readonly List<string> Requests = new List<string>();

	static GarageInappManager()
	{
		Engine.Resetting += Requests.Clear;
	}

	public static void init()
	{
	}

	public static void purchase(string productId)
	{
		Requests.Add(productId);
		Debug.Log("Store: " + productId + " not paid (no store here)");
	}
}
