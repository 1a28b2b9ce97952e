/*
 * Plays a knight round through Charge, which waits for the knight's indicator to line up with the
 * enemy clone and then taps. RoundTests reuses Charge to play knight rounds, so after a miss it
 * must leave the round ended.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class KnightTests
    {
        [Fact] public void ARoundScoresAHitAndEndsOutOfView() => Isolated.Run(ARound);

        /// <summary>
        /// Angle in degrees between the two directions, from the arccos of the dot product of their
        /// unit vectors.
        /// </summary>
        static double Angle(Vector3 a, Vector3 b) => System.Math.Acos(Vector3.Dot(a.normalized, b.normalized)) * 180 / System.Math.PI;

        // Waits until the indicator points at the enemy (or away from it), then taps and lets the knight run.
        internal static void Charge(Play play, bool hit)
        {
            var knight = play.Find<Knight>();
            var enemy = GameObject.Find("Enemy(Clone)").transform;
            for (int i = 0; i < 300; i++)
            {
                double angle = Angle(knight.indicator.transform.forward, enemy.position - knight.transform.position);
                // A hit waits for under 12 degrees and a miss for over 150; after 300 frames it
                // taps anyway.
                if (hit ? angle < 12 : angle > 150) break;
                play.Do("frames 1");
            }
            play.Do("tap", "frames 120");
            // After a miss, frames step until the end screen shows, at most 600; after a hit the
            // loop never runs.
            for (int i = 0; i < 600 && !hit && !play.Find<KnightSubgame>().endScreen.activeSelf; i++) play.Do("frames 1");
        }

        static void ARound()
        {
            var play = new Play("knight").Menu().Do("click Play", "frames 60");
            var subgame = play.Find<KnightSubgame>();

            Charge(play, hit: true);
            Assert.Equal(1, subgame.score);
            Assert.NotNull(GameObject.Find("Enemy(Clone)"));

            Charge(play, hit: false);
            Assert.True(subgame.endScreen.activeSelf);
            Assert.Equal("1", subgame.currentScoreOutput.text);
        }
    }
}
