/*
 * Holds the hero's tuning values and maps pose and weapon types to gun offsets, fire intervals and
 * bullet prefabs.
 */
using UnityEngine;

public static class HeroCogfig
{
    public static float JumpPower
    {
        get{ return 8; }
    }

    public static float SpeedPower
    {
        get { return 2; }
    }

    /// <summary>
    /// Indexed by the integer value of HeroState, so only the first six states have an offset. The
    /// array is rebuilt on every call.
    /// </summary>
    public static Vector2 GunPos(HeroState state)
    {
        Vector2[] pos = new Vector2[]
        {
            new Vector2(0.5566f,-0.04f),
            new Vector2(0.5f,0.45f),
            new Vector2(-0.04f,0.6f),
            new Vector2(0.33f,-0.423f),
            new Vector2(0.765f,-0.521f),
            new Vector2(0,0)
        };
        return pos[(int)state];
    }

    /// <summary>
    /// Seconds between automatic shots, indexed by the integer value of BulletType across five
    /// entries.
    /// </summary>
    public static float TimeAutoShot(BulletType type)
    {
        float[] times = new float[]
        {
            0.3f,0.3f,0.4f,1,0.5f
        };
        return times[(int)type];
    }

    /// <summary>
    /// Only F and L have their own prefab. Every other type loads Bullet_N, and each call goes
    /// through Resources again.
    /// </summary>
    public static GameObject GetBullet(BulletType type)
    {
        switch(type)
        {
            case BulletType.F:
                return Resources.Load<GameObject>("Prefabs/Bullets/Bullet_F");
            case BulletType.L:
                return Resources.Load<GameObject>("Prefabs/Bullets/Bullet_L");
            default:
                return Resources.Load<GameObject>("Prefabs/Bullets/Bullet_N");
        }
    }
}
