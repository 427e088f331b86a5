using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends the game's requests to the server: a form POST of the parameters and the auth key to
/// domain + "/" + path. A failed request (transport error or an "error" field) opens ErrorDialog and
/// does not call back; the dialog's retry sends it again and calls back when that succeeds.
/// </summary>
public class GameServer : MonoBehaviour
{
	public static GameServer current;

	// Set by whoever builds the scene; no trailing slash.
	public string domain;

	// Auth key from users/new or users/login; sent with every request when not empty.
	public static string key = string.Empty;

	void Awake()
	{
		current = this;
	}

	/// <summary>
	/// Called when the player logs in again (Facebook login or logout). The key is kept: the callers
	/// set it themselves, before or after this call, and no other state lives per session.
	/// </summary>
	public static void ResetSession()
	{
	}

	public RequestData Request(string path, Action<RequestData> callback)
	{
		return Request(path, "POST", null, callback);
	}

	public RequestData Request(string path, string method, Action<RequestData> callback)
	{
		return Request(path, method, null, callback);
	}

	// Every call of the game is a POST, so method is not used.
	public RequestData Request(string path, string method, Dictionary<string, object> parameters, Action<RequestData> callback)
	{
		RequestData rd = new RequestData();
		rd.path = path;
		rd.parameters = parameters;
		rd.callback = callback;
		StartCoroutine(Send(rd));
		return rd;
	}

	public void OnRetry(RequestData rd)
	{
		StartCoroutine(Send(rd));
	}

	private IEnumerator Send(RequestData rd)
	{
		WWWForm form = new WWWForm();
		if (rd.parameters != null)
		{
			foreach (KeyValuePair<string, object> p in rd.parameters)
			{
				if (p.Value is int)
				{
					form.AddField(p.Key, (int)p.Value);
				}
				else if (p.Value is int[])
				{
					// arrays go as JSON text, e.g. "[1,2]"
					form.AddField(p.Key, "[" + string.Join(",", (int[])p.Value) + "]");
				}
				else
				{
					form.AddField(p.Key, p.Value == null ? string.Empty : p.Value.ToString());
				}
			}
		}
		if (!string.IsNullOrEmpty(key))
		{
			form.AddField("key", key);
		}

		rd.www = new WWW(domain + "/" + rd.path, form);
		yield return rd.www;

		rd.Result = new JSON(rd.www.text);
		rd.isSuccess = rd.www.error == null && !rd.Result.fields.ContainsKey("error");
		if (!rd.isSuccess)
		{
			DialogManager.ShowDialog(EDialogType.ErrorDialog, new Dictionary<string, object> { { "request", rd } });
		}
		else if (rd.callback != null)
		{
			rd.callback(rd);
		}
	}
}
