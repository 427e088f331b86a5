using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Single persistent loader that downloads queued asset bundles one at a time, in the order they
/// were queued.
/// </summary>
public class GameResourcesLoader : MonoBehaviour
{
  public static GameResourcesLoader instance;
  private bool loadProcess;
  public List<GameResourcesLoader.LoadInfo> loadList = new List<GameResourcesLoader.LoadInfo>();

  private void Awake()
  {
    GameResourcesLoader.instance = this;
    UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
  }

  public static void Load(string loadUrl, Action<WWW> onLoadAction)
  {
    // Only one coroutine runs at a time; while one is running, new requests are just appended and
    // picked up by its loop.
    GameResourcesLoader.instance.loadList.Add(new GameResourcesLoader.LoadInfo() { url = loadUrl, OnLoadAction = onLoadAction });
    if (GameResourcesLoader.instance.loadProcess)
      return;
    GameResourcesLoader.instance.StartCoroutine("Load");
  }

  private IEnumerator Load()
  {
    while (this.loadList.Count > 0)
    {
      this.loadProcess = true;
      GameResourcesLoader.LoadInfo info = this.loadList[0];
      // A request whose callback has no target object (a static method) is dropped unloaded.
      if (info.OnLoadAction.Target == null)
      {
        this.loadList.RemoveAt(0);
      }
      else
      {
        // Version 0 is always passed, so any cached copy of this url is reused.
        WWW www = WWW.LoadFromCacheOrDownload(info.url, 0);
        yield return www;
        // The WWW is disposed right after the callback, so the callback must take what it needs
        // from it before returning; a callback that throws is logged and the queue goes on.
        try { info.OnLoadAction(www); }
        catch (Exception e) { Debug.LogException(e); }
        www.Dispose();
        this.loadList.RemoveAt(0);
      }
    }
    this.loadProcess = false;
  }

  public struct LoadInfo
  {
    public string url;
    public Action<WWW> OnLoadAction;
  }
}
