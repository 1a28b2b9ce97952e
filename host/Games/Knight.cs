/*
 * Builds the knight round seen from straight above: a kinematic knight with an indicator and
 * animated visuals, and a solid field whose EnemySpawner gets one enemy prefab with a trigger box.
 */
using UnityEngine;

namespace Host
{
    // The knight's field, seen from above: the knight charges the way its indicator points.
    static class KnightGame
    {
        public static Subgame Build(Shared s)
        {
            var subgame = s.Subgame<KnightSubgame>(new Color(0.75f, 0.2f, 0.2f), "knight-ambient");
            s.camera.transform.position = new Vector3(0, 20, 0);
            // Pitching 90 degrees about x turns the camera's view from +z to -y, down onto the
            // field.
            s.camera.transform.rotation = Quaternion.Euler(90, 0, 0);

            var knight = Make.Obj("Knight", s.gameRoot);
            knight.Box();
            knight.Add<Rigidbody>().isKinematic = true;
            var player = knight.Add<Knight>();
            player.indicator = Make.Obj("Indicator", knight.transform);
            player.visuals = Make.Obj("Visuals", knight.transform);
            player.visuals.Add<Animator>();
            player.visuals.Show<MeshRenderer>(new Color(0.5f, 0.5f, 0.5f));

            var enemy = Make.Obj("Enemy").Scale(1.5f, 1.5f, 1.5f);
            enemy.Box(true);
            enemy.Show<MeshRenderer>(new Color(0.2f, 0.7f, 0.2f));
            // Scale 24 × 1 × 14 makes the field's box cover x -12 to 12 and z -7 to 7 around the
            // origin.
            var field = Make.Obj("EnemyField", s.gameRoot).Scale(24, 1, 14);
            field.Box();
            field.Add<EnemySpawner>().enemyPrefabs = new[] { Make.Prefab(enemy) };
            return subgame;
        }
    }
}
