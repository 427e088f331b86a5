/*
 * Shows the player's level and an experience bar; both are set from Player.current in Awake and
 * then animated on Player experience and level events.
 */
using UnityEngine;

public class ExperienceControl : MonoBehaviour {

    public SpriteAnimation animation;
    public UI2DSprite progress;
    public UILabel levelText;

    void Awake() {
        Player.OnPlayerExperienceChanged += OnExperienceChange;
        Player.OnPlayerLevelChanged += OnLevelChange;
        float diff = Player.current.experience_next - Player.current.experience_prev;
        // The fill is experience_current / (experience_next - experience_prev); for example, 30
        // with prev 100 and next 200 gives 0.3.
        SetProgress(Player.current.experience_current/diff);
        OnLevelChange(Player.current.level);
    }

    void OnDestroy()
    {
        Player.OnPlayerExperienceChanged -= OnExperienceChange;
        Player.OnPlayerLevelChanged -= OnLevelChange;
    }

    void OnExperienceChange(float oldExp, float newExp)
    {
        animation.Play();
        float diff = Player.current.experience_next - Player.current.experience_prev;
        float from = oldExp/diff;
        float to = newExp/diff;
        // The bar animates over 0.6 s between the old and new ratios, and each step passes through
        // SetProgress.
        TweenValue.Begin(gameObject, 0.6f, from, to).OnValueChange = SetProgress;
    }

    void OnLevelChange(int newLevel)
    {
        animation.Play();
        levelText.text = newLevel.ToString();
    }

    // Use this for initialization
    void Start () {
        
    }
	
    // Update is called once per frame
    void Update () {
        
    }

    void SetProgress(float value) {
        progress.fillAmount = value;
    }
}
