/*
 * Shows the player's extra wild, bonus and scatter counts in three containers. Each counter is
 * filled at Start and refreshed from Player.current whenever the matching Player change event
 * fires. Once a slot loads, any container whose extra the slot does not support is hidden.
 */
using UnityEngine;

public class ExtraPanelController : MonoBehaviour {

	public ExtraContainer wildContainer;
	public ExtraContainer bonusContainer;
	public ExtraContainer scatterContainer;


	private bool extra_wild_support;
	private bool extra_bonus_support;
	private bool extra_scatter_support;

	
	void Awake()
	{
		// These static events are subscribed in Awake and removed in OnDestroy, so a destroyed
		// panel is not called.
		Player.OnExtraScatterChange += OnScatterChange;
		Player.OnExtraWildChange += OnWildChange;
		Player.OnExtraBonusChange += OnBonusChange;

		EventAggregator.AddListener (ESlotEvent.SlotEventOnSlotLoaded, OnSlotLoaded);
	}

	void OnDestroy()
	{
		Player.OnExtraScatterChange -= OnScatterChange ;
		Player.OnExtraWildChange -= OnWildChange;
		Player.OnExtraBonusChange -= OnBonusChange;

		EventAggregator.RemoveListener(ESlotEvent.SlotEventOnSlotLoaded, OnSlotLoaded);
	}

	private void OnSlotLoaded(EventMessage mes)
	{
		// Containers are only hidden here and never shown again.
		if (!SlotGame.current.extra_wild_support)
			wildContainer.gameObject.SetActive(false);
		if (!SlotGame.current.extra_scatter_support)
			scatterContainer.gameObject.SetActive(false);
		if (!SlotGame.current.extra_bonus_support)
			bonusContainer.gameObject.SetActive(false);
	}

	// Use this for initialization
	void Start () {
		InitValues();
	}

	private void InitValues()
	{
		scatterContainer.UpdateCounter(Player.current.extraScatter);
		wildContainer.UpdateCounter(Player.current.extraWild);
		bonusContainer.UpdateCounter(Player.current.extraBonus);
	}

	private void OnScatterChange(int value)
	{
		// The event value is ignored, and the count is read back from Player.current.
		scatterContainer.UpdateCounter(Player.current.extraScatter);
	}

	private void OnWildChange(int value)
	{
		wildContainer.UpdateCounter(Player.current.extraWild);
	}

	private void OnBonusChange(int value)
	{
		bonusContainer.UpdateCounter(Player.current.extraBonus);
	}
}
