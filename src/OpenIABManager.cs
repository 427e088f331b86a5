/*
 * Runs in-app billing through OpenIAB and reports each owned purchase to the game server before
 * consuming it in the store. Start initializes the library, billingSupportedEvent queries the
 * inventory, and a successful query fills listPurchase and starts ConsumeQueue. The coroutine
 * sends the head purchase to the server. OnReceiveRequest then consumes it, and
 * consumePurchaseSucceededEvent removes it so the loop moves on. A new purchase also enters the
 * queue, through a fresh inventory query.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class OpenIABManager : MonoBehaviour {
	
	
	#region Singleton

	public static OpenIABManager current;

	void Awake() {
		current = this;

		DontDestroyOnLoad(gameObject);
	}
		
	/// <summary>
	/// Creates OpenIABManager if it's missing.
	/// </summary>
	public static void Init() {
				
		// AddComponent runs Awake, which already sets current, so Init only creates the object
		// when none exists.
		if(current != null)
			return;
		
		GameObject go = new GameObject("OpenIABManager");
		current = go.AddComponent<OpenIABManager>();
		DontDestroyOnLoad(go);
	}

	#endregion

	/// <summary>
	/// Set by billingSupportedEvent, and once it is true Start skips initialization.
	/// </summary>
	bool _isInitialized;
	
	
	public void Start()
	{
		if(Application.isEditor)
			return;
		
		if(_isInitialized) return;
		
		string base64EncodedPublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
		
		// All stores you'd like to support
		// List of supported stores -> https://github.com/onepf/OpenIAB/wiki/Billing-stores-in-OpenIAB
		OnePF.Options options = new OnePF.Options();		
		// Only the Google store is offered and preferred, and signature verification is skipped.
		// The inventory is not checked during init; billingSupportedEvent queries it instead. The
		// timeouts are 20 s and 10 s.
		options.checkInventoryTimeoutMs = 20000;
		options.discoveryTimeoutMs = 10000;
		options.checkInventory = false;
		options.verifyMode = OnePF.OptionsVerifyMode.VERIFY_SKIP;
		options.prefferedStoreNames = new []{OnePF.OpenIAB_Android.STORE_GOOGLE};
		options.availableStoreNames = new []{OnePF.OpenIAB_Android.STORE_GOOGLE};
		options.storeKeys = new Dictionary<string, string>{ {OnePF.OpenIAB_Android.STORE_GOOGLE, base64EncodedPublicKey} };
		options.storeSearchStrategy = OnePF.SearchStrategy.INSTALLER_THEN_BEST_FIT;
		
		OnePF.OpenIAB.init(options);
	}
	
	public void BuyProduct(string sku) 
	{
		// Passes an empty developer payload. The purchase success, failure or restore handler
		// releases the collider lock set here.
		OnePF.OpenIAB.purchaseProduct(sku, string.Empty);
		Transition.SetLockCollider(true);
	}
	
	void OnEnable() 
	{
		// OnDisable undoes each subscription made here, so a disabled manager gets no billing
		// callbacks.
		OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
		OpenIABEventManager.transactionRestoredEvent += purchaseRestoreEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
		OpenIABEventManager.LoadUnfulfilledConsumables += LoadUnfulfilledConsumablesSucceededEvent;
		OpenIABEventManager.LoadUnfulfilledConsumablesFiled += LoadUnfulfilledConsumablesFiledEvent;
	}

	void OnDisable() 
	{		
		OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
		OpenIABEventManager.transactionRestoredEvent -= purchaseRestoreEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
		OpenIABEventManager.LoadUnfulfilledConsumables -= LoadUnfulfilledConsumablesSucceededEvent;
		OpenIABEventManager.LoadUnfulfilledConsumablesFiled -= LoadUnfulfilledConsumablesFiledEvent;
	}
	
	void billingSupportedEvent() 
	{
		_isInitialized = true;

		Debug.Log( "billingSupportedEvent");
		OnePF.OpenIAB.queryInventory();
	}
	
	public void CheckOldPurchase()
	{
		// Replaces the queue with the purchases saved by OldPurchases and starts consuming them.
		// An empty list starts nothing.
		listPurchase = OldPurchases.GetPurchses();

		if(listPurchase.Count > 0)
		{
			StartCoroutine(ConsumeQueue());
		}
	}

	void billingNotSupportedEvent(string error) 
	{
		Debug.Log( "billingNotSupportedEvent: " + error);
	}

	void queryInventorySucceededEvent(OnePF.Inventory inventory) 
	{
		if(Game.debug) Debug.Log( "queryInventorySucceededEvent: " + inventory);
		
		listPurchase = inventory.GetAllPurchases();
		
		if(listPurchase.Count > 0)
		{
			StartCoroutine(ConsumeQueue());
		}
	}
	
	void queryInventoryFailedEvent(string error) 
	{
		Debug.Log( "queryInventoryFailedEvent: " + error);
	}
	
	void purchaseSucceededEvent(OnePF.Purchase purchase) 
	{
		Transition.SetLockCollider(false);

		if(Game.debug) Debug.LogWarning("OriginalJson = " + purchase.OriginalJson);
		if(Game.debug) Debug.LogWarning("Sku = " + purchase.Sku);

		// The new inventory query routes the purchase into ConsumeQueue through
		// queryInventorySucceededEvent, instead of it being handled here.
		OnePF.OpenIAB.queryInventory();		
	}	
	
	void purchaseFailedEvent(int errorCode, string errorMessage) 
	{
		Transition.SetLockCollider(false);
		if(Game.debug) Debug.Log( "purchaseFailedEvent: " + errorMessage);
	}

	void purchaseRestoreEvent(string message) 
	{		
		Transition.SetLockCollider(false);

		if(Game.debug) Debug.Log( "#############  purchaseRestoreEvent: " + message);
	}



	void consumePurchaseSucceededEvent(OnePF.Purchase purchase) 
	{
		if(Game.debug) Debug.Log( "consumePurchaseSucceededEvent: " + purchase);

		// Only the purchase the queue is waiting on advances it; other consumed purchases are just
		// logged.
		if(currentPurchase == purchase)
		{
			listPurchase.Remove(currentPurchase);
			
			currentPurchase = null;
		}
	}
	
	void consumePurchaseFailedEvent(string error) 
	{
		// This handler only logs, so after a failed consume currentPurchase stays set and
		// ConsumeQueue keeps polling.
		Debug.Log( "consumePurchaseFailedEvent: " + error);
	}
	
	
	List<OnePF.Purchase> listPurchase = new List<OnePF.Purchase>();

	/// <summary>
	/// Holds the head purchase while it waits for the server reply and the store consume. It is set
	/// to null when that consume succeeds.
	/// </summary>
	OnePF.Purchase currentPurchase;

	IEnumerator ConsumeQueue()
	{
		while(listPurchase.Count > 0)
		{
			// The head is not removed here; it stays in the list until its consume succeeds.
			currentPurchase = listPurchase[0];
			
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters.Add("purchase", currentPurchase.OriginalJson);
			parameters.Add("sig", currentPurchase.Signature);
			GameServer.current.Request("payments/google_process", "POST", parameters, OnReceiveRequest);
			
			// Polls every half second until consumePurchaseSucceededEvent clears currentPurchase.
			while(currentPurchase != null)
			{
				yield return new WaitForSeconds(0.5f);
			}
		}
	}
	
	
	void OnReceiveRequest(RequestData result)
	{
		// The purchase event fires and the consume is requested even when the server reply failed.
		// Only the player update depends on success.
		EventAggregator.CallEvent(ESlotEvent.SlotEventOnPurchaseEvent);
		if(result.isSuccess && result.Result.fields.ContainsKey("player"))
		{
			Player.UpdatePlayer(result.Result.ToJSON("player"));
		}

		if(currentPurchase != null)
		{
			OnePF.OpenIAB.consumeProduct(currentPurchase);
		}
	}
	
	
	
	void LoadUnfulfilledConsumablesSucceededEvent(List<OnePF.Purchase> list)
	{
		// These purchases are consumed at once, without the server call that ConsumeQueue makes.
		foreach(OnePF.Purchase it in list)
		{
			OnePF.OpenIAB.consumeProduct(it);
		}
	}
	
	void LoadUnfulfilledConsumablesFiledEvent(string error)
	{
		if(Game.debug) Debug.Log( "#############  LoadUnfulfilledConsumablesFiledEvent: " + error);
	}
}
