/// <summary>
/// Sprite animation play mode: one pass then stop, or loop.
/// </summary>
public enum ESpriteAnimationPlayMode
{
    once,
    loop
}
