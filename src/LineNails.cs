/*
 * Builds a row of blinking nails at startup. Any NailHandler children are destroyed first. Then
 * m_Count new nails are spaced m_Offset apart, rotated 45 degrees, put on the coin game's layer
 * and given the on and off sprites.
 */
using UnityEngine;

public class LineNails : MonoBehaviour {
    [SerializeField]
    public Sprite m_NailOn;
    [SerializeField]
    public Sprite m_NailOff;
    [SerializeField]
    float m_Offset = 64;
    [SerializeField]
    float m_Count = 10;

    void Start()
    {
        Create();
    }

    void Create()
    {
        var nails = transform.GetComponentsInChildren<NailHandler>();
        for ( int i = nails.Length - 1; i >= 0; i-- )
        {
            Destroy(nails[i].gameObject);
        }

        // start is added to x, which already includes start.x, so the row begins at
        // -(m_Offset*m_Count)/2: with 64 and 10, nail 0 sits at -320 and nail 9 at 256.
        var start = new Vector3(-(m_Offset * m_Count) / 4f, 0, 0);
        for( int i = 0; i < m_Count; i++)
        {
            GameObject nail = new GameObject(gameObject.name + "_nail_" + i, typeof(NailHandler));
            nail.layer = DialogCoinGame.current.gameObject.layer;
            nail.transform.SetParent(transform);
            nail.transform.localScale = Vector3.one;
            nail.transform.Rotate(0, 0, 45f);
            var x = start.x + i * m_Offset;
            nail.transform.localPosition = start + new Vector3(x, 0, 0);
            var handler = nail.GetComponent<NailHandler>();
            handler.m_NailOn = m_NailOn;
            handler.m_NailOff = m_NailOff;
        }
    }
}
