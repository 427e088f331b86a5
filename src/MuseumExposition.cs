/*
 * Shows up to four artifact pictures for one game in the museum, loaded as PNG files from
 * StreamingAssets. LoadGame first clears all four slots, then starts one Load coroutine per
 * artifact the player has earned for that game. Each slot stays hidden at zero scale until its
 * texture arrives.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class MuseumExposition : MonoBehaviour 
{
    public UILabel expositionTitle;
    public UITexture artifact1;
    public UITexture artifact2;
    public UITexture artifact3;
    public UITexture artifact4;

    /// <summary>
    /// Hides each slot by zero scale and drops its texture so UnloadUnusedAssets can free pictures
    /// loaded earlier.
    /// </summary>
    private void Reset()
    {
        artifact1.transform.localScale = Vector2.zero;
        artifact2.transform.localScale = Vector2.zero;
        artifact3.transform.localScale = Vector2.zero;
        artifact4.transform.localScale = Vector2.zero;
        

        if (artifact1.mainTexture != null)
            artifact1.mainTexture = null;
        if (artifact2.mainTexture != null)
            artifact2.mainTexture = null;
        if (artifact3.mainTexture != null)
            artifact3.mainTexture = null;
        if (artifact4.mainTexture != null)
            artifact4.mainTexture = null;

        Resources.UnloadUnusedAssets();
    }

    void OnDestroy()
    {
        Reset();
    }

    public void LoadGame(int id)
    {
        // Game id owns artifacts id*4-3 to id*4 of artefacts_level: game 3 needs level 12 for all
        // four; with level 10, count = 10 - 2*4 = 2 loads only _1 and _2, and a count of zero or
        // less loads none.
        Reset();
        
        // все артефакты
        if (id * 4 <= Player.current.artefacts_level)
        {
            StartCoroutine(Load(artifact1, id + "_1"));
            StartCoroutine(Load(artifact2, id + "_2"));
            StartCoroutine(Load(artifact3, id + "_3"));
            StartCoroutine(Load(artifact4, id + "_4"));
        }
        //  какие надо
        else
        {
            int count = Player.current.artefacts_level - (id - 1) * 4;

            // Post-decrement tests the value before lowering it, so count 2 passes the first two
            // checks and fails the last two.
            if (count-- > 0)
            {
                StartCoroutine(Load(artifact1, id + "_1"));
            }

            if (count-- > 0)
            {
                StartCoroutine(Load(artifact2, id + "_2"));
            }

            if (count-- > 0)
            {
                StartCoroutine(Load(artifact3, id + "_3"));
            }

            if (count-- > 0)
            {
                StartCoroutine(Load(artifact4, id + "_4"));
            }
        }
    }
    
    IEnumerator Load(UITexture image, string name)
    {
        if (name != string.Empty)
        {
            string url = (UnityEngine.Application.isEditor || UnityEngine.Application.platform == RuntimePlatform.WindowsPlayer ? "file://" : string.Empty) + Path.Combine(Application.streamingAssetsPath, "Artifacts/") + "game" + name + ".png";
            if (!UnityEngine.Application.isEditor && UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer)
            {
                url = Path.Combine(Application.streamingAssetsPath, "Artifacts/") + "game" + name + ".png";
                if (!url.Contains("file://"))
                    url = "file://" + url;        
            }
          	WWW www = new WWW(url);
            yield return www;
            // On failure the slot stays at zero scale and only a warning is logged.
            if (www.error == null)
            {
                image.mainTexture = www.texture;
                image.transform.localScale = Vector2.one;
                image.MakePixelPerfect();
            }
            else
            {
                Debug.LogWarning(www.error);
            }
            www.Dispose();
        }
        yield return 0;
    }
}
