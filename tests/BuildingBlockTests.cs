/*
 * Builds small scenes by hand inside Engine.Build and steps the engine frame by frame with
 * Engine.Frame. Each scene checks one behaviour: platforms recycled ahead of a running player,
 * CustomInput forwarding presses and actions, a deadzone ending a knight round, hiding or
 * destroying what leaves the view, a parallax layer, a scrolling texture offset, RotateTowards and
 * a countdown Timer. The locals assigned inside the build lambdas are the handles the checks read
 * after the frames have run. Only Deadzone starts from the knight game through Play and adds its
 * objects once the round is running.
 */
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // The building blocks that no game's scene holds, each in a small scene of its own.
    public class BuildingBlockTests
    {
        [Fact] public void APlatformBehindThePlayerMovesPastTheRightmostOne() => Isolated.Run(PlatformMoves);
        [Fact] public void CustomInputSendsTheFingerAndTheActionsToThePlayer() => Isolated.Run(Input);
        [Fact] public void TheDeadzoneEndsTheRoundOfWhatFallsBelowIt() => Isolated.Run(Deadzone);
        [Fact] public void WhatLeavesTheViewBehindThePlayerIsHiddenOrDestroyed() => Isolated.Run(Invisible);
        [Fact] public void AParallaxLayerWrapsAheadAndScrollsWithTheCamera() => Isolated.Run(Parallax);
        [Fact] public void ATextureOffsetScrollsWhileTheTargetMovesAndWraps() => Isolated.Run(TextureOffset);
        [Fact] public void RotateTowardsLooksAtOrTurnsToTheTarget() => Isolated.Run(Rotate);
        [Fact] public void ATimerCountsDownOnceStartedAndResets() => Isolated.Run(Countdown);

        /// <summary>
        /// Each call to Engine.Frame advances the scene by exactly one frame.
        /// </summary>
        static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Frame(); }

        /// <summary>
        /// Places the new object at world x and y with z left at 0.
        /// </summary>
        static GameObject Obj(string name, float x = 0, float y = 0) { var g = new GameObject(name); g.transform.position = new Vector3(x, y, 0); return g; }

        /// <summary>
        /// Records, in order, each message the player gets. The handlers are private, so entries in
        /// heard show they were reached by name.
        /// </summary>
        class Recorder : Player
        {
            public readonly List<string> heard = new List<string>();
            void Jump(bool down) => heard.Add("Jump " + down);
            void Duck() => heard.Add("Duck");
            void OnEnableInput(bool on) => heard.Add("Input " + on);
        }

        static void PlatformMoves()
        {
            var platforms = new List<Platform>();
            Transform runner = null, cam = null;
            GameObject stone = null;
            Engine.Build(() =>
            {
                cam = Obj("Camera").AddComponent<Camera>().transform;
                runner = Obj("Player").AddComponent<Player>().transform;
                stone = Engine.Asset(Obj("Stone"));
            });
            // Three platforms, as a scene (re)load places them.
            void Place() => Engine.Build(() =>
            {
                foreach (var x in new[] { 0f, 8f, 16f })
                {
                    var p = Obj("Platform", x);
                    p.AddComponent<BoxCollider>();
                    p.AddComponent<MeshRenderer>();
                    var spawner = p.AddComponent<ObjectSpawner>();
                    spawner.spawnObject = stone;
                    spawner.spawnRandom = false;
                    platforms.Add(p.AddComponent<Platform>());
                }
            });
            Place();
            // Width comes from the x scale around the centre: a platform at 8 with scale 4 spans 6
            // to 10.
            float Left(Platform p) => p.transform.position.x - p.transform.localScale.x / 2;
            float Right(Platform p) => p.transform.position.x + p.transform.localScale.x / 2;

            // The player runs right with the camera; each platform that moves goes past the rightmost
            // one, and a gap wider than 4 gets a stone in its middle. Then the platforms are loaded
            // again and the player starts over.
            for (int load = 0; load < 2; load++)
            {
                if (load == 1)
                {
                    // A frame runs between destroying the old platforms and placing new ones, and
                    // the runner returns to the origin, so the second load starts as fresh as the
                    // first.
                    foreach (var p in platforms) Object.Destroy(p.gameObject);
                    Frames(1);
                    platforms.Clear();
                    runner.position = Vector3.zero;
                    Place();
                }
                int wide = 0;
                for (int f = 0; f < 300; f++)
                {
                    // Positions are taken before the frame, so a platform counts as moved only if
                    // its x changed during this frame.
                    var before = platforms.Select(p => p.transform.position.x).ToArray();
                    // The runner moves 0.5 per frame with the camera 10 behind it, so 300 frames
                    // carry it 150 units to the right.
                    runner.position += Vector3.right * 0.5f;
                    cam.position = runner.position + new Vector3(0, 0, -10);
                    Frames(1);
                    foreach (var p in platforms.Where((p, i) => p.transform.position.x != before[i]))
                    {
                        // The gap is measured from the moved platform's left end to the furthest
                        // right end of the others. For example, if the rightmost ends at 18 and
                        // the moved one begins at 23, the gap is 5, which is over 4, so a stone
                        // must sit at 20.5 within 0.01.
                        float gap = Left(p) - platforms.Where(o => o != p).Max(Right);
                        Assert.InRange(gap, 1, 8);
                        Assert.InRange(p.transform.localScale.x, 2, 5);
                        if (gap <= 4) continue;
                        wide++;
                        var stones = Object.FindObjectsOfType<Transform>().Where(t => t.name == "Stone(Clone)");
                        Assert.Contains(stones, t => Mathf.Abs(t.position.x - (Left(p) - gap / 2)) < 0.01f);
                    }
                }
                // Both loads must see more wide gaps than there are platforms (three), which
                // checks that recycling keeps working after a reload.
                Assert.True(wide > platforms.Count, "each platform has moved past a wide gap more than once");
            }
        }

        static void Input()
        {
            Recorder player = null;
            CustomInput input = null;
            Engine.Build(() =>
            {
                new GameObject("EventSystem").AddComponent<EventSystem>();
                player = Obj("Player").AddComponent<Recorder>();
                input = Obj("Input").AddComponent<CustomInput>();
                input.player = player;
                input.onScreenInput = "Jump";
                input.onFirstAction = "Duck";
                input.onSecondAction = "";
                input.firstActionButton = Obj("Duck").AddComponent<Button>();
                input.secondActionButton = Obj("Second").AddComponent<Button>();
            });
            // Enabling input is the first thing the player hears. After that, the entries follow
            // mouse presses and releases, Space, mouse button 1 and the Duck button's click across
            // the frames below.
            input.EnableInput(true);
            Engine.SetMouse(0, true);
            Frames(2);
            Engine.SetMouse(0, false);
            Engine.SetMouse(1, true);
            Engine.SetKey(KeyCode.Space, true);
            Frames(1);
            input.firstActionButton.onClick.Invoke();
            // With the host reporting the pointer over UI, the last mouse press adds nothing: the
            // expected list ends at the second Duck.
            Engine.pointerOverUI = true;
            Engine.SetMouse(0, true);
            Frames(1);
            Assert.Equal(new[] { "Input True", "Jump True", "Jump True", "Jump False", "Duck", "Duck" }, player.heard);
            // The second action is left empty, and its button ends up inactive.
            Assert.False(input.secondActionButton.gameObject.activeSelf);
        }

        static void Deadzone()
        {
            var play = new Play("knight").Menu().Do("click Play", "frames 10");
            var root = Obj("Falling", 0, 0);
            var child = Obj("Part");
            child.transform.parent = root.transform;
            child.AddComponent<Rigidbody>();
            var zone = child.AddComponent<Deadzone>();
            // The deadzone sits on a child with a Rigidbody, with its y limit at -3 and its timer
            // switched off.
            zone.deadZone = -3;
            zone.activateTimer = false;
            play.Do("frames 30");
            // After 30 frames the falling object still exists and no end screen shows. After 20
            // more, the whole root "Falling" is gone, not just the child holding the deadzone, and
            // the round has ended.
            Assert.NotNull(GameObject.Find("Falling"));
            Assert.False(play.Find<KnightSubgame>().endScreen.activeSelf);
            play.Do("frames 20");
            Assert.Null(GameObject.Find("Falling"));
            Assert.True(play.Find<KnightSubgame>().endScreen.activeSelf);
        }

        static void Invisible()
        {
            GameObject hide = null, destroy = null, ahead = null, edge = null, around = null;
            Engine.Build(() =>
            {
                Obj("Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
                Obj("Player", 2).AddComponent<Player>();
                hide = Obj("Hide");
                destroy = Obj("Destroy");
                ahead = Obj("Ahead");
                edge = Obj("Edge");
                edge.transform.localScale = new Vector3(4, 1, 1);
                around = Obj("Around");
                around.transform.localScale = new Vector3(50, 50, 50);
                foreach (var g in new[] { hide, destroy, ahead, edge, around })
                {
                    g.AddComponent<SpriteRenderer>();
                    g.AddComponent<DisableOnInvisible>().destroyOnInvisible = g == destroy;
                }
            });
            // One frame runs while every object is at the origin in front of the camera, before
            // any is moved out of view.
            Frames(1);
            // Hide and Destroy are moved behind the player at x 2 and out of view; only the one
            // flagged destroyOnInvisible is destroyed. Ahead leaves the view on the player's far
            // side and stays active.
            hide.transform.position = destroy.transform.position = new Vector3(-20, 0, 0);
            ahead.transform.position = new Vector3(20, 0, 0);
            // The view is 6.5 wide here: the edge's centre is out of it, its right end still in it.
            edge.transform.position = new Vector3(-4.5f, 0, 0);
            // Around is a 50-unit box centred on the camera itself, so its corners lie both in
            // front of and behind the camera. The box still counts as seen and stays active.
            around.transform.position = new Vector3(0, 0, -10);
            Frames(1);
            Assert.False(hide.activeSelf);
            Assert.True(destroy == null);
            Assert.True(ahead.activeSelf);
            Assert.True(edge.activeSelf);
            Assert.True(around.activeSelf);
        }

        static void Parallax()
        {
            Transform cam = null;
            ParallaxElement layer = null;
            Engine.Build(() =>
            {
                cam = Obj("Menu Camera").transform;
                cam.gameObject.AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
                // The layer starts at x -30 with a width of 10. After one frame it sits at x 0, in
                // line with the camera. Then one unit of camera movement to the right moves it to
                // -0.1.
                var g = Obj("Layer", -30);
                g.transform.localScale = new Vector3(10, 1, 1);
                layer = g.AddComponent<ParallaxElement>();
                layer.background = g.AddComponent<SpriteRenderer>();
                layer.backgroundCount = 3;
                layer.scrollSpeed = 6;
            });
            Frames(1);
            Assert.Equal(0f, layer.transform.position.x);
            cam.position += Vector3.right;
            Frames(1);
            Assert.Equal(-0.1f, layer.transform.position.x, 4);
        }

        static void TextureOffset()
        {
            Transform target = null;
            Renderer renderer = null;
            Engine.Build(() =>
            {
                target = Obj("Target").transform;
                var g = Obj("Sky");
                renderer = g.AddComponent<MeshRenderer>();
                renderer.sharedMaterial = new Material();
                var offset = g.AddComponent<ParallaxTextureOffset>();
                offset.target = target;
                offset.scrollSpeed = 6;
                offset.sortingOrder = -5;
            });
            // Five frames without movement leave the offset at 0, and the script's sortingOrder
            // has been applied to the renderer.
            Frames(5);
            Assert.Equal(0f, renderer.sharedMaterial.GetTextureOffset("_MainTex").x);
            Assert.Equal(-5, renderer.sortingOrder);
            // Each unit the target moves adds 0.1 to the offset. Five units give 0.5, and ten give
            // 1.0, which shows as 0 again, so the offset wraps at 1.
            for (int i = 0; i < 5; i++) { target.position += Vector3.right; Frames(1); }
            Assert.Equal(0.5f, renderer.sharedMaterial.GetTextureOffset("_MainTex").x, 4);
            for (int i = 0; i < 5; i++) { target.position += Vector3.right; Frames(1); }
            Assert.Equal(0f, renderer.sharedMaterial.GetTextureOffset("_MainTex").x, 4);
        }

        static void Rotate()
        {
            RotateTowards look = null, turn = null;
            Transform target = null;
            Engine.Build(() =>
            {
                target = Obj("Target", 10).transform;
                // The target lies at x 10 and is turned 90 degrees about y, so both its position
                // seen from the origin and its own forward point along +x.
                target.rotation = Quaternion.Euler(0, 90, 0);
                look = Obj("Look").AddComponent<RotateTowards>();
                turn = Obj("Turn").AddComponent<RotateTowards>();
                look.target = turn.target = target;
                // The chained assignment enables rotation on both objects but sets useLookAt only
                // on look. Turn therefore rotates at speed 60 and gets only part of the way in the
                // first frame, finishing in the second.
                look.allowRotate = turn.allowRotate = look.useLookAt = true;
                turn.speed = 60;
            });
            Frames(1);
            Assert.Equal(1f, look.transform.forward.x, 4);
            Assert.InRange(turn.transform.forward.x, 0.5f, 0.95f);
            Frames(1);
            Assert.Equal(1f, turn.transform.forward.x, 4);
        }

        static void Countdown()
        {
            Timer timer = null;
            Image image = null;
            Engine.Build(() =>
            {
                var g = Obj("Timer");
                image = g.AddComponent<Image>();
                timer = g.AddComponent<Timer>();
                timer.maxTime = 3;
            });
            // An unstarted timer leaves the fill full for 30 frames.
            Frames(30);
            Assert.Equal(1f, image.fillAmount);
            timer.StartStop(true);
            // From 3, sixty frames bring the time down to 2, and the fill follows as time over
            // maximum: 2 / 3.
            Frames(60);
            Assert.Equal(2f, timer.currentTime, 2);
            Assert.Equal(2f / 3, image.fillAmount, 2);
            Assert.Equal(Image.FillMethod.Radial360, image.fillMethod);
            // Reset sets the fill back to full straight away, without a frame running.
            timer.Reset();
            Assert.Equal(1f, image.fillAmount);
        }
    }
}
