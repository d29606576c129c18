/*
 * Loads and saves the player's record as PlayerPrefs integers. A key that is not stored yet keeps
 * the default of a fresh PlayerData, except sound and music, which default to on. The two flags
 * are stored as 1 or 0, and SaveData writes every key before calling PlayerPrefs.Save.
 */
using UnityEngine;

/// <summary>
/// Reads and writes the player's record in PlayerPrefs.
/// </summary>
public class Data
{
    public static Data Instance = new Data();

    public PlayerData LoadData()
    {
        PlayerData player = new PlayerData();
        player.score = PlayerPrefs.GetInt("PlayerScore", player.score);
        player.level = PlayerPrefs.GetInt("PlayerLevel", player.level);
        player.backupLevel = PlayerPrefs.GetInt("PlayerBackupLevel", player.backupLevel);
        player.coin = PlayerPrefs.GetInt("PlayerCoin", player.coin);
        player.sound = PlayerPrefs.GetInt("PlayerSound", 1) == 1;
        player.music = PlayerPrefs.GetInt("PlayerMusic", 1) == 1;
        return player;
    }

    public void SaveData(PlayerData player)
    {
        PlayerPrefs.SetInt("PlayerScore", player.score);
        PlayerPrefs.SetInt("PlayerLevel", player.level);
        PlayerPrefs.SetInt("PlayerBackupLevel", player.backupLevel);
        PlayerPrefs.SetInt("PlayerCoin", player.coin);
        PlayerPrefs.SetInt("PlayerSound", player.sound ? 1 : 0);
        PlayerPrefs.SetInt("PlayerMusic", player.music ? 1 : 0);
        PlayerPrefs.Save();
    }
}
