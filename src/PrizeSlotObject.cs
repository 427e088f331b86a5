/*
 * Marks one prize slot that a coin can land in. When a CoinObject enters the trigger, the coin is
 * stopped and stored in the shared currentCoin, and this slot is passed to OnPrizeSelect;
 * ShowPrize later fades that coin out.
 */
using UnityEngine;

public class PrizeSlotObject : MonoBehaviour {

    private UI2DSprite hatImage;

    public UILabel text;

    public static System.Action<PrizeSlotObject> OnPrizeSelect;
    public static CoinObject currentCoin;

    public int winCoin;
    void Awake()
    {
        hatImage = GetComponentInChildren<UI2DSprite>();
        if (text == null)
        {
            text = GetComponentInChildren<UILabel>();
        }
        if (hatImage != null)
        {
            hatImage.enabled = false;
        }
    }

    public void SetPrize(int count, int stage)
    {
        winCoin = count;
        // At stage 3 a zero prize shows only the hat; otherwise stages above 1 add an x, so 5
        // reads "x5" at stage 2 and "5" at stage 1.
        text.text = (stage == 3 && count == 0) ? string.Empty : (stage > 1 ? "x" : string.Empty) + winCoin.ToString();
        hatImage.enabled = stage == 3 && count == 0;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        var coin = other.GetComponent<CoinObject>();
        if (coin != null)
        {
            currentCoin = coin;
            coin.Stop();
            if (OnPrizeSelect != null)
            {
                OnPrizeSelect(this);
            }
        }
    }

    public void ShowPrize()
    {
        TweenAlpha.Begin(currentCoin.gameObject, 1f, 0f);
    }
}
