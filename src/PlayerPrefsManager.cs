/*
 * Static cache over Unity PlayerPrefs for the music setting, the high score and a count of tip
 * openings. GetPlayerPrefsData loads all three once and sets isGetData; until then, the getters
 * read PlayerPrefs directly. The high score is held in a wrapper object in memory and saved as a
 * string.
 */
using UnityEngine;
using System.Text;

public class PlayerPrefsManager
{
    private static bool isGetData = false;
    private static int musicOn;
    /// <summary>
    /// Created on the first write. highScore reads 0 while it is still null.
    /// </summary>
    private static CytaVan.CSecureVar<long> se_highScore;
    
    private static long highScore
    {
        get
        {
            if (se_highScore != null)
                return se_highScore.Get();
            
            return 0;
        }

        set
        {
            if (se_highScore == null)
            {
                se_highScore = new CytaVan.CSecureVar<long>();
            }
            se_highScore.Set(value);
        }
    }
    private static int OpenedTipCnt;

    public static void GetPlayerPrefsData()
    {
        if (isGetData == false)
        {
            musicOn = PlayerPrefs.GetInt("MusicOn", 1);
            // The high score is stored as text, so long.Parse throws if the saved string is not a
            // number.
            highScore = long.Parse(PlayerPrefs.GetString("HighScore", "0"));
            OpenedTipCnt = PlayerPrefs.GetInt("IsOpenedTip", 0);
            
            isGetData = true;
        }
    }
    
    public static void SetOpenedTip(bool isOpen)
    {
        // The saved count is reloaded first, so the increment builds on the stored value: a stored
        // 2 becomes 3. With false, the count is written back unchanged.
        OpenedTipCnt = PlayerPrefs.GetInt("IsOpenedTip", 0);

        if (isOpen == true)
            OpenedTipCnt++;
        PlayerPrefs.SetInt("IsOpenedTip", OpenedTipCnt);
    }
    
    public static bool IsOpenedTip()
    {
        // More than two openings counts as opened, so a count of 3 or higher returns true.
        if (isGetData == true)
            return OpenedTipCnt > 2 ? true : false;
        else 
            return PlayerPrefs.GetInt("IsOpenedTip", 0) > 2 ? true : false;
    }
    
    public static void SetHighScore(long score)
    {
        // Only a larger score is saved; equal or lower scores are ignored.
        if (GetHighScore() < score)
        {
            PlayerPrefs.SetString("HighScore", score.ToString());
            highScore = score;
        }
    }
    
    public static long GetHighScore()
    {
        if (isGetData == true)
            return highScore;
        else 
            return long.Parse(PlayerPrefs.GetString("HighScore", "0"));
    }

    public static bool IsOnMusic()
    {
        if (isGetData == true)
            return musicOn == 1 ? true : false;
        else
            return PlayerPrefs.GetInt("MusicOn", 1) == 1 ? true : false;
    }

    public static void SetMusicOn(bool isON)
    {
        // Saved as 1 or 0, matching the default of 1 that GetPlayerPrefsData reads.
        musicOn = isON ? 1 : 0;
        
        PlayerPrefs.SetInt("MusicOn", musicOn);
    }

    public static void RemovePlayerPrefs()
    {
        // Deletes every PlayerPrefs key, not just these three, then reloads the defaults.
        PlayerPrefs.DeleteAll();

        isGetData = false;
        GetPlayerPrefsData();
    }
}
