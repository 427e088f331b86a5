/*
 * A clickable coin that stays kinematic until a click while interactable hands it to 2D physics.
 * It reports clicks, selection and collisions through three static callbacks that all coins share,
 * so a listener cannot tell which coin fired. Awake stores the local start position, which
 * ResetCoin uses to return the coin there, restore opaque white and make it kinematic again.
 */
using UnityEngine;

[RequireComponent(typeof(CircleCollider2D), typeof(Rigidbody2D))]
public class CoinObject : MonoBehaviour 
{
    public static System.Action OnCoinClick;
    public static System.Action onSelect;
    public static System.Action onCollision;

    private Vector3 m_startPosition;
    private Rigidbody2D m_rigidbody;

    public bool interactable;

    // Use this for initialization
    private void Awake()
    {
	    m_rigidbody = GetComponent<Rigidbody2D>();
        m_startPosition = transform.localPosition;
    }

    public void ResetCoin()
    {
        transform.localPosition = m_startPosition;
        GetComponent<UI2DSprite>().color = new Color(1, 1, 1, 1);
        m_rigidbody.isKinematic = true;
    }

    public void Stop()
    {
        m_rigidbody.velocity = Vector2.zero;
    }

    void OnCollisionEnter2D(Collision2D coll) 
    {
        if (onCollision != null)
        {
            onCollision();
        }
    }

    public void OnClick()
    {
        // Clicks on a non-interactable coin are dropped before any callback fires or physics
        // changes.
        if (!interactable) return;

        if (OnCoinClick != null)
        {
            OnCoinClick();
        }

        // Physics is enabled after OnCoinClick runs and before onSelect, so onSelect listeners see
        // a non-kinematic body.
        m_rigidbody.isKinematic = false;

        if (onSelect != null)
        {
            onSelect();
        }
    }
}
