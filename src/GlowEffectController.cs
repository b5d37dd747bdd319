using UnityEngine;

/// <summary>
/// The pulse that glowing tiles share: a value going from 0 to 1 and back each two seconds.
/// </summary>
public class GlowEffectController
{
    private static float glowOffset;

    public static float GetValue()
    {
        return Mathf.PingPong(Time.time - glowOffset, 1f);
    }

    // Restarts the pulse now
    public static void SetGlowOffset()
    {
        glowOffset = Time.time;
    }

    public static void SetGlowOffset(float offset)
    {
        glowOffset = offset;
    }
}
