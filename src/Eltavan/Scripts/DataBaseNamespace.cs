// Only so that `using Mobile.DataBase;` in ShuffleAdsBtt resolves; nothing in the game uses this namespace.
namespace Mobile.DataBase
{
    static class DataBaseNamespace
    {
    }
}
