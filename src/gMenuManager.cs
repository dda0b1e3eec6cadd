/*
 * Drives the main menu and level select from saved PlayerPrefs. Start may switch straight to the
 * level list, then marks each button locked or open, shows its stars and totals them. LoadLevel
 * saves the chosen level and loads the game scene only for open levels.
 */
using UnityEngine;
using UnityEngine.UI;

public class gMenuManager : MonoBehaviour
{
    public GameObject screenMenu;
    public GameObject screenLevels;
    public GameObject[] lvlButtons;
    public Sprite[] starsImg;
    public Sprite lvlOpen;
    public Sprite lvlBlock;
    public bool[] levelsOpen;
    public int maxLevel = 0;
    public Text playerStarsText;
    public int playerStars = 0;

	// Use this for initialization
	void Start ()
    {
        InitScreen();
        InitButtons();
	}

    void InitScreen()
    {
        int currentScreen = PlayerPrefs.GetInt("levelScreen", 0);
        if (currentScreen > 0)
        {
            screenMenu.SetActive(false);
            screenLevels.SetActive(true);
            // Clearing the flag means only the next menu load opens on the level list.
            PlayerPrefs.SetInt("levelScreen", 0);
        }
    }

    void InitButtons()
    {
        playerStars = 0;
        for (int i = 0; i < lvlButtons.Length; i++)
        {
            int stars = GetLevelStars(i + 1);
            // Button i maps to level i+1, and it is locked when that level has no saved star count
            // or is beyond maxLevel.
            if (stars == -1 || (i + 1) > maxLevel)
            {
                lvlButtons[i].GetComponent<Image>().sprite = lvlBlock;
                lvlButtons[i].transform.FindChild("stars").gameObject.SetActive(false);
                lvlButtons[i].transform.FindChild("label").gameObject.SetActive(false);
                levelsOpen[i] = false;
            }
            else
            {
                lvlButtons[i].GetComponent<Image>().sprite = lvlOpen;
                // The saved star count indexes starsImg directly, so it must be within that
                // array's length.
                lvlButtons[i].transform.FindChild("stars").GetComponent<Image>().sprite = starsImg[stars];
                levelsOpen[i] = true;
                playerStars += stars;
            }
        }
        playerStarsText.text = playerStars.ToString() + "/" + (maxLevel * 3).ToString();
    }

    int GetLevelStars(int levelID)
    {
        // Level 1 is seeded with 0 stars so it reads as unlocked, while other levels return -1
        // until a value is saved.
        if (levelID == 1 && !PlayerPrefs.HasKey("lvl1"))
        {
            PlayerPrefs.SetInt("lvl1", 0);
        }

        return PlayerPrefs.GetInt("lvl" + levelID.ToString(), -1); 
    }


    public void LoadLevel(int levelID)
    {
        if (levelsOpen[(levelID - 1)] && levelID <= maxLevel)
        {
            PlayerPrefs.SetInt("currentLevel", levelID);
            Application.LoadLevel("game");
        }
    }

}
