/*
 * Looks up the scene's Beaver and the score text's shaker on Awake and writes the starting score
 * on Start. A fresh round resets the Beaver, and each score update shakes the score text and plays
 * the "beaver-score" sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class BeaverSubgame : Subgame
{
    private UIShake scoreShake;
    private Beaver player;

    public override void Awake()
    {
        player = FindObjectOfType<Beaver>();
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
        // During a running round the base NewGame only closes the menu and end screen, so the
        // Beaver is left as it is.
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

        if (scoreShake != null && scoreShake.isActiveAndEnabled)
            scoreShake.StartCoroutine(scoreShake.Shake(0.5f));

        audioController.PlayUI("beaver-score");
    }
}
