/*
 * Builds the astronaut round in code and hands back its Subgame. The camera is pulled back and
 * gets a wobble effect, and a UFO with a beam child sits at y 10. The astronaut gets a physics
 * body with a head, a looping beam sound, and references to the beam, an X target, the wobble and
 * the camera shake. Meteor and capsule objects are made with no parent and moved along -x by
 * MovingObject. They reach a spawner at the right edge as prefabs with chances 70 and 30.
 */
using UnityEngine;

namespace Host
{
    // An astronaut hangs in a UFO's beam: holding pushes it up, meteors and capsules drift in from the right.
    static class AstronautGame
    {
        public static Subgame Build(Shared s)
        {
            var subgame = s.Subgame<AstronautSubgame>(new Color(0.2f, 0.2f, 0.5f), "astronaut-ambient", "astronaut-hit", "astronaut-ufoBeam-stop", "astronaut-pill");
            // Far enough back that the view ends about where the round does (y = -8.5).
            s.camera.transform.position = new Vector3(0, 0, -15);
            var wobbleCamera = s.camera.gameObject.Add<WobbleCamera>();

            var ufo = Make.Obj("Ufo", s.gameRoot, 0, 10, 0);
            ufo.Add<Wobble>();
            // Make.Obj sets world position, so the beam's centre is at y 5 while its height scale
            // is 10: a unit-high extent would span y 0 to 10, up to the UFO.
            var beam = Make.Obj("UfoBeam", ufo.transform, 0, 5, 0).Scale(1, 10, 1);
            Make.Obj("BeamParticles", beam.transform).Add<ParticleSystem>();

            var astronaut = Make.Obj("Astronaut", s.gameRoot);
            var player = astronaut.Add<Astronaut>();
            var beamSound = astronaut.Add<AudioSource>();
            beamSound.clip = Make.Sound("astronaut-ufoBeam").clip;
            beamSound.loop = true;
            var body = Part("Body", astronaut.transform, 0, 1.4f);
            player.forceBone = body.Add<Rigidbody>();
            // Heavy enough that Reset's push of 5000 stays small; boost 200 over mass 10 beats gravity by about 10.
            player.forceBone.mass = 10;
            player.forceBone.drag = 2;
            player.boostStrength = 200;
            // The head's position is world y 1.1, but its scale is local to the body's, so its
            // world height is 0.6 × 1.4 = 0.84.
            Part("Head", body.transform, 1.1f, 0.6f);

            var xTarget = Make.Obj("XTarget", s.gameRoot).Add<XTarget>();
            xTarget.fixPoint = ufo.transform;
            xTarget.focusBone = body.transform;
            player.xTarget = xTarget.transform;
            player.ufoBeam = beam.Add<UfoBeam>();
            player.wobbleEffect = wobbleCamera;
            player.cameraShake = s.camera.GetComponent<CameraShake>();
            subgame.player = player;

            var meteor = Make.Obj("Meteor");
            meteor.Box();
            // Kinematic, so gravity and collisions leave it alone and only MovingObject moves it,
            // at speed 3 along -x.
            meteor.Add<Rigidbody>().isKinematic = true;
            Moving(meteor, 3);
            meteor.Add<RotateObject>().speed = 90;
            meteor.Add<RandomColor>();
            meteor.Add<AstronautProjectile>();
            meteor.Show<MeshRenderer>(new Color(0.5f, 0.5f, 0.5f));

            var capsule = Make.Obj("Capsule").Scale(0.6f, 0.6f, 0.6f);
            capsule.Box(true);
            Moving(capsule, 2);
            capsule.Add<AstronautCapsule>();

            // Just right of the view, as high as the astronaut can go.
            var area = Make.Obj("MeteorSpawner", s.gameRoot, 7, 0, 0).Scale(1, 14, 1);
            // A trigger spanning y -7 to 7, on the same object as the spawner.
            area.Box(true);
            var spawner = area.Add<MeteorSpawner>();
            spawner.spawnTime = 2;
            // Meteors get a scale range of 0.8 to 1.5; the capsule's entry leaves scaleRange
            // unset.
            spawner.spawnPrefabs = new[]
            {
                new MeteorSpawner.SpawnProperties { prefab = Make.Prefab(meteor), chance = 70, scaleRange = new Vector2(0.8f, 1.5f) },
                new MeteorSpawner.SpawnProperties { prefab = Make.Prefab(capsule), chance = 30 },
            };
            subgame.spawner = spawner;
            return subgame;
        }

        // A body part the meteors end the round on.
        static GameObject Part(string name, Transform parent, float y, float height)
        {
            var part = Make.Obj(name, parent, 0, y, 0).Scale(1, height, 1);
            part.tag = "Defeatable";
            part.Box();
            part.Show<MeshRenderer>(Color.white);
            part.Add<CrazyColor>();
            return part;
        }

        static void Moving(GameObject g, float speed)
        {
            var move = g.Add<MovingObject>();
            move.moveDirection = new Vector3(-1, 0, 0);
            move.speed = speed;
        }
    }
}
