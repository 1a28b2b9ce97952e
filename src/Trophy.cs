/*
 * Shows main-menu progress: setting unlockedMinigames redraws the stars and trophy parts and
 * passes the trophy level to the Socket.
 */
using UnityEngine;
using UnityEngine.UI;

public class Trophy : MonoBehaviour
{
	private Socket mainMenuSocket;
	public GameObject trophy;
	public GameObject[] trophyGFXLevels;
	public RectTransform trophyRect;
	public float trophyYPosition = -150;
	public float higherTrophyYPosition = -200;
	public Image[] stars;
	[HideInInspector]
	private int _unlockedMinigames;
	public int unlockedMinigames
	{
		set
		{
			_unlockedMinigames = value;
			OnScoreUpdate(_unlockedMinigames);
		}
		get { return _unlockedMinigames; }
	}

	void Start()
	{
		mainMenuSocket = FindObjectOfType<Socket>();

		foreach (Image star in stars)
			star.fillAmount = 0;
	}

	/// <summary>
	/// Sets the trophy's visuals according to the score.
	/// </summary>
	/// <param name="amount">Player's score.</param>
	private void OnScoreUpdate(int amount)
	{
		foreach (Image star in stars)
			star.fillAmount = 0;

		// Each unlocked minigame adds half a star, so 3 gives stars of 1, 0.5 and 0 and a trophy
		// level of 1. The arrays need room for these indices.
		for (int i = 0; i < amount; i++)
			stars[(int)i / 2].fillAmount += 0.5f;

		int maxItemLevel = (int)amount / 2;

		// From level 2 up, the trophy sits at the higher y position.
		if (maxItemLevel >= 2)
		{
			trophyRect.anchoredPosition = new Vector2(trophyRect.anchoredPosition.x, higherTrophyYPosition);

		}
		else
		{
			trophyRect.anchoredPosition = new Vector3(trophyRect.anchoredPosition.x, trophyYPosition);
		}

		foreach (GameObject trophyGFX in trophyGFXLevels)
		{
			trophyGFX.SetActive(false);
		}

		// Switches on the first maxItemLevel graphics after all of them were hidden.
		for (int i = 0; i < maxItemLevel; i++)
		{
			trophyGFXLevels[i].SetActive(true);

		}

		if (trophy.GetComponent<Animator>())
		{
			trophy.GetComponent<Animator>().enabled = true;
			trophy.GetComponent<Animator>().Play("Highlight");
		}

		mainMenuSocket.UpdateItem(maxItemLevel);
	}
}
