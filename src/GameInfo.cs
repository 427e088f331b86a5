/*
 * Holds one game entry read from a JSON object and builds URLs for its bundle. loadUrl joins the
 * current server domain with bundle_url. cacheUrl gives a file URL into streaming assets for
 * built-in games, a file URL into the temporary cache on Windows and Android, and the server URL
 * on other platforms. built_in is not set from the JSON.
 */
using UnityEngine;
using System.IO;

public class GameInfo
{
    public int id;
    public string name;
    public int game_id;
    public string bundle_url;
    public bool built_in;
    public bool unlocked;
    public GameInfo(JSON json)
    {
        this.id = json.ToInt("id");
        this.name = json.ToString("name");
        this.game_id = json.ToInt("game_id");
        this.bundle_url = json.ToString("bundle_url");
        this.unlocked = json.ToBoolean("unlocked");
    }

    public string loadUrl
    {
        get
        {
            return GameServer.current.domain + bundle_url;
        }
    }

    public string cacheUrl
    {
        get
        {
            if (built_in)
            {
                if(Application.platform == RuntimePlatform.WindowsPlayer)
                {
                    return "file:///" + Path.Combine(Application.streamingAssetsPath, "game" + game_id);
                }

                return (Application.isEditor ? "file://" : string.Empty) + Path.Combine(Application.streamingAssetsPath, "game"+game_id);
            }
            else
            {
                switch(Application.platform)
                {
                    case RuntimePlatform.WindowsPlayer:
                        // The cached file is named after the last segment of bundle_url with its
                        // query string removed, so "bundles/game3.unity3d?v=2" gives
                        // "game3.unity3d".
                        return "file:///" + Application.temporaryCachePath + "/" + Path.GetFileName(bundle_url.Split('?')[0]);
                    case RuntimePlatform.WindowsEditor:
                        return "file:///" + Application.temporaryCachePath + "/" + Path.GetFileName(bundle_url.Split('?')[0]);
                    case RuntimePlatform.Android:
                        return "file://" + Application.temporaryCachePath + "/" + Path.GetFileName(bundle_url.Split('?')[0]);
                    default:
                        return GameServer.current.domain + bundle_url;
                }
            }
        }
    }
}
