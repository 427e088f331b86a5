using UnityEngine;

public class LobbyCloudController : MonoBehaviour
{
    public Transform target;
    public bool toRight;
    Vector2 targetPosition;
    public float speed = 25.0f;
    void Start()
    {
        Init(true);
    }

    void Init(bool firstTime)
    {
        UIWidget w = GetComponent<UIWidget>();
        Vector2 startPos = Vector2.zero;
        startPos.y = Random.Range(-w.height / 2, w.height / 2);
        float duration = this.speed;
        if(firstTime)
        {
            startPos.x = Random.Range(-w.width / 2, w.width / 2);
            // On the first run the duration scales with the distance left to the target edge: a
            // cloud starting at that edge gets 0 seconds, one at the other edge the full speed value.
            duration = this.speed * (toRight ? w.width / 2 - startPos.x : startPos.x + w.width / 2) / w.width;
        }
        else
        {
            // Later runs restart at the edge opposite the direction of travel.
            startPos.x = (w.width / 2) * (toRight?-1:1);
        }
        targetPosition = Vector2.zero;
        targetPosition.y = startPos.y;
        targetPosition.x = (w.width / 2) * (toRight?1:-1);
        target.localPosition = startPos;
        // Each finished tween calls Init(false), so the cloud loops forever.
        TweenPosition.Begin(target.gameObject, duration, targetPosition).onFinishAction = OnFinish;
        
    }

    void OnFinish()
    {
        Init(false);
    }

}
