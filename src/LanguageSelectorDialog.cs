/*
 * Lets the player pick a language from a list of toggle items, each with a UILabel holding the
 * language name and a UI2DSprite named "flag". The label text is compared with
 * Localization.language to find and mark the current item, and the header shows that item's name
 * and flag. A new choice is applied to Localization and saved in GameSettings.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class LanguageSelectorDialog : DialogBase
{
    public List<GameObject> items = new List<GameObject>();

    public UI2DSprite currentFlag;
    public UILabel currentLanguage;

    public override EDialogType GetDialogType()
    {
        return EDialogType.LanguageSelectorDialog;
    }

    void Start()
    {
        SetCurrentLanguage();
    }

    void SetCurrentLanguage()
    {
        string currLang = Localization.language;
        foreach (var item in items)
        {
            // Matching is exact string equality between the item's label text and the current
            // language. An item with no match leaves the header unchanged.
            if (currLang == item.transform.GetComponentInChildren<UILabel>().text)
            {
                item.transform.GetComponentInChildren<UIToggle>().Set(true);
                currentLanguage.text = currLang;
                // Picks the child sprite named "flag" among the item's UI2DSprites for the header
                // flag.
                currentFlag.sprite2D = item.GetComponentsInChildren<UI2DSprite>().ToList().Find(s => s.name == "flag").sprite2D;
            }
        }
    }

    public void OnLanguageClick(GameObject sender)
    {
        string curLang = Localization.language;
        string newLang = sender.transform.GetComponentInChildren<UILabel>().text;
        // The click handler runs for toggles turning on and off. Only an item that is now on and
        // names a different language changes anything, so clicking the current language does
        // nothing.
        if (curLang != newLang && sender.transform.GetComponentInChildren<UIToggle>().value)
        {
            Localization.language = newLang;
            GameSettings.GameLanguage = newLang;
            SetCurrentLanguage();
        }
    }

    public override bool OnBackPress()
    {
        HideDialog();
        return false;
    }
}
