/*
 * Finds the scene's Knight, EnemySpawner and the score text's shaker on Awake. A fresh round
 * resets both the Knight and the spawner after the base start, and each score update shakes the
 * score text while the shaker is active.
 */
using UnityEngine;

public class KnightSubgame : Subgame
{
    private Knight player;
    private UIShake scoreShake;
    private EnemySpawner spawner;

    public override void Awake()
    {
        scoreShake = scoreOutput.GetComponent<UIShake>();
        player = FindObjectOfType<Knight>();
        spawner = FindObjectOfType<EnemySpawner>();
        
        base.Awake();
    }

	public override void NewGame()
    {
        if(!isGameRunning)
        {
            base.NewGame();
            
            if(player != null)
                player.Reset();
            if(spawner != null)
                spawner.Reset();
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
