/*
 * Moves the wrestler, the camera and the yolo player off their start positions before Play is
 * clicked. It then checks that one frame later the round start has put them back: the wrestler and
 * yolo at the origin and the camera at (0, 0, −10).
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    // The wrestler's and yolo's code only starts a round and shows the score.
    public class WrestlerYoloTests
    {
        [Fact] public void AWrestlerRoundResetsThePlayerAndTheCamera() => Isolated.Run(Wrestler);
        [Fact] public void AYoloRoundResetsThePlayer() => Isolated.Run(Yolo);

        static void Wrestler()
        {
            var play = new Play("wrestler").Menu();
            var subgame = play.Find<WrestlerSubgame>();
            // The wrestler is reached through the subgame's game object, so the one found is the
            // child of that object.
            var wrestler = subgame.game.GetComponentInChildren<Wrestler>();
            wrestler.transform.position = new Vector3(3, 1, 0);
            subgame.cameraController.transform.position = new Vector3(5, 5, 5);
            play.Do("click Play", "frames 1");
            Assert.Equal(Vector3.zero, wrestler.transform.position);
            Assert.Equal(new Vector3(0, 0, -10), subgame.cameraController.transform.position);
            Assert.Equal("0", subgame.scoreOutput.text);
        }

        static void Yolo()
        {
            var play = new Play("yolo").Menu();
            var yolo = play.Find<YoloSubgame>().game.GetComponentInChildren<Yolo>();
            yolo.transform.position = new Vector3(-2, 4, 0);
            play.Do("click Play", "frames 1");
            Assert.Equal(Vector3.zero, yolo.transform.position);
            Assert.True(play.Find<YoloSubgame>().ingameUI.activeSelf);
        }
    }
}
