/*
 * Keeps the list of open dialogs and opens new ones by type or by prefab. A second dialog of a
 * type that is already open is refused. Each new dialog is drawn above every existing UIPanel,
 * initialised, shown and added to the list. Dialogs remove themselves through
 * DialogBase.OnCloseDialog when destroyed, and back press goes to the most recent dialog.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogManager : MonoBehaviour
{

	public List<DialogBase> dialogsList = new List<DialogBase>();

	private void Awake()
	{
		current = this;
		DialogBase.OnCloseDialog += UnregisterDialog;
	}

	private void OnDestroy()
	{
		DialogBase.OnCloseDialog -= UnregisterDialog;
	}

	public static DialogManager current;

	//Скрывает пустые диалоги, (если мы куда то перешли, а диалог еще не был уничтожен)
	public void ClearNullDialogs()
	{
		// Destroyed dialogs compare equal to null in Unity; walking backwards keeps indexes valid
		// while removing.
		for (int i = current.dialogsList.Count - 1; i >= 0; i--)
		{
			if (current.dialogsList[i] == null)
			{
				current.dialogsList.RemoveAt(i);
			}
		}
	}

	public static DialogBase ShowDialog(EDialogType dialogType, Dictionary<string, object> parameters = null)
	{
		current.ClearNullDialogs();

		DialogBase dialog = current.dialogsList.Find(d => d != null && d.GetDialogType() == dialogType);
		if (dialog != null)
		{
			// Returns null when a dialog of that type is already open, so callers must check.
			return null;
		}
		int newDialogSortingOrder = GetSortingOrderForNewDialog();

        // The prefab path is "Dialogs/" plus the enum name, such as Dialogs/BuyDialog.
        GameObject prefab = Resources.Load<GameObject>("Dialogs/" + dialogType.ToString());
		GameObject go = Instantiate (prefab, Vector3.zero, Quaternion.identity);

		DialogBase dialogBase = go.GetComponent<DialogBase>();
		if (dialogBase.dialogPanel != null)
		{
			dialogBase.dialogPanel.depth = newDialogSortingOrder;
		}

		// Init runs before ShowDialog, so a dialog is set up from its parameters before it shows.
		dialogBase.Init(parameters);
		dialogBase.ShowDialog();

		// Added only after Init and ShowDialog, so a throw in either leaves the dialog unlisted.
		current.dialogsList.Add(dialogBase);

		return dialogBase;
	}

	public static DialogBase ShowCustomDialog(GameObject dialogPrefab, EDialogType dialogType, Dictionary<string, object> parameters)
	{
		current.ClearNullDialogs();

		DialogBase dialog = current.dialogsList.Find(d => d != null && d.GetDialogType() == dialogType);
		if (dialog != null)
		{
			return null;
		}
		int newDialogSortingOrder = GetSortingOrderForNewDialog();

        GameObject go = Instantiate (dialogPrefab, Vector3.zero, Quaternion.identity);

		DialogBase dialogBase = go.GetComponent<DialogBase>();
		if (dialogBase.dialogPanel != null)
		{
			dialogBase.dialogPanel.depth = newDialogSortingOrder;
		}

		dialogBase.Init(parameters);
		dialogBase.ShowDialog();

		current.dialogsList.Add(dialogBase);

		return dialogBase;
	}
    
	public static int GetSortingOrderForNewDialog()
	{
		int order = 0;
		
		UIPanel[] panels = GameObject.FindObjectsOfType<UIPanel>();
        if (panels.Length > 0)
        {
            for (int i = 0; i < panels.Length; i++)
            {
                if (panels[i].depth > order)
                {
                    order = panels[i].depth;
                }
            }
        }
		
		// Five above the highest depth: panels at 0, 10 and 12 give 17, and no panels or none
		// above 0 give 5.
		return order + 5;
	}

	public bool CloseDialog()
	{
		current.ClearNullDialogs();

		if (dialogsList.Count == 0) {
			return true;
		}

		// Only the last-added dialog sees the back press; if it returns true, the manager hides it
		// and reports true.
		if (dialogsList[dialogsList.Count - 1].OnBackPress())
		{
			dialogsList[dialogsList.Count - 1].HideDialog();
			return true;
		}

		// False when the top dialog refused or hid itself.
		return false;
	}

	private void UnregisterDialog(DialogBase sender)
	{
		if (dialogsList.Contains(sender))
		{
			dialogsList.Remove(sender);
		}
	}
}
