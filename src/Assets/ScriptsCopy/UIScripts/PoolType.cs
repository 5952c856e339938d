/// <summary>
/// 粒子特效的类型，与 Resources/Prefab/Particle 下的 Prefab 同名
/// </summary>
public enum PoolType
{
    PSBlast,
    PSFire,
    PSStarEnable,
    PSStarFinish,
    PSGift,
}
