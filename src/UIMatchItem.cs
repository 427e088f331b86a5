/*
 * Handles input on one match-3 tile through NGUI's OnPress and OnDrag messages. A tap selects the
 * tile or swaps it with the selected neighbour, and a drag past 40 pixels swaps it with the
 * neighbour in the drag's main direction. Input is ignored while any tile is tweening or the round
 * is not running, and the single selection lives in the static selected field.
 */
using UnityEngine;

[RequireComponent(typeof(UI2DSprite),typeof(BoxCollider2D))]
public class UIMatchItem : MonoBehaviour {

    public MatchItem item;
    private Vector2 dragDelta;
    /// <summary>
    /// Cleared after one drag swap so the rest of that drag does nothing, and set again on the next
    /// press.
    /// </summary>
    private bool touchProcess = true;

    public static UIMatchItem selected;

    void Start()
    {
        var collider = GetComponent<BoxCollider2D>();
        // A 100x100 hit area inside 112-pixel cells leaves a gap between neighbouring tiles.
        collider.size = new Vector2(100, 100);
    }

    void Update()
    {

    }

    public void OnPress(bool pressed)
    {
        if (!pressed) { return; }
        if (!MatchItem.CanMove || !UIMatchDesk.isGame)
        {
            return;
        }

        touchProcess = true;
        dragDelta = Vector2.zero;
        if (UIMatchItem.selected == null)
        {
            SetSelection(this);
        }
        else
        {
            // Pressing the already selected tile changes nothing.
            if (UIMatchItem.selected != this)
            {
                if (UIMatchDesk.current.CanSwap(UIMatchItem.selected.item, item))
                {
                    UIMatchDesk.current.Swap(UIMatchItem.selected.item, item);
                    UIMatchItem.selected.SkipSelection();
                }
                else
                {
                    SetSelection(this);
                }
            }
        }
    }

    public void OnDrag(Vector2 delta)
    {
        if(!MatchItem.CanMove || !UIMatchDesk.isGame)
        {
            return;
        }
        if (!touchProcess)
        {
            return;
        }
        dragDelta += delta;

        if (dragDelta.magnitude > 40)
        {
            touchProcess = false;
            Vector2 dir = Vector2.zero;
            dir.x = Mathf.Abs(dragDelta.x) > Mathf.Abs(dragDelta.y) ? dragDelta.x : 0;
            // The larger axis wins, and y is negated because rows count downwards: a drag of
            // (10,-45) gives (0,1), the row below. Equal axes give zero, and SwapOnDirection then
            // does nothing.
            dir.y = Mathf.Abs(dragDelta.x) < Mathf.Abs(dragDelta.y) ? -dragDelta.y : 0;

            dir = dir.normalized;

            UIMatchDesk.current.SwapOnDirection(item, dir);

            SkipSelection();
        }
    }

    private void SetSelection(UIMatchItem selection)
    {
        if (UIMatchItem.selected != null && UIMatchItem.selected != selection)
        {
            UIMatchItem.selected.SkipSelection();
        }

        UIMatchItem.selected = selection;
        var scaleTween = TweenScale.Begin(selection.gameObject, 0.5f, Vector3.one * 1.1f);
        scaleTween.style = UITweener.Style.PingPong;
    }

    /// <summary>
    /// Clears the shared selection whichever tile calls it, then removes this tile's scale pulse
    /// and resets its size.
    /// </summary>
    public void SkipSelection()
    {
        UIMatchItem.selected = null;
        var tween = this.gameObject.GetComponent<TweenScale>();
        Destroy(tween);
        transform.localScale = Vector3.one;
    }
}
