// Stand-in for Unity's UI namespace, which the game's scripts import and use nothing from.
namespace UnityEngine.UI
{
}
