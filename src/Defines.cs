/*
 * Shared enums for the slot game, covering symbol, dialog, currency, animation, bonus game, buy
 * dialog, button, reel, promo, share and platform kinds. Most members take implicit values counted
 * up from zero, so inserting a member shifts every value after it.
 */
using UnityEngine;

public enum ESymbolType
{
    symbol = 0,
    scatter,
    wild,
    bonus,
    coin
}

public enum EDialogType
{
    /// <summary>
    /// invalid is value 0, so a default or unset EDialogType reads as invalid.
    /// </summary>
    invalid,
    BuyDialog,
    SettingsDialog,
    MenuDialog,
    PayoutsDialog,
    BigWinDialog,
    MegaWinDialog,
    LevelUpDialog,
    ExtraShopDialog,
    BonusGameBoxes,
    BonusGameMatch3,
    BonusGameCoin,
    MapDialog,
    ArtefactDialog,
    WheelResultDialog,
    ErrorDialog,
    RateUsDialog,
    OtherGameDialog,
    LoadGameDialog,
    GameIsLockedDialog,
    ConfirmExitSlotDialog,
    NewGameUnlocked,
    GotBonusDialog,
    FirstDoubleDialog,
    ArtibusInterstitialDialog,
    LanguageSelectorDialog,
    FBRatingDialog,
    EarnedVideoRewardDialog,
}

public enum ECurrencyType
{
    coin = 0,
    gem,
    wild,
    scatter,
    bonus,
    extra_package,
    extra_percents,
    free_spins
}

//synchronize with item position of Resources/AnimationData
public enum EAnimationType
{
    /// <summary>
    /// Values follow declaration order from none at 0, so bonus is 1, scatter_text is 6 and frame3
    /// is 9; reordering moves every later value out of step with the item positions.
    /// </summary>
    none = 0,
    bonus,
    wild,
    scatter,

    bonus_text,
    wild_text,
    scatter_text,

    frame1,
    frame2,
    frame3
}

public enum EBonusGameType
{
    none = 0,
    match3,
    coin,
    boxes
}

public enum EBuyDialogType
{
    coins,
    gems,
    extra
}

public enum EButtonState
{
    normal,
    pressed,
    disabled
}

public enum ESpinButtonState
{
    normal,
    pressed,
    disabled
}

public enum EMatch3ItemType
{
    item = 0,
    scatter,
    wild
}

public enum EPromoType
{
    none,
    discount,
    sale,
    info
}

public enum ESpinButtonMode
{
    spin = 0,
    stop,
    spin_auto
}

public enum ESlotType
{
    slot5x3 = 0,
    slot5x4
}

public enum EReelMode
{
    none,
    rotate,
    start_stop,
    stop,
    rotate_back,
    shift,
    shift_back
}

public enum EShareType
{
    levelup,
    bigwin,
    megawin
}

public enum EGamePlatform
{
    iPhone,
    Android,
    Amazon,
    WP8
};
