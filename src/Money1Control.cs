/*
 * Shows the money1 balance. On each change, the label counts from the old value to the new one
 * over 1 s while the icon animation plays. The add button opens the coins shop, and every unlock
 * event plays the button animation.
 */
using UnityEngine;

public class Money1Control : GameBaseControl
{
    public SpriteAnimation iconAnimation;
    public SpriteAnimation buttonAnimation;
    public UILabel moneyText;
    private float targetValue;

    public override void RegisterListeners()
    {
        Player.OnPlayerMoney1Changed += StartTween;
    }

    public override void UnregisterListeners()
    {
        Player.OnPlayerMoney1Changed -= StartTween;
    }

    // Use this for initialization
    private void Start()
    {
        SetText(Player.current.money1);
    }

    private void StartTween(float oldValue, float newValue)
    {
        iconAnimation.Play();
        // Kept for OnFinish, which writes the exact final amount.
        targetValue = newValue;
        TweenValue tw = TweenValue.Begin(gameObject, 1f, oldValue, newValue);
        tw.OnValueChange = SetText;
        tw.onFinishAction = OnFinish;
    }

    private void SetText(float value)
    {
        // Tween steps show whole numbers only; OnFinish then shows up to two decimals, such as
        // "1234.56".
        moneyText.text = string.Format("{0:0}", value);
    }

    private void OnFinish()
    {
        moneyText.text = string.Format("{0:0.##}", targetValue);
    }

    public void OnAddCoinsClick()
    {
        PriceManager.OpenShopDialog(EBuyDialogType.coins);
    }

    public override void OnUnlockButtons(EventMessage mes)
    {
        base.OnUnlockButtons(mes);
        // Plays on every unlock event, even when the base refused to enable the buttons.
        buttonAnimation.Play();
    }
}
