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
            Assert.Equal(0, subgame.score);

            // The points at which `show` names the photobombs in view, on the screen as they come in.
            string[] InView()
            {
                int from = play.Log.Length;
                play.Do("show");
                var points = play.Log.Substring(from).Split('\n').Where(l => l.Contains("Photobomb(Clone) at ")).Select(l => l.Split(" at ")[1].Trim()).ToArray();
                Assert.All(points.SelectMany(p => p.Split(' ')), v => Assert.InRange(float.Parse(v, System.Globalization.CultureInfo.InvariantCulture), 0f, 1f));
                return points;
            }

            // Tap every photobomb away as it shows; a photo with none in it scores by the full bar.
            for (int f = 0; f < 300 && spawner.spawnedBombs.Count > 0; f++)
            {
                var at = InView().FirstOrDefault();
                play.Do(at == null ? "frames 1" : "tap " + at);
            }
            play.Do("click Photo");
            Assert.Equal(5, subgame.score);

            // Each photobomb in the next photo costs a point.
            for (int f = 0; f < 120 && InView().Length == 0; f++) play.Do("frames 1");
            int inView = InView().Length;
            play.Do("click Photo");
            Assert.Equal(5 - inView, subgame.score);

            // The timer bar runs out without another photo.
            play.Do("frames 300");
            Assert.True(subgame.endScreen.activeSelf);
            Assert.Equal((5 - inView).ToString(), subgame.currentScoreOutput.text);

            // The end screen's sounds play after the round.
            play.Do("click RewardButton", "frames 1");
            Assert.Contains(play.Find<AudioController>().GetComponentsInChildren<AudioSource>(), s => s.clip.name == "menu-click" && s.isPlaying);
        }
    }
}
