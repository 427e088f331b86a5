/*
 * Keeps a list of purchases in PlayerPrefs as one JSON string under a single key, shaped as
 * {"purchases":[{"sku":…,"receipt":…}]}. Every change reads the whole list, edits it in memory and
 * writes all of it back. An empty list removes the key.
 */
using UnityEngine;
using System.Collections.Generic;

public class OldPurchases 
{
	static string PURCHASE_KEY = "OldPurchases";
	
	
	public static List<OnePF.Purchase> GetPurchses()
	{
		return Parse();
	}
	
	static List<OnePF.Purchase> Parse()
	{
		List<OnePF.Purchase> result = new List<OnePF.Purchase>();
		
		if(PlayerPrefs.HasKey(PURCHASE_KEY))
		{
			string iap = PlayerPrefs.GetString(PURCHASE_KEY);
			
			JSON list = new JSON(iap);
			JSON[] purchases = list.ToArray<JSON>("purchases");
			for(int i = 0; i < purchases.Length; i++)
			{
				string product = purchases[i].ToString("sku");
				string signature = purchases[i].ToString("receipt");
				
				// Each stored entry is rebuilt with CreateForIOS, and its receipt is passed in as
				// the signature.
				OnePF.Purchase inappPurchase = OnePF.Purchase.CreateForIOS(product, signature);
				result.Add(inappPurchase);
			}
		}
		
		return result;
	}
	
	public static void AddPurchase(OnePF.Purchase purchase)
	{
		List<OnePF.Purchase> list = Parse();
		// No duplicate check is made, so adding the same purchase twice stores it twice.
		list.Add(purchase);
		Save(list);
	}
	
	
	public static void DeletePurchase(OnePF.Purchase purchase)
	{
		List<OnePF.Purchase> list = Parse();
		
		int removedItemCount = list.RemoveAll(p=>p.Sku == purchase.Sku && p.Signature == purchase.Signature);
		if(removedItemCount == 0)
		{
			// When no entry matches both SKU and signature, every entry with the same SKU is
			// removed.
			list.RemoveAll(p=>p.Sku == purchase.Sku);
		}
		
		Save(list);
	}
	
	
	static void Save(List<OnePF.Purchase> list)
	{
		if(list.Count == 0)
		{
			if(PlayerPrefs.HasKey(PURCHASE_KEY))
			{
				PlayerPrefs.DeleteKey(PURCHASE_KEY);
			}
		}
		else
		{
			JSON json = new JSON();
			List<JSON> jList = new List<JSON>();
			
			foreach(OnePF.Purchase it in list)
			{
				JSON obj = new JSON();
				obj.fields.Add("sku", it.Sku);
				obj.fields.Add("receipt", it.Signature);
				
				jList.Add(obj);
			}
			
			json.fields.Add("purchases", jList.ToArray());
			
			PlayerPrefs.SetString(PURCHASE_KEY, json.serialized);
		}
		
		PlayerPrefs.Save();
	}
}
