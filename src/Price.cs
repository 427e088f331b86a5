/*
 * Describes one shop pack read from server JSON: its name, cost, base and total amount, bonus
 * percent and display flags. Refresh reparses it in place and notifies OnRefresh listeners.
 */
using System;
using UnityEngine;

public class Price{
	
	public ECurrencyType currencyType;
	public String packetName = String.Empty;
	
	
	public int currencyCount;
	
	public int bonusPercent;

	public int currencyTotal;
 
	public float currencyCost;
	
	public bool isMostPopular;
	public bool isBestValue;
	
	public Action OnRefresh;
	   
	public Price(ECurrencyType currencyType, JSON json)
	{
		this.currencyType = currencyType;
		
		Parse(currencyType, json);
	}
	
	public void Refresh(ECurrencyType currencyType, JSON json)
	{
		Parse(currencyType, json);
		
		if(OnRefresh != null) OnRefresh.Invoke();
	}
	
	void Parse(ECurrencyType currencyType, JSON json)
	{
		packetName = json.ToString("packet");
		currencyCost = json.ToFloat("price");

		bonusPercent = json.ToInt("extra_percents");
		currencyCount = json.ToInt("count");
		currencyTotal = json.ToInt("count_total");
		
		string flag = json.ToString("flag");
		// Flags are only ever set to true. Any other flag value leaves both as they were, so a
		// refreshed pack keeps a flag it had before.
		switch(flag)
		{
			case "most_popular":
				isMostPopular = true;		
				break;
			case "best_value":
				isBestValue = true;
				break;
		}
		
	}




}
