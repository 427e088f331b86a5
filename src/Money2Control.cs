/*
 * Shows the player's second currency, starting from its current value. On each change it plays an
 * animation and tweens the label from the old to the new value over one second, rounded to whole
 * numbers. Its button opens the gems shop.
 */
using UnityEngine;

public class Money2Control : GameBaseControl
{
	public SpriteAnimation animation;
	public UILabel moneyText;
	
	public override void RegisterListeners()
	{
		Player.OnPlayerMoney2Changed += StartTween;
	}

	public override void UnregisterListeners()
	{
		Player.OnPlayerMoney2Changed -= StartTween;
	}

	private void Start()
	{
        SetText(Player.current.money2);
    }
	
	private void StartTween(float oldValue, float newValue)
	{
		animation.Play();

		TweenValue tween = TweenValue.Begin(gameObject, 1f, oldValue, newValue);
		tween.OnValueChange = SetText;
	}

	private void SetText(float value)
	{
		moneyText.text = value.ToString ("0");
	}

    public void OnAddGemsClick()
    {
        PriceManager.OpenShopDialog(EBuyDialogType.gems);
    }
}
