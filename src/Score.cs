using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The session's score, shown in its HUD text.
/// </summary>
public class Score : Singleton<Score>
{
    public Text txtScore;
    public int score = 0;

    void Start()
    {
        UpdateText();
    }

    public void AddPoint(int point)
    {
        score += point;
        UpdateText();
    }

    void UpdateText()
    {
        if (txtScore != null)
        {
            txtScore.text = score.ToString();
        }
    }
}
