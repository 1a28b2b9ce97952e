using UnityEngine;

namespace Host
{
    static class GrandmaGame
    {
        public static Subgame Build(Shared s) => s.holder.Add<GrandmaSubgame>();
    }
}
