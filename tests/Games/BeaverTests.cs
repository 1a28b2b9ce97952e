using System;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BeaverTests
    {
        [Fact] public void ARoundScoresDeliveredWoodAndEndsInRisingWater() => Isolated.Run(ARound);

        static void ARound()
        {
            var play = new Play("beaver").Menu().Do("click Play", "frames 1");
            var beaver = play.Find<Beaver>();
            var pug = play.Find<PugSupplyUnit>();
            var subgame = play.Find<BeaverSubgame>();

            // Tap with a full bar while the pug is over the beaver: each log lands on it.
            for (int n = 1; n <= 3; n++)
            {
                while (pug.chargeBar.fillAmount < 1 || Math.Abs(pug.transform.position.x - beaver.transform.position.x) > 0.5f) play.Do("frames 1");
                play.Do("tap", "frames 90");
                Assert.Equal(n, subgame.score);
            }
            Assert.False(subgame.endScreen.activeSelf);

            // Then the water rises past deathY and ends the round.
            for (int i = 0; i < 1200 && !subgame.endScreen.activeSelf; i++) play.Do("frames 1");
            Assert.True(subgame.endScreen.activeSelf);
            Assert.True(beaver.water.position.y > beaver.deathY);
            Assert.Equal("3", subgame.currentScoreOutput.text);
            Assert.DoesNotContain("Error", play.Log);
        }
    }
}
