/*
 * Looks up the scene's Grandma and the score text's shaker on Awake. It resets the Grandma after
 * the base start of a fresh round, and it shakes the score text on each score update while that
 * shaker is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class GrandmaSubgame : Subgame
{
    private UIShake scoreShake;
    private Grandma player;

    public override void Awake()
    {
        scoreShake = scoreOutput.GetComponent<UIShake>();
        player = FindObjectOfType<Grandma>();

        base.Awake();
    }

    public override void UpdateScore()
    {
        base.UpdateScore();

        if (scoreShake != null && scoreShake.isActiveAndEnabled)
            scoreShake.StartCoroutine(scoreShake.Shake(0.5f));
    }

    public override void NewGame()
    {
        if(!isGameRunning)
        {
            base.NewGame();
            if(player != null)
                player.Reset();
        }
        else
        {
            base.NewGame();
        }
    }
}
