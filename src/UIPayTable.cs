/*
 * Paged pay table dialog. One page is active at a time, Prev and Next step through the pages, and
 * returning to the game or pressing back hides the dialog.
 */
using UnityEngine;

public class UIPayTable : DialogBase
{
	private int current_page = 0;

	public Transform[] pages;
	public UIButton buttonNext;
	public UIButton buttonPrev;

	void Start()
	{
		SetPage(0);
	}

	void SetPage(int id)
	{
		// Clamps to the valid range. With three pages, 5 becomes 2 and -1 becomes 0. The Prev
		// button disables on the first page and Next on the last.
		if (id >= pages.Length)
		{
			id = pages.Length - 1;
		}
		if (id < 0)
		{
			id = 0;
		}

		buttonPrev.GetComponent<UIButton>().isEnabled = (id != 0);
		buttonNext.GetComponent<UIButton>().isEnabled = (id != pages.Length - 1);

		for (int i = 0; i < pages.Length; i++)
		{
			pages[i].gameObject.SetActive(i == id);
		}
		current_page = id;
	}

	public void OnPrevClick()
	{
		current_page--;
		SetPage(current_page);
	}

	public void OnNextClick()
	{
		current_page++;
		SetPage(current_page);
	}

	public void OnReturnToGameClick()
	{
		this.HideDialog();
	}

	private void OnFinishAlpha()
	{
		Destroy(gameObject);
	}

	public override bool OnBackPress()
	{
		this.HideDialog();
		return false;
	}
}
