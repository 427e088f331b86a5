/*
 * Keeps the panels of a group and, when one opens or closes, sends DeepHide or a forced Hide by
 * name to each other panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamePanelGroup : MonoBehaviour {

	internal List<GameObject> panels = new List<GameObject>();

	public void Show(GameObject sender)
	{
		foreach(GameObject go in panels)
		{
			if(go != sender)
			{
				go.SendMessage("DeepHide");
			}
		}
	}
	public void Hide(GameObject sender)
	{
		foreach(GameObject go in panels)
		{
			if(go != sender)
			{
				go.SendMessage("Hide", true);
			}
		}
	}
}
