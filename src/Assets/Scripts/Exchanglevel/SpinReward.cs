/// <summary>
/// Nine spin outcomes with fixed values 0–8: hints, gold, sale, empty.
/// </summary>
public enum SpinReward
{
    HintX2 = 0,
    GoldX160 = 1,
    HintX1 = 2,
    GoldX20 = 3,
    Sale = 4,
    GoldX40 = 5,
    Empty = 6,
    GoldX80 = 7,
    Gold_Dic = 8
}
