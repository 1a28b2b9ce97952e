/*
 * Uses a player assigned in the Inspector and resets it after the base start of a fresh round.
 * Score updates celebrate only on multiples of ten.
 */
using UnityEngine;

public class PiggycornSubgame : Subgame {

    public Piggycorn player;
    private UIShake scoreShake;

    private void Start()
    {
        scoreShake = scoreOutput.GetComponent<UIShake>();
    }

    public override void UpdateScore()
    {
        base.UpdateScore();

        // Only scores that land on a multiple of ten shake the text and play the reward sound; for
        // example 20 triggers them and 21 does not.
        if (score % 10 == 0)
        {
            if (scoreShake != null && scoreShake.isActiveAndEnabled)
                scoreShake.StartCoroutine(scoreShake.Shake(0.5f));
            
            audioController.Play2D("scored-reward", 1f, 1f, false);
        }
    }

    public override void NewGame()
    {
        if (!isGameRunning)
        {
            base.NewGame();
            if (player != null)
                player.Reset();
        }
        else
        {
            base.NewGame();
        }
    }
}
