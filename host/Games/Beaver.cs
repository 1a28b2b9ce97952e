using UnityEngine;

namespace Host
{
    static class BeaverGame
    {
        public static Subgame Build(Shared s) => s.holder.Add<BeaverSubgame>();
    }
}
