/*
 * Shows a failed server request, with its error text only in debug builds, and offers a retry of
 * the same request or quitting the app. Back press is ignored.
 */
using UnityEngine;
using System.Collections.Generic;

public class ErrorDialog : DialogBase
{
	public UILabel descrText;
	
	private RequestData rd;
	
	public override EDialogType GetDialogType()
    {
    	return EDialogType.ErrorDialog;
    }
    
    public override void Init (Dictionary<string, object> parameters)
	{
		// Stored before the debug check, so retry works in every build.
		rd = (RequestData)parameters["request"];
		
		//не показываем текст ошибки в сборках
		if (!Game.debug) 
		{
			return;
		}

        if (rd != null && rd.www != null)
        {
            if (rd.www.error == null)
            {
                // With no transport error, the response body is parsed as JSON and its error field
                // shown.
                descrText.text = new JSON(rd.www.text).ToString("error");
            }
            else
            {
                descrText.text = rd.www.error;
            }
        }
    }
    
    public void OnQuitClick()
	{
		Application.Quit();
	}
	
    public void OnRetryClick ()
	{
		CloseDialog();
		// Closes at once without the hide tween, then asks the server to resend the stored
		// request.
		GameServer.current.OnRetry(rd);
    }
    
    public override bool OnBackPress()
	{
		return false;
	}
}
