using UnityEngine;

namespace Host
{
    static class AstronautGame
    {
        public static Subgame Build(Shared s) => s.holder.Add<AstronautSubgame>();
    }
}
