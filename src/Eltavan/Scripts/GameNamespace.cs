// Only so that `using Assets.Scripts.Game;` in Hint resolves; nothing in the game uses this namespace.
namespace Assets.Scripts.Game
{
    static class GameNamespace
    {
    }
}
