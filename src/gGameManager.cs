/*
 * Holds the level's UI screens and saved progress and is reached through the static Instance set
 * in Awake. SetGameState switches screens and sets Time.timeScale for each state; SetPause,
 * SetPlay, SetWin and SetLose call it after handling sound, stars and score. Progress lives in
 * PlayerPrefs: the running total under score, the current level under currentLevel, and the best
 * stars for each level under lvl plus the level number.
 */
using UnityEngine;

using UnityEngine.UI;

public class gGameManager : MonoBehaviour 
{
	public GameObject screenGame;
	public GameObject screenPause;
	public GameObject screenWin;
	public GameObject screenLose;
	
	public Sprite[] starsSprite;
	public Image[] starsImg;
	
	private static gGameManager _instance;
	private GameState gameState;
	public enum GameState { Play, Pause, Win, Lose}
	
	public PlayerInfo playerInfo;
	
	[System.Serializable]
	public class PlayerInfo
	{
		public int score;
		public int stars;
		public int currentLevel;
	}
	
	public static gGameManager Instance { get { return _instance; }	}
	
	void Awake()
    {
		// The last instance to wake becomes Instance, and calls made before this Awake see null.
		_instance = this;
		
		Screen.sleepTimeout = 0;
    }
	
	void Start ()
	{
		Init();
	}
	
	void Init()
	{
		gameState = GameState.Play;
		
		// A missing key defaults to level 1.
		playerInfo.currentLevel = PlayerPrefs.GetInt("currentLevel", 1);
		
		SetGameState(GameState.Play);
		
		playerInfo.score = PlayerPrefs.GetInt("score", 0);
	}
	
	public void SetRestart()
	{
		// Time.timeScale survives a scene load, so it is reset to 1 before leaving a paused or
		// finished level.
		Time.timeScale = 1;
		Application.LoadLevel(Application.loadedLevel);
	}
	
	public void SetMenuScreen()
	{
		Time.timeScale = 1;
		
		Application.LoadLevel("menu");
	}
	
	public void SetLevelScreen()
	{
		Time.timeScale = 1;
		
		PlayerPrefs.SetInt("levelScreen", 1);
		Application.LoadLevel("menu");
	}
	
	public void SetPause()
	{
		GameObject.Find("sndCar").GetComponent<AudioSource>().Pause();
		
		SetGameState(GameState.Pause);
	}
	
	public void SetPlay()
	{
		GameObject.Find("sndCar").GetComponent<AudioSource>().UnPause();
		
		SetGameState(GameState.Play);
	}
	
	public void SetWin(int stars)
	{
		// Fills the first N star images; a count outside 1..3 leaves every image as it was.
		if(stars == 1)
		{
			starsImg[0].sprite = starsSprite[0];
		}
		else if(stars == 2)
		{
			starsImg[0].sprite = starsSprite[0];
			starsImg[1].sprite = starsSprite[1];
		}
		else if(stars == 3)
		{
			starsImg[0].sprite = starsSprite[0];
			starsImg[1].sprite = starsSprite[1];
			starsImg[2].sprite = starsSprite[2];
		}
		
		
		string scoreText = playerInfo.score.ToString();
		screenWin.transform.FindChild("scoreText").GetComponent<Text>().text = scoreText;
		
		Debug.Log(stars);
		
		// The -1 default makes any first result, even 0 stars, count as better and get saved.
		int lastStars = PlayerPrefs.GetInt("lvl" + playerInfo.currentLevel.ToString(), -1);
		if(stars > lastStars)
		{
			PlayerPrefs.SetInt("lvl" + playerInfo.currentLevel.ToString(), stars);
			
			Debug.LogError("save more stars");
		}
		
		// A win opens the next level with 0 stars where it has no record yet, keeping stars won there.
		if(!PlayerPrefs.HasKey("lvl" + (playerInfo.currentLevel + 1).ToString()))
		{
			PlayerPrefs.SetInt("lvl" + (playerInfo.currentLevel + 1).ToString(), 0);
		}
		
		SetGameState(GameState.Win);
	}
	
	public void SetLose()
	{
		// Adds the current score to itself, so a saved 120 becomes 240.
		Instance.AddScore(playerInfo.score);
		
		GameObject.Find("sndCar").GetComponent<AudioSource>().Stop();
		GameObject.Find("sndCrash").GetComponent<AudioSource>().Play();
		
		SetGameState(GameState.Lose);
		
		// Range(0, 2) yields 0 or 1, so an ad shows after half of the losses.
		if(Random.Range(0, 2) == 1)
		{
			GameObject.Find("ADS").GetComponent<TorroRenADS>().ShowNow();
		}
	}
	
	public void AddScore(int addScore)
	{
		playerInfo.score = playerInfo.score + addScore;
		
		PlayerPrefs.SetInt("score", playerInfo.score);
	}
	
	
	public void SetGameState(GameState newGameState)
	{
		gameState = newGameState;
		
		switch(newGameState)
		{
			// Play and Pause leave the win and lose screens untouched.
			case GameState.Play:
				screenGame.SetActive(true);
				screenPause.SetActive(false);
				
				Time.timeScale = 1f;
			break;
			
			case GameState.Pause:
				Time.timeScale = 0f;
				
				screenGame.SetActive(false);
				screenPause.SetActive(true);
			break;
			
			case GameState.Win:
				Time.timeScale = 0f;
				
				screenLose.SetActive(false);
				screenPause.SetActive(false);
				screenWin.SetActive(true);
			break;
			
			case GameState.Lose:
				Time.timeScale = 0f;
				
				screenLose.SetActive(true);
				screenPause.SetActive(false);
				screenWin.SetActive(false);
			break;
		}
	}
	
	public GameState GetGameState()
	{
		return gameState;
	}
}
