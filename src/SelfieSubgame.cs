/*
 * Looks up the scene's Selfiegirl and the score text's shaker on Awake. It resets the Selfiegirl
 * after the base start of a fresh round and shakes the score text on each score update.
 */
using UnityEngine;

public class SelfieSubgame : Subgame
{
    private UIShake scoreShake;
    private Selfiegirl player;

    public override void Awake()
    {
        scoreShake = scoreOutput.GetComponent<UIShake>();
        player = FindObjectOfType<Selfiegirl>();

        base.Awake();
    }

    public override void NewGame()
    {
        if (!isGameRunning)
        {
            base.NewGame();
            player.Reset();
        }
        else
        {
            base.NewGame();
        }
    }

    public override void UpdateScore()
    {
        base.UpdateScore();

        if (scoreShake != null)
            scoreShake.StartCoroutine(scoreShake.Shake(0.5f));
    }
}
