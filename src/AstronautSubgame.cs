/*
 * Adds time-based scoring and resets to the base round flow: a fresh NewGame resets the assigned
 * astronaut, the meteor spawner and the point counter, while Update earns one point for every four
 * seconds the round runs with the player alive and the menu closed.
 */
using UnityEngine;

public class AstronautSubgame : Subgame
{
    public Astronaut player;
    public MeteorSpawner spawner;

    private float scoreCounter;
    private UIShake scoreShake;

    void Start()
    {
        scoreShake = scoreOutput.GetComponent<UIShake>();
    }

    public override void NewGame()
    {
        if(!isGameRunning)
        {
            Debug.Log("NewGame 1");
            base.NewGame();
            Debug.Log("NewGame 2");

            if (player != null)
            {
                player.Reset();
            }
            Debug.Log("NewGame 3");
            if (spawner != null)
            {
                spawner.Reset();
                Debug.Log("Reset");
            }


            Debug.Log("NewGame E");
            scoreCounter = 0f;
        }
        else
        {
            base.NewGame();
        }
    }

    private void Update()
    {
        if(isGameRunning)
        {
            if(!player.isDead)
            {
                if(!inMenu)
                {
                    // At 0.25 per second the counter reaches 1 after about four seconds; the point
                    // is then added and any overshoot is dropped.
                    scoreCounter += Time.deltaTime * 0.25f;
                    if (scoreCounter >= 1f)
                    {
                        AddScore(1);
                        scoreCounter = 0f;
                    }
                }
            }
        }
    }

    public override void UpdateScore()
    {
        base.UpdateScore();

        if (scoreShake != null && scoreShake.isActiveAndEnabled)
            scoreShake.StartCoroutine(scoreShake.Shake(0.5f));
    }
}
