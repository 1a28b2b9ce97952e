using UnityEngine;
using Xunit;

namespace Tests
{
    public class PiggycornTests
    {
        [Fact] public void ARoundScoresBonusesAndEndsOutOfView() => Isolated.Run(ARound);

        static void ARound()
        {
            var play = new Play("piggycorn").Menu().Do("click Play", "frames 60");
            var pig = play.Find<Piggycorn>();
            var subgame = play.Find<PiggycornSubgame>();

            // A tap launches: the pig climbs to its launch height and eats the bonuses that fall on it.
            play.Do("tap", "frames 240");
            Assert.Equal(pig.launchedPosition, pig.transform.position);
            Assert.Equal(2, subgame.score);
            Assert.Equal("2", subgame.scoreOutput.text);
            Assert.False(subgame.endScreen.activeSelf);

            // Steering left turns it sideways until it flies out of view, which ends the round.
            play.Do("key A 45", "frames 30");
            Assert.True(pig.transform.position.x < -3.3f);
            Assert.True(subgame.endScreen.activeSelf);
            Assert.Equal("2", subgame.currentScoreOutput.text);
            Assert.DoesNotContain("Error", play.Log);
        }
    }
}
