// Stand-in for OpenIAB's OpenIABEventManager: the object that receives the store's answers and
// raises them as static events; here it raises the answers the OpenIAB stand-in posted, one frame
// later.
using System;
using System.Collections.Generic;
using UnityEngine;
using OnePF;

public class OpenIABEventManager : MonoBehaviour
{
	/// <summary>
	/// Only billingSupportedEvent, queryInventorySucceededEvent, purchaseFailedEvent and
	/// consumePurchaseSucceededEvent are ever raised by this stub; the other events have no raiser
	/// here, so their handlers never run.
	/// </summary>
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<Inventory> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<Purchase> purchaseSucceededEvent;
	public static event Action<int, string> purchaseFailedEvent;
	public static event Action<string> transactionRestoredEvent;
	public static event Action<Purchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;
	public static event Action<List<Purchase>> LoadUnfulfilledConsumables;
	public static event Action<string> LoadUnfulfilledConsumablesFiled;

	private static OpenIABEventManager instance;
	private readonly List<Action> pending = new List<Action>();

	internal static void Post(Action answer)
	{
		if(instance == null)
		{
			GameObject go = new GameObject("OpenIABEventManager");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<OpenIABEventManager>();
		}
		instance.pending.Add(answer);
	}

	void Update()
	{
		List<Action> answers = new List<Action>(pending);
		pending.Clear();
		foreach(Action answer in answers)
		{
			answer();
		}
	}

	internal static void RaiseBillingSupported()
	{
		if(billingSupportedEvent != null) billingSupportedEvent();
	}

	internal static void RaiseQueryInventorySucceeded(Inventory inventory)
	{
		if(queryInventorySucceededEvent != null) queryInventorySucceededEvent(inventory);
	}

	internal static void RaisePurchaseFailed(int code, string message)
	{
		if(purchaseFailedEvent != null) purchaseFailedEvent(code, message);
	}

	internal static void RaiseConsumePurchaseSucceeded(Purchase purchase)
	{
		if(consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase);
	}
}
