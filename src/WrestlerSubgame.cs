/*
 * Looks up the scene's Wrestler and the score text's shaker on Awake and writes the starting score
 * on Start. A fresh round resets both the Wrestler and the camera controller, and each score
 * update shakes the score text.
 */
using UnityEngine;
using UnityEngine.UI;

public class WrestlerSubgame : Subgame
{
    private UIShake scoreShake;
    private Wrestler player;

    public override void Awake()
    {
        player = FindObjectOfType<Wrestler>();
        scoreShake = scoreOutput.GetComponent<UIShake>();

        base.Awake();
    }

    void Start ()
    {
        if (scoreOutput)
        {
            scoreOutput.text = score.ToString();
        }
    }

    public override void NewGame()
    {
        if(!isGameRunning)
        {
            base.NewGame();
            player.Reset();
            cameraController.Reset();
        }
        else
        {
            base.NewGame();
        }
    }

    public override void UpdateScore()
    {
        base.UpdateScore();

        if (scoreShake != null && scoreShake.isActiveAndEnabled)
            scoreShake.StartCoroutine(scoreShake.Shake(0.5f));
    }
}
