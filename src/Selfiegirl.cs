/*
 * Drives the selfie round. Each TakePhoto scores the picture, refills a draining timer bar and
 * respawns photobombs, while Update drains the bar faster as the score rises and ends the round
 * when it empties. The first photo of a round only starts the timer. Each photobomb visible when a
 * photo is taken costs a point; a clean photo earns likes scaled by how full the bar was. Score,
 * audio and round end all go through the SelfieSubgame it finds.
 */
using UnityEngine;
using UnityEngine.UI;

public class Selfiegirl : Player {

    public SpriteRenderer flash;
    public int likesPerPicture = 5;
    public float timerDecreaseSpeed = 0.5f;
    public Image timerBar;
    public Color timerDeathColor;
    public int animationCount = 4;
    public UIColorHighlight scoreHighlight;

    private SelfieSubgame mySubgame;
    private Animator myAnimator;
    private BombSpawner bombSpawner;
    private CameraShake cameraShake;
    private Color timerStartColor;
    private bool firstSelfieMade;
    /// <summary>
    /// Penalty for the current photo: it drops by one for each visible photobomb and is cleared
    /// after it is applied.
    /// </summary>
    private int scorePerPicture = 0;

	private void Awake()
	{
        mySubgame = FindObjectOfType<SelfieSubgame>();
        myAnimator = GetComponent<Animator>();
        bombSpawner = FindObjectOfType<BombSpawner>();
        cameraShake = FindObjectOfType<CameraShake>();
    }

	private void Start()
	{
        myAnimator.CrossFade("Jump", 0.15f);
        SetRandomAnimation(true);
        // The bar's full colour is the subgame's base colour, so as it drains it fades from that
        // toward timerDeathColor.
        timerStartColor = mySubgame.baseColor;
    }

	private void Update()
	{
		if(flash.color != Color.clear)
		{
            // Each frame the flash covers 2*deltaTime of the remaining way to clear, so it fades
            // fast at first and then ever slower.
            flash.color = Color.Lerp(flash.color, Color.clear, Time.deltaTime * 2f);
		}

        if(timerBar != null && firstSelfieMade)
		{
            // Drain per second is timerDecreaseSpeed times 0.5 below 25 points, 0.75 below 50, 1
            // below 100, and score/100 from then on. With the default 0.5, a full bar empties in 4
            // s, about 2.7 s, 2 s, and 1 s at 200 points.
            if (mySubgame.score < 25)
                timerBar.fillAmount -= Time.deltaTime * timerDecreaseSpeed * 0.5f;
            else if (mySubgame.score < 50)
                timerBar.fillAmount -= Time.deltaTime * timerDecreaseSpeed * 0.75f;
            else if (mySubgame.score < 100)
                timerBar.fillAmount -= Time.deltaTime * timerDecreaseSpeed;
            else
                timerBar.fillAmount -= Time.deltaTime * timerDecreaseSpeed * mySubgame.score / 100f;

            // A fillAmount of 1 gives the start colour and 0 gives the death colour; 0.5 lands
            // halfway between them.
            Color lerpedColor = Color.Lerp(timerDeathColor, timerStartColor, timerBar.fillAmount);
            timerBar.color = lerpedColor;
        }

        // The round ends once when the bar empties; the bar then stays still until the next photo.
        if(firstSelfieMade && timerBar.fillAmount <= 0f)
        {
            mySubgame.audioController.StopAllSounds();
            mySubgame.EndGame();
            firstSelfieMade = false;
        }
	}

	public override void Reset()
	{
        if(timerBar != null)
            timerBar.fillAmount = 1f;

        timerBar.color = mySubgame.baseColor;

        scorePerPicture = 0;

        firstSelfieMade = false;

        bombSpawner.Reset();
	}

	public void TakePhoto()
	{
		if(bombSpawner.spawnedBombs.Count > 0)
		{
            foreach (Photobomb photobomb in bombSpawner.spawnedBombs)
            {
                // isVisible is true while any camera renders the bomb, so three bombs in view make
                // scorePerPicture -3.
                if(photobomb.GetComponent<Renderer>().isVisible)
				{
                    scorePerPicture--;
				}
            }
		}

        //first selfie is always a bad one - gotta get the timer running...
        if(!firstSelfieMade)
		{
            firstSelfieMade = true;
		}
        else
        {
            if (scorePerPicture < 0)
            {
                // The negative total goes in as a penalty; the base UpdateScore then lifts a
                // negative score to zero.
                mySubgame.AddScore(scorePerPicture);

                if (cameraShake != null)
                    cameraShake.Shake(0.2f, 0.4f);
                if (scoreHighlight != null)
                    scoreHighlight.Highlight(timerDeathColor);

                // Losing every point through penalties ends the round at once, just as an empty
                // timer does.
                if (mySubgame.score <= 0)
                {
                    mySubgame.audioController.StopAllSounds();
                    mySubgame.EndGame();
                    firstSelfieMade = false;
                }

                scorePerPicture = 0;
                mySubgame.audioController.PlayUI("selfie-explosion");
            }
            else
            {
                // Likes are scaled by the bar and rounded up, so a quicker photo pays more; with 5
                // likes and the bar at 0.42, 5*0.42 = 2.1 gives 3 points.
                float score = Mathf.Ceil(likesPerPicture * timerBar.fillAmount);
                mySubgame.AddScore((int)score);
                mySubgame.audioController.PlayUI("selfie-score-light");
            }
        }

        flash.color = Color.white;
        SetRandomAnimation(true);
        myAnimator.CrossFade("Jump", 0.15f);
        mySubgame.ToggleInstructions(false, 2f);

        // Refilling the bar here restarts the countdown for the next photo, including after the
        // first photo, which only switched the timer on.
        if (timerBar != null)
            timerBar.fillAmount = 1f;

        // The integer Random.Range excludes its upper bound, so this picks sound 1 or 2.
        mySubgame.audioController.Play2D("selfie-camera-" + Random.Range(1, 3), 1f, 1f, false);

        bombSpawner.Reset();
        bombSpawner.SpawnPhotobombs();
    }

    /// <summary>
    /// Picks a pose state Pose01 to Pose0N (the +1 is needed because the integer range excludes its
    /// max). If that pose is already playing on layer 0, the number moves up from 1, down from 4,
    /// or otherwise to the next one. For example, a repeated Pose02 becomes Pose03. The pose is
    /// then fired as a trigger or played directly.
    /// </summary>
    private void SetRandomAnimation(bool setTrigger = false)
    {
        var randomInt = Random.Range(1, animationCount + 1);
        var randomAnim = "Pose0" + randomInt;

        if(myAnimator.GetCurrentAnimatorStateInfo(0).IsName(randomAnim))
		{
            if (randomInt == 1)
                randomInt += Random.Range(1, animationCount);
            else if (randomInt == 4)
                randomInt -= Random.Range(1, animationCount);
            else
                randomInt++;

            randomAnim = "Pose0" + randomInt;
		}
        
        if (setTrigger)
            myAnimator.SetTrigger(randomAnim);
        else
            myAnimator.Play(randomAnim);
    }
}
