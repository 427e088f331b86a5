/*
 * Forwards back clicks to whichever screen is current, and listens to no events.
 */
using UnityEngine;

public class BackButtonControl : GameBaseControl
{
    public void OnBackClick()
    {
        OnClick();
    }

    public void OnClick()
    {
        ScreenBase.currentScreen.OnBackPress();
    }

    public override void RegisterListeners()
    {
    }
}
