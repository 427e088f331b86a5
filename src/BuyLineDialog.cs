/*
 * Fills one store row from a Price and keeps its bonus, total and cost labels in step through the
 * price's refresh callback. A click sends the row's pack name to PriceManager.
 */
using UnityEngine;

public class BuyLineDialog : MonoBehaviour
{
	public UI2DSprite background;
	public UI2DSprite star;
	public UILabel countText;
	public UILabel bonusPercentText;
	public UILabel totalText;
	public UILabel costText;
	public UI2DSprite icon;
	
	private Price price;

	public void Init(Price price, Sprite iconSprite, Sprite bg, Sprite starSprite)
	{
		// This is an assignment, not an added handler, so the price updates only the latest row
		// built from it.
		price.OnRefresh = OnRefresh;
		this.price = price;

		// set background & star - best value/most popular
		if (price.isBestValue || price.isMostPopular)
		{
			background.width = 1000;
			background.sprite2D = bg;
			star.sprite2D = starSprite;
		} else 
		{
			// Plain rows drop the star object; highlighted rows widen the background to 1000 and
			// take the given sprites.
			Destroy(star.gameObject);
		}
		
		icon.sprite2D = iconSprite;
		
		countText.text = price.currencyCount.ToString();
		bonusPercentText.text = "+" + price.bonusPercent + "% = ";
		totalText.text = price.currencyTotal.ToString();
		// Cost shows up to two decimals with no trailing zeros: 4.99 gives "$4.99" and 5 gives
		// "$5".
		costText.text = string.Format("${0:0.##}", price.currencyCost);

	}
	
	void OnRefresh()
	{
		// The count label is set only in Init; refresh rewrites the other three.
		bonusPercentText.text = "+" + price.bonusPercent + "% = ";
		totalText.text = price.currencyTotal.ToString();
		costText.text = string.Format("${0:0.##}", price.currencyCost);
	}

	public void OnBuyClick()
	{
		PriceManager.Buy(price.packetName);
	}
}
