/*
 * Builds a store dialog that lists coin or gem packs. Init reads the dialog type and the price
 * list. BuildDialog clones one row per price into the grid and sizes the background to fit. A
 * purchase event, the close button or back press hides the dialog. The purchase listener is added
 * in Start and removed in HideDialog.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuyDialog : DialogBase
{
	EBuyDialogType dialogType;

	public UILocalize headerText;
	public Sprite normalLine;
	public Sprite bestValueLine;
	public Sprite mostPopularLine;
	
	public Sprite bestValueStar;
	public Sprite mostPopularStar;
	
	public RectTransform grid;
	public Transform blankItem;
	public Sprite coins;
	public Sprite gems;

	public UI2DSprite dialogBG;

	private void Start()
	{
		// Any purchase event closes the dialog, whichever row was bought.
		EventAggregator.AddListener(ESlotEvent.SlotEventOnPurchaseEvent, OnPurchaseEvent);
	}

	public override EDialogType GetDialogType()
	{
		return EDialogType.BuyDialog;
	}

	private void OnPurchaseEvent(EventMessage mes)
	{
		HideDialog();
	}

	public override void Init (Dictionary<string, object> parameters)
	{
		// parameters must hold "dialogType" as a boxed int and "list" as a List<Price>; a missing
		// key or another type throws.
		dialogType = (EBuyDialogType)((int)parameters["dialogType"]);
		List<Price> list = (List<Price>)parameters["list"];
		BuildDialog(list);

		// Prices are requested only after the rows are built, so each Price already carries its
		// row's OnRefresh callback.
		PriceManager.current.GetPrices();
	}

	private void BuildDialog(List<Price> priceList)
	{
		//заголовки

		SetHeaderText();
		
		//строки
		Sprite iconSprite = dialogType == EBuyDialogType.coins ? coins : gems;
		
		// blankItem is the template: each price gets a clone under grid, and an empty list yields
		// no rows.
		foreach (Price price in priceList)
		{
			GameObject cloned = GameObject.Instantiate(blankItem.gameObject);
			cloned.transform.SetParent(grid);
			cloned.transform.localScale = Vector3.one;
			BuyLineDialog buyLine = cloned.GetComponent<BuyLineDialog>();
			
			// Most popular wins over best value when a price has both flags; plain rows get no
			// star sprite.
			Sprite lineSprite = price.isMostPopular ? mostPopularLine : (price.isBestValue ? bestValueLine : this.normalLine);
			Sprite starSprite = price.isMostPopular ? mostPopularStar : (price.isBestValue ? bestValueStar : null);
			
			//строки IAP предоставляем им цветные спрайтики
			buyLine.Init(price, iconSprite, lineSprite, starSprite);
		}

		// set inactive blank list item
		blankItem.gameObject.SetActive (false);

		// set background 
		dialogBG.height = 150 + (80*priceList.Count);
		// Height grows by 80 per row over a base of 150, so four prices give 470 for both the
		// background and the scale object.
		scaleObject.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 150 + (80*priceList.Count));
	}

	private void SetHeaderText ()
	{
		switch(dialogType)
		{
		case EBuyDialogType.coins:
			headerText.key = "TEXT_HEADER_BUY_COINS";
			break;
		case EBuyDialogType.gems:
			headerText.key = "TEXT_HEADER_BUY_GEMS";
			break;
		case EBuyDialogType.extra:
			headerText.key = "BUY EXTRA";
			break;
		}
		
		headerText.Refresh();
	}

    public void OnCloseClick()
	{
		HideDialog();
	}
	
	public override bool OnBackPress()
	{
		HideDialog();
		// Hides itself and returns false so DialogManager does not hide it a second time.
		return false;
	}

	public override void HideDialog()
	{
		// Removing the listener here keeps a later purchase event from reaching a dialog that is
		// already closing.
		EventAggregator.RemoveListener(ESlotEvent.SlotEventOnPurchaseEvent, OnPurchaseEvent);
		base.HideDialog();
	}
}
