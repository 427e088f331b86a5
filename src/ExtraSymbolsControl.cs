/*
 * Shows, for wild, scatter and bonus, whether the player holds any extras: the Present sprite when
 * the count is above zero and the None sprite otherwise. Start sets the images from
 * Player.current, and Player change events registered through the base Awake keep them current.
 * The add button opens the extra shop dialog.
 */
using UnityEngine;

public class ExtraSymbolsControl : GameBaseControl {

    public UI2DSprite imageWild;
    public UI2DSprite imageScatter;
    public UI2DSprite imageBonus;

    [Space(10)]
    public Sprite imageWildPresent;
    public Sprite imageScatterPresent;
    public Sprite imageBonusPresent;
    
    [Space(10)]
    public Sprite imageWildNone;
    public Sprite imageScatterNone;
    public Sprite imageBonusNone;

    // Use this for initialization
    void Start () {
        OnWildChage(Player.current.extraWild);
        OnScatterChage(Player.current.extraScatter);
        OnBonusChage(Player.current.extraBonus);
    }

    /// <summary>
    /// A count of zero or below shows the None sprite.
    /// </summary>
    void OnWildChage(int count) {
        imageWild.sprite2D = count > 0 ? imageWildPresent : imageWildNone;
    }

    void OnScatterChage(int count) {
        imageScatter.sprite2D = count > 0 ? imageScatterPresent : imageScatterNone;
    }

    void OnBonusChage(int count) {
        imageBonus.sprite2D = count > 0 ? imageBonusPresent : imageBonusNone;
    }

    public override void RegisterListeners()
    {
        Player.OnExtraWildChange += OnWildChage;
        Player.OnExtraScatterChange += OnScatterChage;
        Player.OnExtraBonusChange += OnBonusChage;
    }

    public override void UnregisterListeners()
    {
        Player.OnExtraWildChange -= OnWildChage;
        Player.OnExtraScatterChange -= OnScatterChage;
        Player.OnExtraBonusChange -= OnBonusChage;
    }

    public void OnAddButtonClick()
    {
        DialogManager.ShowDialog(EDialogType.ExtraShopDialog, null);
    }
}
