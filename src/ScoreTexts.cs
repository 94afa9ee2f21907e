/*
 * Shows the level's score, rescued squirrels, coins and zombies killed, each as a label plus a
 * shadow copy. UpdateText sets the values directly. On the complete screen, Update instead counts
 * them up one after another: zombies, squirrels, coins, then the final score. It plays a coin
 * sound while counting and moves the buttons into place after the coins.
 */
using UnityEngine;

public class ScoreTexts:MonoBehaviour 
{
	public Controllers controllers;
	public TextMesh scoreText;
	public TextMesh scoreTextShadow;
	public TextMesh squirrelsText;
	public TextMesh squirrelsTextShadow;
	public TextMesh coinsText;
	public TextMesh coinsTextShadow;
	public TextMesh zombiesText;
	public TextMesh zombiesTextShadow;

	string COINS_COLLECTED = "COINS COLLECTED:";
	string COINS_COLLECTED_SHADOW = "coins collected:";
	string SCORE = "SCORE:";
	string SCORE_SHADOW ="score:";
	string RESCUED_SUIRRELS = "RESCUED SQUIRRELS:";
	string RESCUED_SUIRRELS_SHADOW = "rescued squirrels:";
	string ZOMBIES_KILLED = "ZOMBIES KILLED:";
	string ZOMBIES_KILLED_SHADOW = "zombies killed:";

	float counterTime = 0f;
	bool sequenceDisplayedScore = false;
	bool sequenceDisplayedSquirrels = false;
	bool sequenceDisplayedCoins = false;
	bool sequenceDisplayedZombies = false;
	public bool isCompleteScreen = false;
	public Transform buttons;
	int scoreMultiplier = 11;

	int GetFinalScore()
	{
		// The final score is zombies killed times 11 times squirrels rescued, plus coins times
		// zombies: 10 zombies, 3 squirrels and 5 coins give 330 + 50 = 380. With no squirrels
		// rescued, only the coin part remains.
		return (controllers.gameModel.score*scoreMultiplier)*controllers.gameModel.squirrelsRescued+(controllers.gameModel.coinsCollected*controllers.gameModel.score);
	}

	void SetScoreText()
	{
		int finalScore = GetFinalScore();
		scoreText.text = SCORE+finalScore;
		scoreTextShadow.text = SCORE_SHADOW+finalScore;
	}

	void SetZombiesKilledText()
	{
		int zombiesKilled = controllers.gameModel.score;
		zombiesText.text = ZOMBIES_KILLED+zombiesKilled;
		zombiesTextShadow.text = ZOMBIES_KILLED_SHADOW+zombiesKilled;
	}

	void SetRescuedSquirrelsText()
	{
		int squirrels;
		// On a completed level, the squirrels still remaining are counted in the text, though
		// GetFinalScore uses only squirrelsRescued.
		if(controllers.gameModel.levelComplete)
		{
			squirrels = (controllers.gameModel.squirrelsRescued+controllers.gameModel.squirrelsRemaining);
		}
		else
		{
			squirrels = controllers.gameModel.squirrelsRescued;
		}
		squirrelsText.text = RESCUED_SUIRRELS+squirrels;
		squirrelsTextShadow.text = RESCUED_SUIRRELS_SHADOW+squirrels;
	}
	
	void SetCoinsText()
	{
	
		if(coinsText)
		{
			int coins = controllers.gameModel.coinsCollected;
			coinsText.text = COINS_COLLECTED+coins;
			coinsTextShadow.text = COINS_COLLECTED_SHADOW+coins;
		}
	}

	public void UpdateText()
	{
		SetScoreText();
		SetRescuedSquirrelsText();
		SetCoinsText();
	}
	
	public void PlayCoinsSound()
	{
		// A new sound starts only once the previous one ends, so the per-frame calls during
		// counting do not stack.
		if(!audio.isPlaying)
		{
			audio.PlayOneShot(SoundsRegistry.GetRandomCoinSound());
		}
	}

	public void Update()
	{
		if(isCompleteScreen)
		{
			// In every phase the counter grows by 5 per second plus twice the current target per
			// second, so each phase ends in under half a second: a target of 10 grows at 25 per
			// second and is passed after 0.4 seconds. A target of 0 is passed on the first frame.
			counterTime+=Time.deltaTime * 5f;
	
			if(!sequenceDisplayedZombies)
			{
				scoreText.text = string.Empty;
				scoreTextShadow.text = string.Empty;
				PlayCoinsSound();
				zombiesText.text = ZOMBIES_KILLED+((int)counterTime);
				zombiesTextShadow.text = ZOMBIES_KILLED_SHADOW+((int)counterTime);
				
				counterTime+=Time.deltaTime * controllers.gameModel.score * 2f;
				if(counterTime>controllers.gameModel.score)
				{
					SetZombiesKilledText();
					sequenceDisplayedZombies = true;
					counterTime = 0f;

				}	
			}
			else if(!sequenceDisplayedSquirrels)
			{
				PlayCoinsSound();
				squirrelsText.text = RESCUED_SUIRRELS+((int)counterTime);
				squirrelsTextShadow.text = RESCUED_SUIRRELS_SHADOW+((int)counterTime);
				
				counterTime+=Time.deltaTime * controllers.gameModel.squirrelsRescued * 2f;
				if(counterTime>controllers.gameModel.squirrelsRescued)
				{
					SetRescuedSquirrelsText();
					sequenceDisplayedSquirrels = true;
					counterTime = 0f;

				}	
			}
			else if(!sequenceDisplayedCoins)
			{
				PlayCoinsSound();
				coinsText.text = COINS_COLLECTED+((int)counterTime);
				coinsTextShadow.text = COINS_COLLECTED_SHADOW+((int)counterTime);
				
				counterTime+=Time.deltaTime * controllers.gameModel.coinsCollected*2f;
				if(counterTime>controllers.gameModel.coinsCollected)
				{
					SetCoinsText();
					sequenceDisplayedCoins = true;
					// The buttons move to local y 0 once the coin count finishes, while the final
					// score is still counting.
					buttons.localPosition = Utils.SetY(buttons.localPosition, 0f);
					counterTime = 0f;
				}	
			}
			else if(!sequenceDisplayedScore)
			{
				PlayCoinsSound();
				// Unlike the other phases, the counter is advanced before the text is set, so the
				// shown value already includes this frame.
				counterTime+=Time.deltaTime * GetFinalScore()*2f;
				scoreText.text = SCORE+((int)counterTime);
				scoreTextShadow.text = SCORE_SHADOW+((int)counterTime);
				if(counterTime>GetFinalScore())
				{
					SetScoreText();
					sequenceDisplayedScore = true;
					counterTime = 0f;
				}	
			}
		}
	}

	public void Start()
	{
		// Clears the labels that Update fills in later; the zombie labels are overwritten from the
		// first counting frame.
		if(isCompleteScreen)
		{
			scoreText.text = string.Empty;
			scoreTextShadow.text = string.Empty;
			coinsText.text = string.Empty;
			coinsTextShadow.text = string.Empty;
			squirrelsText.text = string.Empty;
			squirrelsTextShadow.text = string.Empty;
		}
	}
}
