using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One server request and its answer; it keeps what GameServer needs to send it again.
/// </summary>
public class RequestData
{
	public bool isSuccess;
	public JSON Result = new JSON();
	public WWW www;

	public string path;
	public Dictionary<string, object> parameters;
	public Action<RequestData> callback;
}
