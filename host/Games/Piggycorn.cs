using UnityEngine;

namespace Host
{
    static class PiggycornGame
    {
        public static Subgame Build(Shared s) => s.holder.Add<PiggycornSubgame>();
    }
}
