// Stands in for the share and billing service (outside code): prints the request, grants nothing.
using UnityEngine;

/// <summary>
/// Share and purchase calls. There is no store here, so every purchase answers unpaid.
/// </summary>
public static class EasySDK {
	public static void CallShare (string message)
	{
		System.Console.Out.WriteLine ("share: " + message);
	}

	public static void CallPurchases (string code)
	{
		System.Console.Out.WriteLine ("purchase: " + code + ": unpaid");
	}
}
