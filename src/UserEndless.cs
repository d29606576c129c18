/*
 * Serializable record of one user's id, name, score, wave, seconds and country.
 */
using UnityEngine;
[System.Serializable]
public class UserEndless
{
    public string id;
    public string name;
    public int score;
    public int hightWave;
    public int Second;
    public string idCountry;
}
