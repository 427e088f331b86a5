/*
 * Loads the shop packs from the server into one list and serves them by currency type to the buy
 * dialogs. Later replies update packs with a matching packet name in place and append new ones.
 * The first successful load also starts billing through OpenIABManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class PriceManager :  MonoBehaviour
{
	public static PriceManager current;
	
	private bool inited;
	
	private bool refreshMode;
	
	List<Price> priceList = new List<Price>();
	
	
	
	void Awake()
	{
		current = this;
	}
	
	public static void Init()
	{
		// Creating the object with the component runs Awake, which sets current before GetPrices
		// is called on it.
		GameObject temp = new GameObject("PriceManager", typeof(PriceManager));		
		DontDestroyOnLoad(temp);

		current.GetPrices();
	}
	
	public void GetPrices()
	{
		GameServer.current.Request("payments/list", "POST", OnGetPrices);
	}
	
	void OnGetPrices(RequestData req)
	{
		// Decided before the success check, from whether any pack was ever loaded.
		refreshMode = (priceList.Count > 0);
		
		if(!req.isSuccess)
		{
			return;
		}
		
		JSON result = req.Result;
		
		if(result.fields.ContainsKey("coins_shop"))
		{
			JSON[] list = result.ToArray<JSON>("coins_shop");
			AddPriceList(ECurrencyType.coin, list);
		}
		
		if(result.fields.ContainsKey("gems_shop"))
		{
			JSON[] list = result.ToArray<JSON>("gems_shop");
			AddPriceList(ECurrencyType.gem, list);
		}
		
		if(result.fields.ContainsKey("symbols_shop"))
		{
			JSON[] list = result.ToArray<JSON>("symbols_shop");
			
			foreach(JSON it in list)
			{
				string kind = it.ToString("kind");
				// Symbol packs carry a kind, and kinds other than scatter, wild and bonus are
				// skipped.
				switch(kind)
				{
					case "scatter":						
						AddPriceSingle(ECurrencyType.scatter, it);
						break;
						
					case "wild":						
						AddPriceSingle(ECurrencyType.wild, it);
						break;
						
					case "bonus":						
						AddPriceSingle(ECurrencyType.bonus, it);
						break;
				}
			}
		}
		

		
		// A failed reply returns earlier without setting inited, so billing starts on the first
		// reply that succeeds.
		if(!inited)
		{
			OpenIABManager.Init();
		}
		
		inited = true;
	}
	
	void AddPriceList(ECurrencyType c_type, JSON[] j_list)
	{
		foreach(JSON json in j_list)
		{
			if(refreshMode)
			{
				// Packs are matched by packet name only. Packs missing from a new reply stay in
				// the list unchanged.
				Price info = priceList.Find(p=>p.packetName == json.ToString("packet"));
				if(info != null)
					info.Refresh(c_type, json);
				else
					priceList.Add(new Price(c_type, json));
			}
			else
			{			
				priceList.Add(new Price(c_type, json));
			}
		}
	}
	
	void AddPriceSingle(ECurrencyType c_type, JSON json)
	{
		if(refreshMode)
		{
			Price info = priceList.Find(p=>p.packetName == json.ToString("packet"));
			if(info != null)
				info.Refresh(c_type, json);
			else
				priceList.Add(new Price(c_type, json));
		}
		else
		{			
			priceList.Add(new Price(c_type, json));
		}
	}
	
	public List<Price> GetPriceFullList()
	{
		return priceList;
	}
	
	public List<Price> GetPriceListByType(ECurrencyType currencyType)
	{
		// Returns a new list, so callers that change it do not alter priceList.
		return priceList.FindAll(p=>p.currencyType == currencyType);
	}	
	
	
	public static void Buy(string packetName)
	{
		// The packet name is used directly as the store SKU. OpenIABManager.current must already
		// exist.
		OpenIABManager.current.BuyProduct(packetName);
	}
	
	public static void OpenShopDialog(EBuyDialogType shopType)
	{
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("dialogType", shopType);
		
		// Only coins and gems open a dialog; any other shop type does nothing.
		switch(shopType)
		{
		case EBuyDialogType.coins:
			param.Add("list", PriceManager.current.GetPriceListByType(ECurrencyType.coin));
			DialogManager.ShowDialog(EDialogType.BuyDialog, param);
			break;
		case EBuyDialogType.gems:
			param.Add("list", PriceManager.current.GetPriceListByType(ECurrencyType.gem));
			DialogManager.ShowDialog(EDialogType.BuyDialog, param);
			break;
		}
	}
}
