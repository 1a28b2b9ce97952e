using UnityEngine;

namespace Host
{
    // The wrestler's and yolo's code only starts a round and shows the score: each has its player and nothing more.
    static class WrestlerGame
    {
        public static Subgame Build(Shared s)
        {
            var subgame = s.Subgame<WrestlerSubgame>(new Color(0.9f, 0.6f, 0.1f), "wrestler-ambient");
            Make.Obj("Wrestler", s.gameRoot).Add<Wrestler>();
            return subgame;
        }
    }

    static class YoloGame
    {
        public static Subgame Build(Shared s)
        {
            var subgame = s.Subgame<YoloSubgame>(new Color(0.3f, 0.8f, 0.9f), "yolo-ambient");
            Make.Obj("Yolo", s.gameRoot).Add<Yolo>();
            return subgame;
        }
    }
}
