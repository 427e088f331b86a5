/*
 * Fetches the other-games list from the server, splits it into banners and icons, and opens a
 * dialog showing one of the two lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class OtherGamesController : MonoBehaviour {

	public static OtherGamesController current;


	public List<OtherGamesInfo> otherGamesListIcons = new List<OtherGamesInfo>();
	public List<OtherGamesInfo> otherGamesListBanners = new List<OtherGamesInfo>();	


	void Awake()
	{
		current = this;
	}

	public static void Init()
	{
		// Awake must have set current before this runs. OnLoadOtherGames handles the reply.
		GameServer.current.Request("other_games/list", "POST", current.OnLoadOtherGames);
	}


	private void OnLoadOtherGames(RequestData req)
	{
		if(req.isSuccess && req.Result.fields.ContainsKey("list"))
		{
			JSON[] list = req.Result.ToArray<JSON>("list");
			// Entries are only appended, so another load adds its games after the earlier ones.
			foreach(JSON it in list)
			{
				OtherGamesInfo info = new OtherGamesInfo(it);
				
				if(info.isSingle)
				{
					otherGamesListBanners.Add(info);
				}
				else
				{
					otherGamesListIcons.Add(info);
				}
			}
		}
	}

	public void Show(int other_games_id)
	{
		Dictionary<string, object> param = new Dictionary<string, object> ();
		// Any id other than 1 or 2 opens the dialog with no list.
		switch(other_games_id)
		{
		case 1:
			param.Add ("gameslist", otherGamesListIcons);
			break;
		case 2:
			param.Add ("singlelist", otherGamesListBanners);
			break;
		}
		
		DialogManager.ShowDialog(EDialogType.OtherGameDialog, param);
	}
}




public class OtherGamesInfo
{
	public string name;
	public string image_url;
	public string url;

	public bool isSingle;
	public bool isGame;

	public OtherGamesInfo(JSON json)
	{
		name = json.ToString("title");
		url = json.ToString("url");
		image_url = json.ToString("image_url");
		// An entry not flagged as an icon counts as a single banner.
		isSingle = !json.ToBoolean("is_icon");
		isGame = json.ToBoolean("is_game");

		// The server domain is put in front, so image_url is read as a path relative to it.
		image_url = GameServer.current.domain + image_url;
	}
}
