/*
 * Builds the beaver round around a beaver with a 1.5 by 1.5 trigger. The beaver holds the water,
 * the background renderer, the rain, a held-wood child that starts inactive, and the pug supply
 * unit. The pug unit gets a wood prefab with a rigid body and a filled charge bar in the in-game
 * UI. Bush and tree prefabs go to a foreground spawner and to a tree controller with two lanes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    // The beaver's dam, seen from the front: a pug sweeps over the beaver and drops wood on a tap.
    static class BeaverGame
    {
        public static Subgame Build(Shared s)
        {
            var subgame = s.Subgame<BeaverSubgame>(new Color(0.55f, 0.35f, 0.2f), "beaver-ambient", "beaver-build", "beaver-spawn-wood", "beaver-score");

            // z 15 puts it behind everything else built here, which all sits at z 5 or nearer.
            var background = Make.Obj("Background", s.gameRoot, 0, 0, 15).Scale(20, 30);
            var water = Make.Obj("Water", s.gameRoot, 0, -4, -1).Scale(8, 2);  // starts below deathY -2.5
            water.Show<MeshRenderer>(new Color(0.2f, 0.4f, 0.8f));

            // The beaver sits under the middle of the pug's sweep (y 2.9, x -2.6..2.6 at z 0).
            var beaverObject = Make.Obj("Beaver", s.gameRoot, 0, -1, 0);
            beaverObject.Box2D(true).size = new Vector2(1.5f, 1.5f);
            var beaver = beaverObject.Add<Beaver>();
            beaver.water = water.transform;
            // Show returns the renderer it adds, so the beaver keeps the background's MeshRenderer
            // rather than its GameObject.
            beaver.background = background.Show<MeshRenderer>(new Color(0.5f, 0.7f, 0.9f));
            beaver.rain = Make.Obj("Rain", s.gameRoot, 0, 6, 0);
            beaver.wood = Make.Obj("HeldWood", beaverObject.transform, 0, -0.5f, 0);
            // Inactive from the start; nothing in this builder turns it on.
            beaver.wood.SetActive(false);
            var visuals = Make.Obj("Visuals", beaverObject.transform, 0, -1, 0);
            visuals.Show<SpriteRenderer>(new Color(0.5f, 0.3f, 0.1f));
            visuals.Add<Animator>().AddState("Plant", 0.5f, new StateMachineBehaviour[] { new BeaverToggleWood() });

            var wood = Make.Obj("Wood").Scale(1.2f, 0.4f);
            wood.Box2D();
            wood.Add<Rigidbody>();
            wood.Add<Wood>();
            wood.Show<SpriteRenderer>(new Color(0.6f, 0.4f, 0.2f));

            var pugParent = Make.Obj("PugSupply", s.gameRoot);
            var pug = Make.Obj("Pug", pugParent.transform);
            pug.Show<SpriteRenderer>(new Color(0.9f, 0.8f, 0.6f));
            var pugAnimator = pug.Add<Animator>();
            pugAnimator.AddState("Idle", 0);
            pugAnimator.AddState("Drop", 0.3f, null, "DropWood");
            var unit = pug.Add<PugSupplyUnit>();
            unit.woodPrefab = Make.Prefab(wood);
            unit.chargeBar = Make.Image("ChargeBar", s.ingameUI);
            unit.chargeBar.type = Image.Type.Filled;
            unit.chargeBar.gameObject.Add<UIShake>();
            beaver.pugSupplyUnit = unit;

            var bush = Make.Obj("Bush");
            bush.Show<SpriteRenderer>(new Color(0.2f, 0.5f, 0.2f));
            bush.Add<ForegroundScroller>();
            var foreground = Make.Obj("Foreground", s.gameRoot).Add<ForegroundSpawner>();
            foreground.targetCamera = s.camera;
            foreground.foregroundElements = new[] { Make.Prefab(bush) };

            var tree = Make.Obj("Tree").Scale(1, 3);
            tree.Show<SpriteRenderer>(Color.white);
            tree.Add<TreeScroller>();
            var trees = Make.Obj("Trees", s.gameRoot).Add<TreeController>();
            // Make.Prefab gives back a GameObject, and the controller takes the TreeScroller on
            // it.
            trees.treePrefab = Make.Prefab(tree).GetComponent<TreeScroller>();
            trees.treeLaneStartPositions = new Transform[2];
            // Two lanes: i 0 is TreeLane1 at x -4 with green 0.6, and i 1 is TreeLane2 at x 4 with
            // green 0.4, both at y 6, z 5.
            for (int i = 0; i < 2; i++)
            {
                var lane = Make.Obj("TreeLane" + (i + 1), trees.transform, i == 0 ? -4 : 4, 6, 5);
                lane.Add<TreeLane>().tint = new Color(0.3f, 0.6f - i * 0.2f, 0.3f);
                trees.treeLaneStartPositions[i] = lane.transform;
            }
            return subgame;
        }
    }
}
