/*
 * A map marker for one game. Its icon is hidden when the game has no info or is locked, and
 * OpenGame fades it in.
 */
using UnityEngine;

public class MapObject : MonoBehaviour 
{
    public int id;
    public UI2DSprite gameIcon;

    public void Init(GameInfo info)
    {
        // The icon is disabled only when it exists and the game is either missing or not unlocked.
        if ((gameIcon != null)&&(info == null || gameIcon != null && !info.unlocked))
        {
            gameIcon.enabled = false;
        }
    }

    public void OpenGame()
    {
        // The icon starts fully transparent and fades to opaque over 0.5 s.
        gameIcon.color = new Color(1, 1, 1, 0);
        gameIcon.enabled = true;
        TweenAlpha.Begin(gameIcon.gameObject, 0.5f, 1);
    }
}
