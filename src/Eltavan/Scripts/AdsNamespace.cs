// Only so that `using Assets.Scripts.ADS;` in Hint resolves; nothing in the game uses this namespace.
namespace Assets.Scripts.ADS
{
    static class AdsNamespace
    {
    }
}
