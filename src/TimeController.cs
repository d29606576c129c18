/*
 * Counts whole seconds of play into timebonus and shows the count on the mesh label. In solo
 * endless mode it stops counting and instead stores the current timebonus as the best endless time
 * when the current wave beats, or ties with a lower time, the wave stored under HighWave. Update
 * picks between these two paths each frame.
 */
using UnityEngine;
using UnityEngine.UI;
public class TimeController : Singleton<TimeController>
{
    public Text txtTime;
    public Text mesh;
    public int timebonus = 0;
    /// <summary>
    /// Frame time since the last whole-second tick; it resets to 0 on reaching 1, so any overshoot
    /// is dropped (0.98 + 0.05 = 1.03 becomes 0).
    /// </summary>
    private float sec =0;
    void Start()
    {
        // Special mode shows both labels in red.
        if (ItemManager.isSpecialMode)
        {
            txtTime.color = Color.red;
            mesh.color = Color.red;
        }
        if(txtTime !=null)
        {
            txtTime.text = "Time:";
        }
    }
    
    // Update is called once per frame
    void Update()
    {
        // Solo endless means endless with no four-player, multiplayer or tournament flag; it
        // returns here in every state, so timebonus stays frozen.
        if (GameManager.Instance.endless && !GameManager.Instance.fourPvP && !GameManager.Instance.multiPlayer && !GameManager.Instance.isTournament)
        {
           
            {
                if (GameManager.state == GameManager.State.Playing)
                {
                    SetTimeEndless();
                }
                
                
            }
            return;
        }
       
        if (GameManager.state != GameManager.State.Playing)
        {
            return;
        }
        sec += Time.deltaTime;
        if (sec >= 1)
        {
            sec = 0;
            TimeUp();
        }
    }
 
    void SetTimeEndless()
    {
        // A higher wave always records; an equal wave records only a lower time, e.g. best 90 with
        // timebonus 75 saves 75, but timebonus 95 does not.
        if (LevelManager.Instance.GetWave() > PlayerPrefs.GetInt("HighWave", 0))
        {
            ItemManager.Instance.SetBestTimeEndless(timebonus);
        }
        else
        {
            if (LevelManager.Instance.GetWave() == PlayerPrefs.GetInt("HighWave", 0) && timebonus < ItemManager.Instance.GetBestTimeEndless())
            {
                ItemManager.Instance.SetBestTimeEndless(timebonus);
            }
        }
    }

    void TimeUp()
    {
        timebonus++;
        // The second is counted even when there is no label to show it.
        if (mesh == null)
        {
            return;
        }
        mesh.text = "" + timebonus;
        
    }
}
