using UnityEngine;

/// <summary>
/// 游戏状态
/// </summary>
public enum GameState
{
    Stating,
    Playing,
    Pause,
    Over,
    Finish

}
/// <summary>
/// 子弹类型
/// </summary>
public enum BulletType
{
    /// <summary>
    /// N is 0 and each later value adds one. PowerUp passes this int to its animator, so reordering
    /// changes which animation shows.
    /// </summary>
    N,
    M,
    F,
    L,
    S,
    R,
    B,
    Kill
}

/// <summary>
/// hero状态
/// </summary>
public enum HeroState
{
    Idle,
    LookUpCross,
    LookUp,
    LookDownCross,
    Lie,
    Jump,
    Dying,
    Reborn
}

/// <summary>
/// enemy状态
/// </summary>
public enum EnemyState
{
    Close,
    Opening,
    Readly,
    Dying,
    Death
}

/// <summary>
/// Config
/// </summary>
public static class Config
{
    /// <summary>
    /// 敌人子弹速度
    /// </summary>
    public const float ENEMY_BULLET_SPEED = 3.0f;
    /// <summary>
    /// 子弹z轴坐标
    /// </summary>
    public const float BULLET_Z_ORDER = -9f;

}
