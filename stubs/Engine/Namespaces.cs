// Stand-in for the game engine and plug-ins whose namespaces the code only names in a `using`: one empty class each.
namespace I2.Loc
{
    internal class Placeholder
    {
    }
}

namespace MonsterLove.StateMachine
{
    internal class Placeholder
    {
    }
}

namespace UnityEngine.Rendering
{
    internal class Placeholder
    {
    }
}

namespace UnityEngine.Purchasing.Security
{
    internal class Placeholder
    {
    }
}
