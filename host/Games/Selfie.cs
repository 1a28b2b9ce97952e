/*
 * Builds the selfie round. The girl gets a Jump state and four pose states, a flash sprite, a
 * filled timer bar and a highlight on the shared score text, plus a Photo button that calls
 * TakePhoto. A BombSpawner gets one Photobomb and one FlyingPhotobomb, both built by Bomb.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    // The selfie girl poses before the camera; photobombs pop up at the screen's edges, near the lens.
    static class SelfieGame
    {
        public static Subgame Build(Shared s)
        {
            var subgame = s.Subgame<SelfieSubgame>(new Color(0.95f, 0.5f, 0.6f), "selfie-ambient", "selfie-camera-1", "selfie-camera-2", "selfie-score-light",
                "selfie-explosion", "selfie-fuse", "selfie-bombthrow");

            var girl = Make.Obj("Selfiegirl", s.gameRoot, 0, -1.5f, -5);
            girl.Show<MeshRenderer>(new Color(0.9f, 0.7f, 0.6f));
            var animator = girl.Add<Animator>();
            animator.AddState("Jump", 0.3f);
            // Adds states Pose01 to Pose04.
            for (int i = 1; i <= 4; i++) animator.AddState("Pose0" + i, 0);
            var player = girl.Add<Selfiegirl>();
            // At z -9 the flash lies just before the camera at z -10; starting clear, it stays
            // invisible until its colour changes.
            player.flash = Make.Obj("Flash", s.gameRoot, 0, 0, -9).Show<SpriteRenderer>(Color.white);
            player.flash.color = Color.clear;
            player.timerBar = Make.Image("TimerBar", s.ingameUI);
            player.timerBar.type = Image.Type.Filled;
            player.timerDeathColor = new Color(0.9f, 0.1f, 0.1f);
            player.scoreHighlight = s.score.gameObject.Add<UIColorHighlight>();
            Make.Button("Photo", s.ingameUI, player.TakePhoto);

            var spawner = Make.Obj("BombSpawner", s.gameRoot).Add<BombSpawner>();
            spawner.targetCamera = s.camera;
            spawner.photobombs = new[] { Bomb<Photobomb>("Photobomb"), Bomb<FlyingPhotobomb>("FlyingPhotobomb") };
            return subgame;
        }

        // Bombs sit 2 units before the camera, where the view is about 1.3 wide: 0.3 is a fair size.
        static Photobomb Bomb<T>(string name) where T : Photobomb
        {
            var bomb = Make.Obj(name).Scale(0.3f, 0.3f, 0.3f);
            bomb.Show<MeshRenderer>(new Color(0.2f, 0.2f, 0.2f));
            bomb.Box();
            bomb.Add<Rigidbody>().isKinematic = true;
            // The component of type T is both added and returned, so the spawner's array holds
            // each photobomb's script.
            var script = bomb.Add<T>();
            Make.Prefab(bomb);
            return script;
        }
    }
}
