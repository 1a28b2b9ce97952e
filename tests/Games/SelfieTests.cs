using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SelfieTests
    {
        [Fact] public void ARoundScoresACleanPhotoAndEndsWhenTheTimerRunsOut() => Isolated.Run(ARound);

        static void ARound()
        {
            var play = new Play("selfie").Menu().Do("click Play", "frames 60", "click Photo");
            var subgame = play.Find<SelfieSubgame>();
            var spawner = play.Find<BombSpawner>();
            var camera = play.Find<Camera>();
            Photobomb InView() => spawner.spawnedBombs.FirstOrDefault(b => b.GetComponent<Renderer>().isVisible);
            Assert.Equal(0, subgame.score);

            // Tap every photobomb away as it shows; a photo with none in it scores by the full bar.
            for (int f = 0; f < 300 && spawner.spawnedBombs.Count > 0; f++)
            {
                var bomb = InView();
                if (bomb == null) { play.Do("frames 1"); continue; }
                var at = camera.WorldToViewportPoint(bomb.transform.position);
                play.Do(FormattableString.Invariant($"tap {at.x} {at.y}"));
            }
            play.Do("click Photo");
            Assert.Equal(5, subgame.score);

            // Each photobomb in the next photo costs a point.
            for (int f = 0; f < 120 && InView() == null; f++) play.Do("frames 1");
            int inView = spawner.spawnedBombs.Count(b => b.GetComponent<Renderer>().isVisible);
            play.Do("click Photo");
            Assert.Equal(5 - inView, subgame.score);

            // The timer bar runs out without another photo.
            play.Do("frames 300");
            Assert.True(subgame.endScreen.activeSelf);
            Assert.Equal((5 - inView).ToString(), subgame.currentScoreOutput.text);
        }
    }
}
