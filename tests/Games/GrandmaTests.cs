/*
 * Plays one grandma round. Three taps set the beat and fill the charge bar. Then, each frame,
 * every newly spawned projectile is projected to the lane where it crosses z = 0, and the grandma
 * is clicked left or right into or out of that lane. The seen set makes each projectile steer only
 * once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class GrandmaTests
    {
        [Fact] public void ARoundCatchesBonusesAndEndsWhenTheBarIsEmpty() => Isolated.Run(ARound);

        static void ARound()
        {
            var play = new Play("grandma").Menu().Do("click Play", "frames 60");
            var grandma = play.Find<Grandma>();
            var subgame = play.Find<GrandmaSubgame>();

            // Taps 0.5 s apart set the beat; one more in time fills the bar.
            play.Do("tap", "frames 28", "tap", "frames 28");
            float fill = grandma.chargeBar.fillAmount;
            play.Do("tap");
            Assert.True(grandma.chargeBar.fillAmount > fill);

            // Run under the first two bonuses, then under every malus, out of the way of the rest.
            int lane = 0;
            var seen = new HashSet<GrandmaProjectile>();
            for (int f = 0; f < 6000 && !subgame.endScreen.activeSelf; f++)
            {
                play.Do("frames 1");
                foreach (var p in UnityEngine.Object.FindObjectsOfType<GrandmaProjectile>())
                {
                    if (!seen.Add(p)) continue;
                    Vector3 v = p.GetComponent<Rigidbody>().velocity, at = p.transform.position;
                    // Straight-line extrapolation to z = 0 is x − vx·z/vz, divided by xStep and
                    // rounded to a lane. For example, x = 1, vx = 0.5, z = 4, vz = −2 gives 2,
                    // which is lane 2 when xStep is 1.
                    int target = (int)Math.Round((at.x - v.x * at.z / v.z) / grandma.xStep);
                    bool take = (p.tag == "Bonus") == (subgame.score < 2);
                    // To take a projectile, go to its lane. To dodge, stay put unless it targets
                    // the current lane; then move from lane 1 to lane 0, or otherwise one lane
                    // right.
                    int to = take ? target : target != lane ? lane : lane == 1 ? 0 : lane + 1;
                    for (; lane < to; lane++) play.Do("click Right");
                    for (; lane > to; lane--) play.Do("click Left");
                }
            }
            Assert.True(subgame.endScreen.activeSelf);
            Assert.Equal(2, subgame.score);
            Assert.Equal("2", subgame.currentScoreOutput.text);
        }
    }
}
