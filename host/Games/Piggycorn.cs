using UnityEngine;

namespace Host
{
    // The piggycorn's sky, seen from the front: the pig climbs from the ground and bonuses and maluses scroll down to it.
    static class PiggycornGame
    {
        public static Subgame Build(Shared s)
        {
            var subgame = s.Subgame<PiggycornSubgame>(new Color(0.95f, 0.5f, 0.7f), "piggycorn-ambient", "pig-start", "pig-eat", "pig-fart1", "pig-fart2");

            // The camera sees x in -3.2..3.2 and y in -5.8..5.8; the pig starts at y -4 and climbs to 0.
            var sky = Make.Obj("Background", s.gameRoot, 0, 0, 5).Scale(7, 12);
            sky.Show<MeshRenderer>(new Color(0.5f, 0.8f, 1f));
            sky.Add<PiggycornBackground>().scrollSpeed = 0.1f;
            var clouds = Make.Obj("Clouds", s.gameRoot, 0, 3, 4);
            clouds.Show<MeshRenderer>(Color.white);
            clouds.Add<global::PiggycornGame.ParallaxTextureOffset>();
            var ground = Make.Obj("Ground", s.gameRoot, 0, -5.5f).Scale(7, 1);
            ground.Show<MeshRenderer>(new Color(0.3f, 0.7f, 0.2f));
            ground.Add<PiggycornGround>();

            var pig = Make.Obj("Piggycorn", s.gameRoot);
            pig.Box2D();
            pig.Add<Rigidbody>().isKinematic = true;
            var model = Make.Obj("Model", pig.transform);
            model.Show<SkinnedMeshRenderer>(new Color(1f, 0.6f, 0.8f));
            var animator = model.Add<Animator>();
            animator.AddState("Spawn", 0.5f);
            animator.AddState("Buff", 0.3f);
            var player = pig.Add<Piggycorn>();
            player.bonusParticles = Make.Obj("BonusParticles", pig.transform).Add<ParticleSystem>();
            player.bonusParticles.playOnAwake = false;
            player.tailParticles = Make.Obj("TailParticles", pig.transform).Add<ParticleSystem>();
            player.tailParticles.playOnAwake = false;
            subgame.player = player;
            pig.transform.position = new Vector3(0, -4, 0);

            // Items appear just above the view and scroll down to the pig in about a second.
            var area = Make.Obj("Spawner", s.gameRoot, 0, 7);
            area.Box2D(true).size = new Vector2(5, 1);
            var spawner = area.Add<PiggycornSpawner>();
            spawner.spawnTime = 0.5f;
            spawner.spawnPrefabs = new[] { Item("Bonus", 75, new Color(1f, 0.9f, 0.2f)), Item("Malus", 25, new Color(0.4f, 0.3f, 0.2f)) };

            // A steer button turns the pig until the finger lifts (the next tap).
            Make.Button("SteerLeft", s.ingameUI, () => player.Navigate(1));
            Make.Button("SteerRight", s.ingameUI, () => player.Navigate(-1));
            return subgame;
        }

        static PiggycornSpawner.SpawnProperties Item(string tag, int chance, Color color)
        {
            var item = Make.Obj(tag);
            item.tag = tag;
            item.Box2D(true);
            item.Show<MeshRenderer>(color);
            item.Add<PiggycornScroller>().scrollSpeed = 6;
            return new PiggycornSpawner.SpawnProperties { prefab = Make.Prefab(item), chance = chance, randomRotation = false };
        }
    }
}
