/*
 * Plays the slot game's sound effects and background music in response to events published through
 * EventAggregator. For each sound it uses the loaded theme pack's clip when there is one, and the
 * inspector-assigned default otherwise. Start subscribes every handler and OnDestroy removes the
 * same event-handler pairs. The object survives scene loads, so those subscriptions last until it
 * is destroyed. The theme pack is held from a slot-loaded event until a slot-unloaded event. Two
 * tracks are tracked: one background track, faded out before each replacement, and one
 * reel-spinning track that runs from spin start until all reels stop.
 */
using UnityEngine;

/// <summary>
/// Use in game only!
/// </summary>
public class SoundManager : MonoBehaviour 
{
	/// <summary>
	/// Set by OnSlotLoaded from the message's pack and cleared to null by OnSlotUnloaded; null
	/// means no slot is loaded, and handlers that check it fall back to the default clips below.
	/// </summary>
	private GameResourcesPack themePack = null;

	/// <summary>
	/// Clips used when the theme pack is null or has no clip of its own for the same sound; some
	/// handlers play these fields directly, with no theme lookup.
	/// </summary>
	public AudioClip defaultButtonClick;
	public AudioClip dialogShow;
	public AudioClip dialogHide;

	public AudioClip lobbyBonusCollect;

	public AudioClip collectCoin;

	public AudioClip wheelOfFortune;

	public AudioClip defaultOnSpinClick;
	public AudioClip defaultOnStopClick;
	public AudioClip defaultStartRotation;
	public AudioClip defaultReelsRotation;
	public AudioClip defaultReelsAnticipition;	
	public AudioClip defaultWin;
	public AudioClip defaultBigWin;
	public AudioClip defaultMegaWin;
	public AudioClip defaultButtonLine;
	public AudioClip defaultButtonBet;
	public AudioClip defaultDoubleWin;
	public AudioClip defaultDoubleLoose;
	public AudioClip levelUP;

	/// <summary>
	/// Per-reel stop clips chosen by reel index 0 to 4 in OnReelSingleStop; when assigned, they
	/// take precedence over the theme's single stop clip.
	/// </summary>
	[Header("Reels")]
	[Space(10)]
	public AudioClip defaultReelStop0;
	public AudioClip defaultReelStop1;
	public AudioClip defaultReelStop2;
	public AudioClip defaultReelStop3;
	public AudioClip defaultReelStop4;

	[Space(10)]
	[Header("MiniGames")]
	public AudioClip defaultStartMiniGame;
	public AudioClip defaultBackgroundMinigame;

	// Box Minigame
	public AudioClip boxStartMiniGame;
	public AudioClip boxBackgroundMinigame;

	// Coin Minigame
	public AudioClip coinStartMiniGame;

	/// <summary>
	/// The one background track this class keeps; handlers that switch the background fade this
	/// track out before replacing the reference.
	/// </summary>
	private GameSound currentBackground = null;
	/// <summary>
	/// Started on each spin and faded when all reels stop; OnReelAnticipation may replace it with
	/// the anticipation clip partway through a spin.
	/// </summary>
	private GameSound reelsRotation = null;

	private void Start ()
	{
		// Keeps the manager alive across scene loads, so the subscriptions below persist until the
		// object is destroyed.
		DontDestroyOnLoad (gameObject);

		// Buttons
		EventAggregator.AddListener(ESlotEvent.SlotEventSettingsMusicOn, OnMusicOn);
		EventAggregator.AddListener(ESlotEvent.SlotEventSettingsMusicOff, OnMusicOff);
		EventAggregator.AddListener(ESlotEvent.SlotEventOnSlotLoaded, OnSlotLoaded);
		EventAggregator.AddListener(ESlotEvent.SlotEventOnSlotUnloaded, OnSlotUnloaded);

		EventAggregator.AddListener( ESlotEvent.SlotEventStartFreeSpins, OnStartFreeSpins);
		EventAggregator.AddListener( ESlotEvent.SlotEventFinishFreeSpins, OnFinishFreeSpins); 

		// Bets
		EventAggregator.AddListener(ESlotEvent.SlotEventLinesClick, OnLinesClick);
		EventAggregator.AddListener(ESlotEvent.SlotEventBetClick, OnBetClick);
		EventAggregator.AddListener(ESlotEvent.SlotEventMaxBetClick, OnMaxBetClick);

		// Reels
		EventAggregator.AddListener(ESlotEvent.SlotEventSpinClick, OnSpinClick);
		// SlotEventSpin has two listeners here, OnSpin and OnReelStartRotation, so one spin event
		// both plays the start effect and starts the rotation track.
		EventAggregator.AddListener(ESlotEvent.SlotEventSpin, OnSpin);
		EventAggregator.AddListener(ESlotEvent.SlotEventRealStopClick, OnStopClick);
		EventAggregator.AddListener(ESlotEvent.SlotEventWin, OnWin);
		EventAggregator.AddListener(ESlotEvent.SlotEventBigWin, OnBigWin);		
		EventAggregator.AddListener(ESlotEvent.SlotEventMegaWin, OnMegaWin);

		EventAggregator.AddListener(ESlotEvent.DialogShow, OnDialogShow);
		EventAggregator.AddListener(ESlotEvent.DialogHide, OnDialogHide);		

		EventAggregator.AddListener( ESlotEvent.SlotEventReelStopSingleSound, OnReelSingleStop);
		EventAggregator.AddListener( ESlotEvent.SlotEventAllReelsStop, OnReelStopRotation); 
		EventAggregator.AddListener( ESlotEvent.SlotEventSpin, OnReelStartRotation); 
		EventAggregator.AddListener( ESlotEvent.AnticipationBegin, OnReelAnticipation);

		// flow
		EventAggregator.AddListener( ESlotEvent.SlotEventButtonClick, OnButtonClick);
		EventAggregator.AddListener( ESlotEvent.SlotEventBonusCollect, OnCollectDailyBonus);
		EventAggregator.AddListener( ESlotEvent.SlotEventHighlightCoin, OnCollectCoin);
		EventAggregator.AddListener( ESlotEvent.SlotEventHighlightSymbols, OnHighLightScatters);
		EventAggregator.AddListener( ESlotEvent.SlotEventStartWheelOfFortune, OnStartWheelOfFortune);

		EventAggregator.AddListener( ESlotEvent.SlotEventDoubleWin, OnDoubleWin);
		EventAggregator.AddListener( ESlotEvent.SlotEventDoubleLoose, OnDoubleLoose);
		EventAggregator.AddListener( ESlotEvent.SlotEventLevelUp, OnLevelUp);

		EventAggregator.AddListener( ESlotEvent.SlotEventStartBonusGame, OnStartBonusGame);
		EventAggregator.AddListener( ESlotEvent.SlotEventFinishBonusGame, OnFinishBonusGame); 
	}
	
	private void OnDestroy()
	{
		// Buttons
		EventAggregator.RemoveListener(ESlotEvent.SlotEventSettingsMusicOn, OnMusicOn);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventSettingsMusicOff, OnMusicOff);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventOnSlotLoaded, OnSlotLoaded);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventOnSlotUnloaded, OnSlotUnloaded);
		
		EventAggregator.RemoveListener( ESlotEvent.SlotEventStartFreeSpins, OnStartFreeSpins);
		EventAggregator.RemoveListener( ESlotEvent.SlotEventFinishFreeSpins, OnFinishFreeSpins); 
	
		// Bets
		EventAggregator.RemoveListener(ESlotEvent.SlotEventLinesClick, OnLinesClick);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventBetClick, OnBetClick);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventMaxBetClick, OnMaxBetClick);	
		
		// Reels
		EventAggregator.RemoveListener(ESlotEvent.SlotEventSpinClick, OnSpinClick);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventSpin, OnSpin);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventRealStopClick, OnStopClick);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventWin, OnWin);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventBigWin, OnBigWin);		
		EventAggregator.RemoveListener(ESlotEvent.SlotEventMegaWin, OnMegaWin);
		
		EventAggregator.RemoveListener(ESlotEvent.DialogShow, OnDialogShow);	
		EventAggregator.RemoveListener(ESlotEvent.DialogHide, OnDialogHide);	

		EventAggregator.RemoveListener( ESlotEvent.SlotEventReelStopSingleSound, OnReelSingleStop);
		EventAggregator.RemoveListener( ESlotEvent.SlotEventAllReelsStop, OnReelStopRotation); 
		EventAggregator.RemoveListener( ESlotEvent.SlotEventSpin, OnReelStartRotation); 
		EventAggregator.RemoveListener( ESlotEvent.AnticipationBegin, OnReelAnticipation);

		// flow
		EventAggregator.RemoveListener( ESlotEvent.SlotEventButtonClick, OnButtonClick);
		EventAggregator.RemoveListener( ESlotEvent.SlotEventBonusCollect, OnCollectDailyBonus);
		EventAggregator.RemoveListener( ESlotEvent.SlotEventHighlightCoin, OnCollectCoin);
		EventAggregator.RemoveListener( ESlotEvent.SlotEventHighlightSymbols, OnHighLightScatters);
		EventAggregator.RemoveListener( ESlotEvent.SlotEventStartWheelOfFortune, OnStartWheelOfFortune);
		EventAggregator.RemoveListener( ESlotEvent.SlotEventDoubleWin, OnDoubleWin);
		EventAggregator.RemoveListener( ESlotEvent.SlotEventDoubleLoose, OnDoubleLoose);
		EventAggregator.RemoveListener( ESlotEvent.SlotEventLevelUp, OnLevelUp);
		EventAggregator.RemoveListener( ESlotEvent.SlotEventStartBonusGame, OnStartBonusGame);
		EventAggregator.RemoveListener( ESlotEvent.SlotEventFinishBonusGame, OnFinishBonusGame); 
	}

	private void OnMusicOn(EventMessage mes)
	{
		// With no theme pack there is no track to pick; otherwise the free-spin handler is reused
		// to restart the background that matches the current free-spin count.
		if ( themePack != null )
			OnStartFreeSpins(null);
	}
	
	private void OnMusicOff(EventMessage mes)
	{
		// The reference is kept after the fade, so a later MusicOn fades it again before starting
		// a new track.
		if ( themePack != null && currentBackground != null )
			currentBackground.FadeOut(0.3f);
	}

	private void OnSlotLoaded(EventMessage mes)
	{
		// The cast assumes the message is a MessageOnSlotLoaded; the background then follows the
		// remaining free spins, e.g. free_spins 3 picks backgroundFreeSpins and 0 picks
		// backgroundNormal.
		themePack = (mes as MessageOnSlotLoaded).pack;
		currentBackground = GameSound.PlayMusic( SlotGame.current.free_spins > 0 ? themePack.backgroundFreeSpins : themePack.backgroundNormal);
	}
	
	private void OnSlotUnloaded(EventMessage mes)
	{
		if ( currentBackground != null )
			currentBackground.FadeOut(0.3f);

		// Cleared after the fade so the null-checking handlers revert to default clips until the
		// next slot loads.
		themePack = null;
	}

	// Also brings the music back on MusicOn (mes null): the track of the spins left.
	private void OnStartFreeSpins(EventMessage mes)
	{
		if ( currentBackground != null )
			currentBackground.FadeOut(0.3f);
		currentBackground = GameSound.PlayMusic( SlotGame.current.free_spins > 0 ? themePack.backgroundFreeSpins : themePack.backgroundNormal );
	}

	private void OnFinishFreeSpins(EventMessage mes)
	{
		if ( currentBackground != null )
			currentBackground.FadeOut(0.3f);
		// Always returns to the normal background, whatever free_spins holds.
		currentBackground = GameSound.PlayMusic( themePack.backgroundNormal );
	}

	private void OnReelStartRotation(EventMessage mes)
	{
		// Uses the theme's rotation clip when set, else the default; this and the anticipation
		// track are the only PlayMusic calls here given true as a second argument.
		reelsRotation = GameSound.PlayMusic( themePack.reelRotation == null ? defaultReelsRotation : themePack.reelRotation, true );
	}

	private void OnReelAnticipation(EventMessage mes)
	{
		AudioClip clip = themePack.reelAnticipation == null ? defaultReelsAnticipition : themePack.reelAnticipation;
		
		// Swaps only when a rotation track is playing and its name differs from the anticipation
		// clip, so repeated anticipation events in one spin do not restart it; the old track is
		// faded with zero time.
		if ( themePack != null && clip != null && reelsRotation != null && reelsRotation.name != clip.name )
		{
			reelsRotation.FadeOut(0);
			reelsRotation = GameSound.PlayMusic( clip, true );
		}
	}

	private void OnReelStopRotation(EventMessage mes)
	{
		// The 0.1 s fade ends whichever track is current at that point, rotation or anticipation.
		if ( reelsRotation != null )
			reelsRotation.FadeOut( 0.1f );
	}

	private void OnReelSingleStop(EventMessage mes)
	{		
		MessageReelStop message = mes as MessageReelStop;

		AudioClip clip = themePack.reelSingleStop;
		
		// The reel index overrides the theme clip with a default for reels 0 to 4. The theme's
		// reelSingleStop plays only when that default is unassigned or the index is outside 0 to
		// 4. For example, reelID 2 with defaultReelStop2 set plays the default even if the theme
		// has a clip.
		switch( message.reelID ) 
		{
		case 0:		clip = defaultReelStop0;	break;
		case 1:		clip = defaultReelStop1;	break;
		case 2:		clip = defaultReelStop2;	break;
		case 3:		clip = defaultReelStop3;	break;
		case 4:		clip = defaultReelStop4;	break;
		default:			break;
		}	
		
		if ( clip == null )
			clip = themePack.reelSingleStop;

		GameSound.PlayFX( clip );
	}

	private void OnWin(EventMessage mes)
	{
		// Runs on every spin result but stays silent when total_win is 0; the cast assumes a
		// MessageSpinResult.
		if ((mes as MessageSpinResult).total_win > 0)
			GameSound.PlayFX( themePack.win == null ? defaultWin : themePack.win);
	}

	private void OnButtonClick(EventMessage mes)
	{
		// Falls back to defaultButtonClick when no pack is loaded or the pack has no
		// buttonDefault, so the click sounds whether or not a slot is loaded.
		GameSound.PlayFX( themePack == null || (themePack != null && themePack.buttonDefault == null) ? defaultButtonClick : themePack.buttonDefault );
	}

	private void OnBetClick(EventMessage mes)
	{
		AudioClip clip = (themePack != null && themePack.buttonBet != null) ? themePack.buttonBet : defaultButtonBet;
		GameSound.PlayFX( clip );
	}

	private void OnMaxBetClick(EventMessage mes)
	{
		// Max bet shares the bet button clip and the same fallback.
		AudioClip clip = (themePack != null && themePack.buttonBet != null) ? themePack.buttonBet : defaultButtonBet;
		GameSound.PlayFX( clip );
	}

	private void OnLinesClick(EventMessage mes)
	{
		AudioClip clip = (themePack != null && themePack.buttonLine != null) ? themePack.buttonLine : defaultButtonLine;
		GameSound.PlayFX( clip );
	}	
	
	private void OnSpinClick(EventMessage mes)
	{
		// Reads themePack without a null check, so it expects a loaded slot; the stop click
		// handler below does the same.
		GameSound.PlayFX( themePack.buttonSpin == null ? defaultOnSpinClick : themePack.buttonSpin );
	}

	private void OnSpin(EventMessage mes)
	{
		// No theme override here; the effect is skipped when no default clip is assigned.
		if ( defaultStartRotation != null )
			GameSound.PlayFX( defaultStartRotation );
	}

	private void OnStopClick(EventMessage mes)
	{
		GameSound.PlayFX( themePack.buttonStop == null ? defaultOnStopClick : themePack.buttonStop );
	}

	private void OnDialogShow(EventMessage mes)
	{
		AudioClip clip = (themePack != null && themePack.windowOpen != null) ? themePack.windowOpen : dialogShow;		
		GameSound.PlayFX( clip );		
	}


	private void OnDialogHide(EventMessage mes)
	{
		AudioClip clip = (themePack != null && themePack.windowClose != null) ? themePack.windowClose : dialogHide;		
		GameSound.PlayFX( clip );		
	}
	
	private void OnBigWin(EventMessage mes)
	{
		AudioClip clip = (themePack != null && themePack.bigWin != null) ? themePack.bigWin : defaultBigWin;		
		GameSound.PlayFX( clip );
	}

	private void OnMegaWin(EventMessage mes)
	{
		AudioClip clip = (themePack != null && themePack.megaWin != null) ? themePack.megaWin : defaultMegaWin;		
		GameSound.PlayFX( clip );
	}

	private void OnCollectDailyBonus(EventMessage mes)
	{		
		// Plays the inspector clip only, with no theme lookup, so it does not depend on a slot
		// being loaded.
		GameSound.PlayFX( lobbyBonusCollect );
	}

	private void OnCollectCoin(EventMessage mes)
	{		
		GameSound.PlayFX( collectCoin );
	}


	private void OnHighLightScatters(EventMessage mes)
	{	
		MessageHightLightSymbols message = mes as MessageHightLightSymbols;

		// Only messages with symbol_id 12 play the theme's scatters clip; every other symbol id is
		// silent.
		if ( message.symbol_id == 12 )		
			GameSound.PlayFX( themePack.scatters );
	}

	private void OnStartWheelOfFortune(EventMessage mes)
	{		
		GameSound.PlayFX( wheelOfFortune );
	}

	private void OnDoubleWin(EventMessage mes)
	{
		AudioClip clip = themePack != null && themePack.doubleWin != null ? themePack.doubleWin : defaultDoubleWin;		
		GameSound.PlayFX( clip );
	}

	private void OnDoubleLoose(EventMessage mes)
	{
		AudioClip clip = (themePack != null && themePack.doubleLoose != null) ? themePack.doubleLoose : defaultDoubleLoose;		
		GameSound.PlayFX( clip );
	}

	private void OnLevelUp(EventMessage mes)
	{
		// Skipped when no level-up clip is assigned; there is no theme override.
		if ( levelUP != null )
			GameSound.PlayFX( levelUP ); 
	}

	private void OnStartBonusGame(EventMessage mes)
	{		
		MessageStartBonusGame message = mes as MessageStartBonusGame;	

		AudioClip backGroundClip;

		// The game type picks both a start effect and a background: boxes use their own
		// background, the coin game uses its own start effect with the default background, and
		// other types use both defaults.
		switch( message.gameType ) 
		{		
			case EDialogType.BonusGameBoxes:
				GameSound.PlayFX( boxStartMiniGame );
				backGroundClip = boxBackgroundMinigame;
				break;
			case EDialogType.BonusGameCoin:
				GameSound.PlayFX( coinStartMiniGame );
				backGroundClip = defaultBackgroundMinigame;
				break;
			default:
				GameSound.PlayFX( defaultStartMiniGame );
				backGroundClip = defaultBackgroundMinigame;
				break;
		}

		// The previous background fades out over 0.3 s while the new one is started and faded in
		// over 4 s.
		if ( currentBackground != null )
			currentBackground.FadeOut(0.3f);

		currentBackground = GameSound.PlayMusic( backGroundClip );

		if ( currentBackground != null )
			currentBackground.FadeIn(4.0f);
	}
	
	private void OnFinishBonusGame(EventMessage mes)
	{
		if ( currentBackground != null )
			currentBackground.FadeOut(1.0f);
			
		// Leaving the bonus game fades out and in over 1 s each and returns to the normal
		// background, not the free-spin one, whatever free_spins holds.
		currentBackground = GameSound.PlayMusic( themePack.backgroundNormal );

		if ( currentBackground != null )
			currentBackground.FadeIn(1.0f);
	}

}
