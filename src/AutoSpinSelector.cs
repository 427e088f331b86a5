/*
 * Slides an auto-spin count picker in and out. Show activates the panel and a close collider and
 * tweens the panel up. Hide tweens it back and deactivates it only once that tween finishes. Any
 * skip-win-animation event also hides it.
 */
using UnityEngine;

public class AutoSpinSelector : MonoBehaviour {

    public static AutoSpinSelector current;

    public GameObject panel;
    public GameObject closeCollider;

    private bool isVisible;

    private Vector3 visiblePosition = new Vector3(0, 586f, 0);
    private Vector3 hidePosition = new Vector3(0, 0, 0);

    void Start()
    {
        current = this;
        EventAggregator.AddListener(ESlotEvent.SlotEventSkipWinAnimation, OnSkipAnimation);
        panel.SetActive(false);
        closeCollider.SetActive(false);
    }

    void OnDestroy()
    {
        EventAggregator.RemoveListener(ESlotEvent.SlotEventSkipWinAnimation, OnSkipAnimation);
    }

    private void OnSkipAnimation(EventMessage mes)
    {
        Hide();
    }

    public void Show()
    {
        closeCollider.SetActive(true);
        panel.SetActive(true);
        TweenPosition tp = TweenPosition.Begin(panel, 0.3f, visiblePosition);

        // Clears a finish callback left by an earlier Hide, so a finishing show tween does not
        // deactivate the panel.
        tp.onFinishAction = null;
    }

    public void Hide()
    {
        closeCollider.SetActive(false);

        TweenPosition tp = TweenPosition.Begin(panel, 0.3f, hidePosition);
        tp.method = UITweener.Method.EaseOut;
        tp.onFinishAction = OnHide;
    }

    private void OnHide()
    {
        panel.SetActive(false);
    }

    public void OnSelect(GameObject sender)
    {
        // The pressed button's object name is the spin count, so a button named "25" starts 25
        // auto spins.
        int count = int.Parse(sender.name);
        UISpinButton.current.StartAutoSpin(count);
        Hide();
    }
}
