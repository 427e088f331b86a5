/*
 * Serializable record for one lobby game: ids, name and icon, unlock state and minimum level, plus
 * the bundle URLs, loader and float callback used while fetching it.
 */
using UnityEngine;

[System.Serializable]
public class LobbyGameItemInfo
{
	public int id;
    public int game_id;
	public bool isBuildIn;
	public bool isOtherGames;
	internal System.Action<float> loadDelegate;
	internal WWW loader;
	internal JSON _json;
	public Texture2D gameIcon;
	public string game_name = string.Empty;
	internal string bundleUrl = string.Empty;
	internal string url = string.Empty;
	internal int minLevel = 1;
	public bool isUnlocked = true;
	internal bool needToLoad = true;
	internal string loadUrl = string.Empty, cacheUrl = string.Empty;
    
}
