using System;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class KnightTests
    {
        [Fact] public void ARoundScoresAHitAndEndsOutOfView() => Isolated.Run(ARound);

        static double Angle(Vector3 a, Vector3 b) => System.Math.Acos(Vector3.Dot(a.normalized, b.normalized)) * 180 / System.Math.PI;

        static void ARound()
        {
            var play = new Play("knight").Menu().Do("click Play", "frames 60");
            var knight = play.Find<Knight>();
            var subgame = play.Find<KnightSubgame>();

            // Tap when the indicator points at the enemy.
            var enemy = GameObject.Find("Enemy(Clone)").transform;
            var indicator = knight.indicator.transform;
            for (int i = 0; i < 200 && Angle(indicator.forward, enemy.position - knight.transform.position) > 12; i++) play.Do("frames 1");
            play.Do("tap", "frames 120");
            Assert.Equal(1, subgame.score);
            Assert.True(GameObject.Find("Enemy(Clone)") != null);

            // A charge the wrong way runs out of view and ends the round.
            enemy = GameObject.Find("Enemy(Clone)").transform;
            while (Angle(indicator.forward, enemy.position - knight.transform.position) < 150) play.Do("frames 1");
            play.Do("tap", "frames 240");
            Assert.True(subgame.endScreen.activeSelf);
            Assert.Equal("1", subgame.currentScoreOutput.text);
        }
    }
}
