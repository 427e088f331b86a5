/*
 * Shows the last spin's total win on a label. Each win event tweens the text over one second from
 * the previous win, or from 0 when the new win is 0. When the tween ends, the label shows the
 * value with up to two decimals.
 */
using UnityEngine;

public class WinControl : GameBaseControl 
{
	public UILabel winText;
	public float lastWin;

	// Use this for initialization
	void Start () 
	{
	}

    // Update is called once per frame
    void Update () {}

	public override void RegisterListeners()
	{
		EventAggregator.AddListener(ESlotEvent.SlotEventWin,OnWin);
	}
	
	
	public override void UnregisterListeners()
	{
		EventAggregator.RemoveListener(ESlotEvent.SlotEventWin,OnWin);
	}
	
	private void OnWin(EventMessage mes)
	{
		MessageSpinResult spinResult = (MessageSpinResult)mes;
		OnWinEvent(spinResult.total_win);
	}
	
	public void OnWinEvent(float winCount)
	{
        TweenValue tween = TweenValue.BeginLabel(winText, 1f, winCount == 0 ? 0 : lastWin, winCount, "{0:0}");
		// lastWin is updated before the tween ends, so OnFinishAnimateWin writes the new win.
		lastWin = winCount;
        tween.onFinishAction = OnFinishAnimateWin;
	}

	private void OnFinishAnimateWin ()
	{
		winText.text = lastWin.ToString ("0.##");
	}
}
