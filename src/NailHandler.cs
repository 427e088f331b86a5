/*
 * Drives one nail that flips between off and on after random waits of 0.5 to 2 seconds; its sprite
 * follows the state, and its 24x24 collider is enabled only while it is on.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UI2DSprite), typeof(BoxCollider2D))]
public class NailHandler : MonoBehaviour {

    [SerializeField]
    public Sprite m_NailOn;
    [SerializeField]
    public Sprite m_NailOff;

    private UI2DSprite m_image;
    private BoxCollider2D m_collider;

    private bool is_Nail_off = true;

    void Awake()
    {
        m_image = GetComponent<UI2DSprite>();
        m_image.depth = 1;
        m_collider = GetComponent<BoxCollider2D>();
        UpdateView();
        StartCoroutine(Handle());
        m_image.width = 24;
        m_image.height = 24;
        m_collider.size = new Vector2(24, 24);
    }

    void Start()
    {
        // Awake runs as soon as the nail object is created, before LineNails assigns the sprites,
        // so the view is refreshed again here once they are set.
        UpdateView();
    }

    IEnumerator Handle()
    {
		while( true )
        {
			yield return new WaitForSeconds(Random.Range(0.5f, 2f));
			is_Nail_off = !is_Nail_off;
			UpdateView();
		}
    }

    void UpdateView()
    {
        m_image.sprite2D = is_Nail_off ? m_NailOff : m_NailOn;
        m_collider.enabled = !is_Nail_off;
    }
}
