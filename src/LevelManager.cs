/*
 * Builds and runs the waves of a level one after another. Awake finds the title text objects and,
 * in campaign or event mode, loads the first wave; endless play starts instead through
 * StartEndless or StartFromSaveWave. Each wave prefab is loaded from Resources under a name built
 * from the mode, level and wave index, then instantiated inactive into checkWave. Update shows the
 * wave title, and Show activates the wave two seconds later. Once the wave object is destroyed,
 * Update advances waveIndex and builds the next wave after one second, until waveIndex reaches
 * waveLength and the state becomes WaitWin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelManager : SingletonGame<LevelManager>
{
    GameObject checkWave;
    GameObject wave;
    public int waveLength;
    public int level;
    int waveIndex;
    bool waveShown;
    public GameObject titleWave;
    bool startCheckNull;
    public bool endless;
    public bool multiPlayer;
    public bool fourPlayer;
    int waveNum;
    int coutWave;
    float sec;

    int timeInWave;

    public bool isEvent;
    public string[] levelEvent;

    public bool isTournament;

    private void Awake()
    {
        // Child 0 is the wave title. The "ROUND" label is its child 0, or its child 1 when child 0
        // has no TextMesh, and the wave number is written on the title's own TextMesh.
        titleWave = transform.GetChild(0).gameObject;
        startGamePlayeing = Time.realtimeSinceStartup;
        roundText = titleWave.transform.GetChild(0).GetComponent<TextMesh>();
        if (roundText == null)
        {
            roundText = titleWave.transform.GetChild(1).GetComponent<TextMesh>();
        }
        if (roundText != null)
        {
            roundText.text = "ROUND";
        }
        waveText = titleWave.GetComponent<TextMesh>();
        // Four-player mode fixes the count at 49 waves and builds none here, so Update stays idle
        // until a CreateEndless call sets startCheckNull.
        if (fourPlayer)
        {
            waveLength = 49;
            return;
        }
        if (!endless)
            Create();
    }

    public void StartEndless()
    {
        CreateEndless(false);
    }

    public void StartFromSaveWave()
    {
        // The saved wave is one-based and waveIndex zero-based, so SaveWave 5 resumes at index 4.
        waveIndex = PlayerPrefs.GetInt("SaveWave") - 1;
        CreateEndless(true);
    }

    float lastStartFireTime;

    void Update()
    {
        // After any win or lose state no wave is shown or built.
        if (GameManager.state == GameManager.State.Win || GameManager.state == GameManager.State.Lose || GameManager.state == GameManager.State.WinMulti
             || GameManager.state == GameManager.State.LoseMulti || GameManager.state == GameManager.State.Win4Pvp || GameManager.state == GameManager.State.Lose4PvP)
        {
            return;
        }
        // startCheckNull is false until the first wave has been built, so a null checkWave before
        // that is not counted as a cleared wave.
        if(!startCheckNull)
        {
            return;
        }
        // A destroyed wave compares equal to null. The waveShown flag makes sure the title is shown
        // only once per wave.
        if (checkWave != null)
        {
            if (!waveShown)
            {
                ShowWave();
            }
        }
        else
        {
            if (waveShown)
            {
                waveIndex++;
                waveShown = false;
                // Clearing the last wave ends the level instead of building another; with
                // waveLength 10, clearing index 9 makes waveIndex 10 and sets WaitWin.
                if (waveIndex == waveLength)
                {
                    GameManager.state = GameManager.State.WaitWin;
                    return;
                }
                // During the one-second wait checkWave is still null and waveShown is false, so
                // Update does nothing until the new wave exists.
                StartCoroutine(CreateWave());
            }
        }
    }

    TextMesh roundText;
    TextMesh waveText;

    float startGamePlayeing;

    public void CreateEndless(bool fromLastSave = false)
    {
        if (fromLastSave)
        {
            // A resumed run reuses the saved map choice. Every later wave comes through CreateWave
            // with fromLastSave false, so waveNum is drawn again from 0–3 for each wave (the upper
            // bound of Random.Range is exclusive).
            waveNum = PlayerPrefs.GetInt("SaveNumOfWave");
        }
        else
        {
            waveNum = Random.Range(0, 4);
        }
        // Every ten waves move to the next block of four maps, and waveNum (0–3) picks one map in
        // the block. For example, waveIndex = 23 gives 2*4+5+waveNum, which is 13–16.
        int map = (waveIndex / 10) * 4 + 5 + waveNum;
        // Every tenth wave uses a boss map. For example, index 9 gives map 4 and prefab "Level4-10",
        // with boss index 1.
        if (((waveIndex + 1) % 10) == 0)
        {
            map = 4 * ((waveIndex / 10) + 1);
            NameBossView.Instance.Show((map / 4), 1);
        }
        // The suffix is the wave's place in its block of ten, 1 to 10; for example waveIndex 23
        // with waveNum 2 loads "Level15-4".
        wave = Resources.Load("Level" + map + "-" + ((waveIndex % 10) + 1)) as GameObject;
        checkWave = Instantiate(wave, Vector3.zero, wave.transform.rotation);
        // ConfigEndless receives the zero-based wave index. The wave stays inactive until Show
        // turns it on after the title.
        checkWave.GetComponent<ConfigEndless>().IsEndLess(waveIndex);
        checkWave.SetActive(false);
        startCheckNull = true;
        // coutWave is the one-based number that GetWave returns, and the endless save runs once
        // for each wave built.
        coutWave = waveIndex + 1;
        GameManager.Instance.SaveEndless();
    }

    public int GetWave()
    {
        return coutWave;
    }

    public int GetNumOfWave()
    {
        return waveNum;
    }

    void Create()
    {
        // coutWave is one-based, so it equals waveLength only on the last wave.
        coutWave = waveIndex + 1;
        if (!isEvent)
        {
            if (GameContext.Instance.isTutorial)
            {
                if (coutWave == waveLength)
                {
                    wave = Resources.Load("DataBossCampaign/LevelBossTutorial") as GameObject;
                }
                else
                {
                    wave = Resources.Load("LevelTutorial-" + coutWave) as GameObject;
                }
                if (coutWave == waveLength)
                {
                    NameBossView.Instance.Show((level / 4), GameManager.difficultLevelCampaign + 1);
                }
            }
            else
            {

                // The last wave of a level divisible by 4, above 10 and not 72, loads a boss
                // prefab whose suffix is the campaign difficulty plus one; level 20 at difficulty
                // 0 loads "DataBossCampaign/LevelBoss20-1". Every other wave loads
                // "Level<level>-<wave>".
                if (coutWave == waveLength && level % 4 == 0 && level != 72 && level >10)
                {
                    wave = Resources.Load("DataBossCampaign/LevelBoss" + level + "-" + (GameManager.difficultLevelCampaign + 1)) as GameObject;
                }
                else
                {
                    wave = Resources.Load("Level" + level + "-" + (waveIndex + 1)) as GameObject;
                }
                // The boss name is shown on the last wave of any level divisible by 4, also for
                // level 72 and for levels up to 8, which load a regular prefab.
                if (coutWave == waveLength && level % 4 == 0)
                {
                    NameBossView.Instance.Show((level / 4), GameManager.difficultLevelCampaign + 1);
                }
            }
            checkWave = Instantiate(wave, Vector3.zero, wave.transform.rotation);
            if (level == 72 && waveIndex > 2)
            {
                // Level 72 passes waveIndex*1000 from the fourth wave onward (waveIndex > 2).
                checkWave.GetComponent<ConfigEndless>().IsEndLess(waveIndex * 1000);
            }
            else if (level >= 52 && GameManager.Instance.GetGameMode() != GamePlayMode.Campaign)
            {
                // The argument falls as waves advance: index 0 passes 10 and index 3 passes 7.
                checkWave.GetComponent<ConfigEndless>().IsEndLess(10-waveIndex);
            }
            checkWave.SetActive(false);
            startCheckNull = true;
        }
        else
        {
            // In event mode, levelEvent[waveIndex] names that wave. The last entry must parse as an
            // integer, or int.Parse throws.
            if (coutWave == waveLength)
            {
                // Event boss levels from 40 to 72 load the "-3" prefab and show boss variant 2;
                // others load "-2" and show variant 3. An entry of "48" loads "LevelBoss48-3" and
                // calls Show(12, 2).
                if (int.Parse(levelEvent[waveIndex]) <= 72 && int.Parse(levelEvent[waveIndex]) >= 40)
                {
                    wave = Resources.Load("DataBossCampaign/LevelBoss" + levelEvent[waveIndex] + "-3") as GameObject;
                    NameBossView.Instance.Show((int.Parse(levelEvent[waveIndex]) / 4), 2);
                }
                else
                {
                    wave = Resources.Load("DataBossCampaign/LevelBoss" + levelEvent[waveIndex] + "-2") as GameObject;
                    NameBossView.Instance.Show((int.Parse(levelEvent[waveIndex]) / 4), 3);

                }

            }
            else
            {
                // The entry is appended to "Level" as it stands, so it has to carry the rest of
                // the prefab name.
                wave = Resources.Load("Level" + levelEvent[waveIndex]) as GameObject;
            }
            checkWave = Instantiate(wave, Vector3.zero, wave.transform.rotation);
            checkWave.SetActive(false);
            startCheckNull = true;
        }
    }

    IEnumerator CreateWave()
    {
        // One-second pause between a cleared wave and the next one.
        yield return new WaitForSeconds(1f);
        // Four-player games build their waves the same way as endless ones.
        if (endless || fourPlayer)
            CreateEndless();
        else
            Create();
    }

    void ShowWave()
    {
        if (endless || fourPlayer)
        {
            // Endless and four-player show only the wave number; other modes show it out of the
            // total, such as "3/10".
            waveText.text = "" + (waveIndex + 1);
        }
        else
        {
            waveText.text = (waveIndex + 1) + "/" + waveLength;
        }
        waveShown = true;
        titleWave.SetActive(true);
        // Show runs by name after two seconds, while the title is on screen.
        Invoke("Show", 2f);
    }

    void Show()
    {
        // The title is hidden and the wave is turned on; Update advances only when this wave
        // object is later destroyed.
        titleWave.SetActive(false);
        checkWave.SetActive(true);
    }
}
