// Stand-in for the StoreKit plug-in, a billing service that is not rebuilt: no payment is ever
// taken, so every purchase is answered unpaid, a second of real time later (as over a network),
// through StoreKitManager.
using System;
using System.Collections.Generic;
using UnityEngine;

public class StoreKitTransaction
{
	public string productIdentifier;
}

public static class StoreKitBinding
{
	public static bool canMakePayments()
	{
		return true;
	}

	public static void requestProductData(string[] productIdentifiers)
	{
	}

	public static void purchaseProduct(string productIdentifier, int quantity)
	{
		StoreKitManager.Answer(() => StoreKitManager.Failed("Purchase failed: not paid"));
	}
}

public class StoreKitManager : MonoBehaviour
{
#pragma warning disable 67
	public static event Action<StoreKitTransaction> purchaseSuccessful;
	public static event Action<string> purchaseCancelled;
#pragma warning restore 67
	public static event Action<string> purchaseFailed;
	static readonly Queue<KeyValuePair<float, Action>> answers = new Queue<KeyValuePair<float, Action>>();

	internal static void Answer(Action answer)
	{
		answers.Enqueue(new KeyValuePair<float, Action>(Time.realtimeSinceStartup + 1, answer));
	}

	internal static void Failed(string error)
	{
		purchaseFailed?.Invoke(error);
	}

	void Update()
	{
		while (answers.Count > 0 && answers.Peek().Key <= Time.realtimeSinceStartup)
		{
			answers.Dequeue().Value();
		}
	}
}
