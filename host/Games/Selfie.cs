using UnityEngine;

namespace Host
{
    static class SelfieGame
    {
        public static Subgame Build(Shared s) => s.holder.Add<SelfieSubgame>();
    }
}
