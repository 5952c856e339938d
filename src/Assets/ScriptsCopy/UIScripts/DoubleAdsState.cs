/// <summary>
/// Default value of this enum is Unknown, being first.
/// </summary>
public enum DoubleAdsState
{
    Unknown,
    Close,
    Open,
    Lag
}
