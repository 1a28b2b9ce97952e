/*
 * Finds the scene's Yolo and the score text's shaker on Awake. It resets the Yolo after the base
 * start of a fresh round, and it shakes the score text on each score update while that shaker is
 * active.
 */
using UnityEngine;
using UnityEngine.UI;

public class YoloSubgame : Subgame
{
    private Yolo player;
    private UIShake scoreShake;

    public override void Awake()
    {
        player = FindObjectOfType<Yolo>();
        scoreShake = scoreOutput.GetComponent<UIShake>();

        base.Awake();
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

    public override void UpdateScore()
    {
        base.UpdateScore();

        if (scoreShake != null && scoreShake.isActiveAndEnabled)
            scoreShake.StartCoroutine(scoreShake.Shake(0.5f));
    }
}
