/*
 * Builds the grandma round: a kinematic grandma with a trigger box, a charge bar, a headbang
 * sprite prefab, and Left and Right buttons that call Navigate with -1 and 1. Bonus and malus
 * prefabs share one particle system and go to two throwers: one at z 12 with bonus chance 40 and
 * one at z 16 with 20. Only the farther thrower is handed to the grandma, as her additional
 * thrower.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    // Grandma headbangs in three lanes, seen from behind; throwers lob bonuses and maluses at the lanes.
    static class GrandmaGame
    {
        public static Subgame Build(Shared s)
        {
            var subgame = s.Subgame<GrandmaSubgame>(new Color(0.8f, 0.4f, 0.7f), "grandma-ambient");
            s.camera.transform.position = new Vector3(0, 2, -10);

            var grandma = Make.Obj("Grandma", s.gameRoot);
            grandma.Box(true).size = new Vector3(1.5f, 2, 1.5f);
            grandma.Add<Rigidbody>().isKinematic = true;
            grandma.Add<Animator>().AddState("Buff", 0.5f);
            grandma.Show<MeshRenderer>(new Color(0.6f, 0.6f, 0.6f));
            var player = grandma.Add<Grandma>();
            player.chargeBar = Make.Image("ChargeBar", s.ingameUI);
            player.chargeBar.type = Image.Type.Filled;
            var headbang = Make.Obj("Headbang");
            headbang.Show<SpriteRenderer>(Color.white);
            headbang.Add<UpfloatingSprite>();
            player.headbangGFX = Make.Prefab(headbang);
            Make.Button("Left", s.ingameUI, () => player.Navigate(-1));
            Make.Button("Right", s.ingameUI, () => player.Navigate(1));

            var particles = Make.Obj("DestroyParticles");
            var ps = particles.Add<ParticleSystem>();
            ps.loop = false;
            // A one-shot burst: no loop, with duration and start lifetime both 0.3.
            ps.duration = ps.startLifetime = 0.3f;
            particles.Add<ParticleSystemAutoDestroy>();
            Make.Prefab(particles);
            var bonus = Projectile("Bonus", new Color(1, 0.85f, 0.2f), ps);
            var malus = Projectile("Malus", new Color(0.3f, 0.3f, 0.3f), ps);

            // Throwers stand far behind the lanes and lob at them; the ground below catches misses.
            var thrower = Make.Obj("Thrower", s.gameRoot, 0, 1, 12).Add<ProjectileThrower>();
            thrower.bonusChance = 40;
            thrower.bonusProjectiles = new[] { bonus };
            thrower.malusProjectiles = new[] { malus };
            var extra = Make.Obj("AdditionalThrower", s.gameRoot, 0, 1, 16).Add<ProjectileThrower>();
            extra.bonusChance = 20;
            extra.bonusProjectiles = new[] { bonus };
            extra.malusProjectiles = new[] { malus };
            player.additionalThrower = extra;
            // A solid box at y -1.5, 30 wide and 40 deep around z 5, so it covers z -15 to 25,
            // under both throwers.
            Make.Obj("Ground", s.gameRoot, 0, -1.5f, 5).Scale(30, 1, 40).Box();
            return subgame;
        }

        static GameObject Projectile(string tag, Color color, ParticleSystem particles)
        {
            var p = Make.Obj(tag).Scale(0.6f, 0.6f, 0.6f);
            // The tag is the name, Bonus or Malus, so the two prefabs differ by tag as well as
            // colour.
            p.tag = tag;
            p.Box();
            // Unlike the grandma's, this body is not kinematic, so gravity pulls it down.
            p.Add<Rigidbody>();
            p.Show<MeshRenderer>(color);
            p.Add<GrandmaProjectile>().destroyParticles = particles;
            return Make.Prefab(p);
        }
    }
}
