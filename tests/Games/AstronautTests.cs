/*
 * Plays one astronaut round through a scripted Play session, run in a fresh load by Isolated.Run.
 * It checks the force bone's rise and fall, one capsule catch and the fall that ends the round. It
 * also checks the end screen, the play counter and the log.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class AstronautTests
    {
        [Fact] public void ARoundCatchesACapsuleAndEndsInAFall() => Isolated.Run(ARound);

        static void ARound()
        {
            var play = new Play("astronaut").Menu().Do("click Play", "frames 60");
            var astronaut = play.Find<Astronaut>();
            var subgame = play.Find<AstronautSubgame>();
            var bone = astronaut.forceBone.transform;

            // Holding rises, letting go falls.
            play.Do("hold 10");
            float top = bone.position.y;
            Assert.True(top > 0.2f);
            play.Do("frames 30");
            Assert.True(bone.position.y < top);

            // Hold only while below the first capsule, until it is caught: 5 points.
            var capsule = play.Find<AstronautCapsule>().transform;
            // The loop ends once the capsule object is destroyed, which Unity's overloaded !=
            // reports as null, or after 600 frames. The cap keeps a missed catch from hanging the
            // test; the score assertion fails instead.
            for (int i = 0; i < 600 && capsule != null; i++)
                play.Do(bone.position.y < capsule.position.y ? "hold 1" : "frames 1");
            Assert.False(astronaut.isDead);
            Assert.Equal(5, subgame.score);
            Assert.False(subgame.endScreen.activeSelf);

            // Letting go falls below the bottom, which ends the round.
            play.Do("frames 120");
            Assert.True(bone.position.y < astronaut.inputDeathzone.x);
            Assert.True(subgame.endScreen.activeSelf);
            Assert.Equal("5", subgame.currentScoreOutput.text);
            Assert.Equal(1, PlayFab.PlayFabClientAPI.GlobalCounter("increaseGlobalPlayCount"));
            Assert.DoesNotContain("Error", play.Log);
        }
    }
}
