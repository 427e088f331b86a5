/*
 * Holds the local player's profile and keeps it in step with server replies and spin results. On
 * start it logs the device in with a stored auth key, or creates an account first. Property
 * setters fire static events only when a value changes, except active_boost, which fires every
 * time. A spin applies its stake and experience gain when the result arrives; OnReelsStop then
 * copies the full state sent with it. Facebook login and logout swap the stored auth key and log
 * in again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A snapshot of player values from one server JSON reply, applied by Player.OnReelsStop once the
/// reels stop.
/// </summary>
public class PlayerState{
	
	
	public float money1;
	public float money2;
	
	public int exp_curr;
	public int exp_prev;
	public int exp_next;
	
	public int level = 1;
	public int extraWild;
	public int extraScatter;
	public int extraBonus;
	public int artefacts_level;
	
	public int active_boost;
	
	public PlayerState(JSON json) {
		money1 = json.ToFloat("money1");
		money2 = json.ToFloat("money2");
		
		level = json.ToInt("level");
		exp_curr = json.ToInt("experience");
		exp_prev = json.ToInt("exp_start");
		exp_next = json.ToInt("exp_next");
		
		extraWild = json.ToInt("wild");
		extraScatter = json.ToInt("scatter");
		extraBonus = json.ToInt("bonus");
		
		artefacts_level = json.ToInt("artefacts_level");
		
		active_boost = json.ToInt("active_boost");
	}
}



public class Player : MonoBehaviour {
	public static Player current;
	
	
	/// <summary>
	/// A one-shot callback: OnPlayerLogin calls it and then clears it.
	/// </summary>
	public static Action OnPlayerInited;
	
	PlayerState playerState;
	
	
	public static Action<int> OnPlayerLevelChanged;
	public static Action<float,float> OnPlayerExperienceChanged;
	
	public static Action<float,float> OnPlayerMoney1Changed;
	public static Action<float,float> OnPlayerMoney2Changed;

	public static Action<int> OnExtraWildChange;
	public static Action<int> OnExtraScatterChange;
	public static Action<int> OnExtraBonusChange;

	public static Action<int, int> OnBoostChanged;
	

	public int id;
	
	private int m_experience;
	
	
	private float m_money1;
	private float m_money2;
	
	private int m_level = 1;

	private int m_extraWild;
	private int m_extraScatter;
	private int m_extraBonus;

	private int m_artefacts_level;
	
	private int m_active_boost;

	public int level { 
		get{
			return m_level;	
		}
		set{
			if(m_level != value)
			{
				m_level = value;
				
				if(OnPlayerLevelChanged != null)
				{
					OnPlayerLevelChanged.Invoke(m_level);
				}
			}
		} 
	}
	
	/// <summary>
	/// Experience gained since the current level's start. With experience 150 and experience_prev
	/// 100, it is 50.
	/// </summary>
	public int experience_current
	{
		get{
			return m_experience - experience_prev;
		}
		set{
			
		}
	}
	
	public int experience_next;
	
	public int experience_prev;
	
	public int experience { 
		get{
			return m_experience;	
		}
		set{
			if(m_experience != value)
			{
				// Clamped at zero because experience_prev may already belong to a new level. If
				// prev is raised to 200 while experience is 150, old_value is 0, not -50.
				float old_value = Mathf.Max(0, experience_current);
				
				m_experience = value;
				
				if(OnPlayerExperienceChanged != null)
				{
					OnPlayerExperienceChanged.Invoke(old_value, experience_current);
				}
			}
		} 
	}
	
	public float money1 { 
		get{
			return m_money1;	
		}
		set{
			if(m_money1 != value)
			{	
				float old_value = m_money1;
				m_money1 = value;
				
				if(OnPlayerMoney1Changed != null)
				{
					OnPlayerMoney1Changed.Invoke(old_value, m_money1);
				}
			}
		} 
	}
	
	public float money2 { 
		get{
			return m_money2;	
		}
		set{
			if(m_money2 != value)
			{
				float old_value = m_money2;				
				m_money2 = value;
				
				if(OnPlayerMoney2Changed != null)
				{
					OnPlayerMoney2Changed.Invoke(old_value, m_money2);
				}
			}
		} 
	}
	
	public int extraWild { 
		get{
			return m_extraWild;	
		}
		set{
			if(m_extraWild != value)
			{
				m_extraWild = value;
				if(OnExtraWildChange != null)
				{
					OnExtraWildChange.Invoke(value);
				}
			}
		} 
	}

	public int extraScatter { 
		get{
			return m_extraScatter;	
		}
		set{
			if(m_extraScatter != value)
			{	
				m_extraScatter = value;
				if(OnExtraScatterChange != null)
				{
					OnExtraScatterChange.Invoke(value);
				}
			}
		} 
	}

	public int extraBonus { 
		get{
			return m_extraBonus;	
		}
		set{
			if(m_extraBonus != value)
			{
				m_extraBonus = value;
				
				if(OnExtraBonusChange != null)
				{
					OnExtraBonusChange.Invoke(value);
				}
			}
		} 
	}

	public int artefacts_level { 
		get{
			return m_artefacts_level;	
		}
		set{
			if(m_artefacts_level != value)
			{
				m_artefacts_level = value;
			}
		} 
	}
	
	
	public int active_boost { 
		get{
			return m_active_boost;	
		}
		set{
			// Unlike the other setters, this one fires even when the value is unchanged. Handlers
			// still see the old active_boost, because the field is assigned after the call.
			if(Game.debug) Debug.LogWarning("Set Active boost = " + value);

			if(OnBoostChanged != null)
			{
				OnBoostChanged.Invoke(m_active_boost, value);
			}
			
			m_active_boost = value;
		} 
	}

	public int lastOpenedGame
	{
		get
		{
			// The integer division truncates first, so every four artefact levels open one game: 9
			// gives 2.
			return Mathf.FloorToInt(m_artefacts_level / 4);
		}
	}
	
	public static void Init(Action onPlayerInited)
	{	
		GameObject temp = new GameObject("Player");		
		current = temp.AddComponent<Player>();
		
		DontDestroyOnLoad(temp);
		
		
		// Replaces any callback set earlier. Start on the new component then logs in or creates
		// the account.
		Player.OnPlayerInited = onPlayerInited;
	}
	
	void Awake()
	{
		EventAggregator.AddListener(ESlotEvent.SlotEventReceiveSpinResult, OnReceiveSpinResult);
		EventAggregator.AddListener(ESlotEvent.SlotEventAllReelsStop, OnReelsStop);
	}
	
	void OnDestroy()
	{
		EventAggregator.RemoveListener(ESlotEvent.SlotEventReceiveSpinResult, OnReceiveSpinResult);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventAllReelsStop, OnReelsStop);
	}
	
	
	public void OnFBLogin(RequestData responce, Action onLogin)
	{
		// Keeps the key from before the login for OnFbLogout, takes the new key and logs in.
		OnFbLogin(responce);
		// Replaces the OnPlayerReinited handler that OnFbLogin just installed. OnPlayerLogin calls
		// whichever handler is set when its reply is handled.
		OnPlayerInited = onLogin;
		  
		parsesettings = false;
		
		ParsePlayer(responce.Result);	
	}
	
	void Start()
	{
		// A stored key means the account exists, so only login is needed. Otherwise users/new
		// creates the account and OnPlayerCreated logs in.
		if(PlayerPrefs.HasKey("AUTH_KEY"))
		{
			GameServer.key = PlayerPrefs.GetString("AUTH_KEY");
			LoginPlayer();
		}
		else
		{
			CreatePlayer();
		}
	}
	
	void CreatePlayer()
	{
		GameServer.current.Request("users/new", "POST", GetPlayerSettings(), OnPlayerCreated);
	}
	
	Dictionary<string, object> GetPlayerSettings()
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add("screen_size", Screen.width + "x" + Screen.height);
		// Sent as the numeric value of Unity's SystemLanguage enum.
		parameters.Add("lang", ((int)Application.systemLanguage).ToString());
		parameters.Add("device_id", SystemInfo.deviceUniqueIdentifier);
		parameters.Add("os", GetOS());
		parameters.Add("os_version", SystemInfo.operatingSystem);
		parameters.Add("client_version", Game.current.client_version);
		parameters.Add("package_name", Game.current.package_name);
		parameters.Add("push_token", Game.current.GooglePushToken);
		
		return parameters;
	}
	
	public static string GetOS()
	{
		return "Android";
	}
	
	public void OnPlayerCreated(RequestData responce)
	{
		ParseUser(responce.Result);
		
		LoginPlayer();
	}
	
	public void LoginPlayer()
	{
		GameServer.current.Request("users/login", "POST", GetPlayerSettings(), OnPlayerLogin);
	}
	
	public void OnPlayerLogin(RequestData responce)
	{
		JSON json = responce.Result;

		ParseUser(json);

		ParsePlayer(json);
		
		if (json.fields.ContainsKey("game_settings") && parsesettings)
		{
  	     	Game.current.gameSettings.ParseSettings(json.ToJSON("game_settings"));
		}

		if (OnPlayerInited != null) OnPlayerInited();
		OnPlayerInited = null;
	} 
	
	/// <summary>
	/// Starts true and is set false by OnFBLogin and OnFbLogout. Nothing in this class sets it
	/// back, so after either call, logins stop applying game settings.
	/// </summary>
	bool parsesettings = true;

	public void OnFbLogin(RequestData responce)
	{
		// This must run before ParseUser, which overwrites AUTH_KEY with the key from the Facebook
		// reply.
		PlayerPrefs.SetString("OLD_AUTH_KEY", PlayerPrefs.GetString("AUTH_KEY"));
		PlayerPrefs.Save();

		ParseUser(responce.Result);
		
		GameServer.ResetSession();

		Player.OnPlayerInited = OnPlayerReinited;
		
		LoginPlayer();
	}

	public void OnFbLogout()
	{
		string old_auth_key =  PlayerPrefs.GetString("OLD_AUTH_KEY");
		PlayerPrefs.SetString("AUTH_KEY", old_auth_key);
		PlayerPrefs.DeleteKey("OLD_AUTH_KEY");

		PlayerPrefs.Save();

		// The saved key is restored both in PlayerPrefs and in GameServer.key, so the next login
		// and later launches use the account from before the Facebook login.
		GameServer.key = old_auth_key;
		GameServer.ResetSession();

		Player.OnPlayerInited = OnPlayerReinited;
		parsesettings = false;
		LoginPlayer();
	}
	
	void OnPlayerReinited()
	{
		EventAggregator.CallEvent(ESlotEvent.SlotEventPlayerReinited);
	}
	
	void ParseUser(JSON jsonData)
	{
		// Without a "user" object nothing is stored or saved. A key goes both to GameServer.key
		// and to AUTH_KEY, so later launches log in with it.
		if (jsonData.fields.ContainsKey ("user")) {
			JSON user = jsonData.ToJSON ("user");
			if (user.fields.ContainsKey ("key")) {
				GameServer.key = user.ToString ("key");
				// SET AUTH_KEY
				PlayerPrefs.SetString("AUTH_KEY", user.ToString ("key"));
				
			}
			
			if (user.fields.ContainsKey ("secret")) {
				PlayerPrefs.SetString("AUTH_SECRET", user.ToString ("secret"));
			}
			
			
			PlayerPrefs.Save();
		}
	}
	
	void ParsePlayer(JSON jsonData)
	{
		if(jsonData.fields.ContainsKey ("player"))
		{
			Parse(jsonData.ToJSON("player"));
		}
	}
	
	
	public static void UpdatePlayer(JSON json)
	{
		// Does nothing until Init has created the player.
		if(current != null)
		{
		    current.Parse(json);      
		}
	}
	
	void Parse(JSON json)
	{	
		
		id = json.ToInt("id");
		
		level = json.ToInt("level");
		
		// The bounds are set before experience, so the experience event reports progress against
		// the new level's start.
		if(json.fields.ContainsKey("exp_start"))
		{
			experience_prev = json.ToInt("exp_start");
		}
		if(json.fields.ContainsKey("exp_next"))
		{
			experience_next = json.ToInt("exp_next");
		}

		experience = json.ToInt("experience");

		money1 = json.ToFloat("money1");
		
		money2 = json.ToFloat("money2");
		
		extraWild = json.ToInt("wild");
		extraScatter = json.ToInt("scatter");
		extraBonus = json.ToInt("bonus");
				
		artefacts_level = json.ToInt("artefacts_level");
		active_boost = json.ToInt("active_boost");
	}
	
	/// <summary>
	/// The stake and experience are applied as soon as the result arrives. The server's full state
	/// waits in playerState until the reels stop.
	/// </summary>
	void OnReceiveSpinResult(EventMessage mes)
	{
		MessageSpinResult message = (MessageSpinResult)mes;
		
		money1 -= message.sub_money1;
		experience += message.add_exp;
		playerState = message.playerState;
	}
	
	void OnReelsStop(EventMessage mes)
	{
		// playerState is kept after use, so each later reel stop reapplies the same snapshot until
		// a new spin result replaces it.
		if(playerState != null)
		{
			// Taken before the bounds change. The event here fires only when exp_next differs, and
			// experience itself is not copied from playerState.
			float old_exp = experience_current;

			if(experience_next != playerState.exp_next)
			{
				experience_next = playerState.exp_next;
				experience_prev = playerState.exp_prev;
				
				if(OnPlayerExperienceChanged != null)
				{
					OnPlayerExperienceChanged.Invoke(old_exp, experience_current);
				}
			}

			money1 = playerState.money1;
			money2 = playerState.money2;
			
			level = playerState.level;
			extraWild = playerState.extraWild;
			extraScatter = playerState.extraScatter;
			extraBonus = playerState.extraBonus;
			
			artefacts_level = playerState.artefacts_level;

			active_boost = playerState.active_boost;
		}
	}
	
	public void RefreshPlayer()
	{
		// The reply goes through ParsePlayer, so only its "player" object is applied and the
		// stored user keys are left alone.
		GameServer.current.Request("users/info", "POST", OnGetRefreshPlayer);
	}
	
	void OnGetRefreshPlayer(RequestData req)
	{
		ParsePlayer(req.Result);
	}
}
