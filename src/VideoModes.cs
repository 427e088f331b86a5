/// <summary>
/// Video play mode: once or looping.
/// </summary>
public enum VideoPlayMode
{
    ONCE,
    LOOP
}

public enum VideoShaderMode
{
    TEXTURE,
    TRANSPARENT,
    ADDATIVE
}
