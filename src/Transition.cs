/*
 * A persistent overlay whose colliders block input while it is shown. Set fades the panel in at
 * once, or out over half a second with the colliders disabled only after the fade. SetLockCollider
 * switches the colliders directly behind a nearly transparent panel, as used during downloads.
 * Every static method goes through the last instance to run Awake.
 */
using UnityEngine;
using System.Collections;

public class Transition : MonoBehaviour
{
	private static Transition current;

	public UIPanel panel;
	public BoxCollider boxCollider;
	public BoxCollider2D boxCollider2D;
    public Transform childLocker;

    public SpriteAnimation anim;
    
    private bool activeTransitionProcess;

	// Use this for initialization
	void Awake ()
	{
		current = this;
		// keep alive between scene switches
		DontDestroyOnLoad(gameObject);
        
		TweenAlpha.Begin (gameObject, 0.1f, 1f);
		panel.alpha = 0f;
        childLocker.gameObject.SetActive(true);
	}

	public static bool isActive()
	{
		// Reports the 2D collider's state, which both Set(true) and SetLockCollider(true) turn on.
		return current.boxCollider2D.enabled;
	}

	public static void Set(bool _active)
	{
        // A hide still fading out is stopped, so it cannot end an overlay shown after it. Hiding
        // keeps input blocked until its fade has ended.
        current.StopAllCoroutines();
        if (_active)
        {
            current.boxCollider2D.enabled = _active;
            current.boxCollider.enabled = _active;
        }

        current.StartCoroutine(current.SetTransition(_active));

        if (_active)
        {
            current.OnLoadLevelProgress(0f);
        }
	}

    private IEnumerator SetTransition(bool enable)
    {
        activeTransitionProcess = true;
        if (enable)
        {
            childLocker.gameObject.SetActive(true);
            boxCollider2D.enabled = true;
            boxCollider.enabled = true;
            TweenAlpha.Begin(panel.gameObject, 0f, 1f);
            anim.Play();
        }
        else
        {
            // After the half-second fade, the animation stops and the child locker is hidden along
            // with both colliders.
            TweenAlpha.Begin(panel.gameObject, 0.5f, 0f);
            yield return new WaitForSeconds(0.5f);
            anim.Stop();
            boxCollider2D.enabled = false;
            boxCollider.enabled = false;
            childLocker.gameObject.SetActive(false);
        }

        activeTransitionProcess = false;
        yield return 0;
    }

	public static void SetLockCollider(bool _active)
	{
        // The panel alpha is set to 0.05 on both locking and unlocking calls.
        current.panel.alpha = 0.05f;
        current.boxCollider2D.enabled = _active;
        current.boxCollider.enabled = _active;
	}

	private void OnStartLoadLevel ()
	{
	}

	private void OnLoadLevelProgress (float value)
	{
	}

	private void OnFinishLoadLevel ()
	{
	}
}
