// The start: plays the "Level" scene built by LevelScene until the victory or the defeat popup shows, printing the waves, the kills, the pickups and the score.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Returns 0 once the victory or defeat popup shows, or 1 when the frame cap is reached first.
    /// </summary>
    public static int Main(string[] args)
    {
        // "lose" plays level 2, whose enemies fire at the ship; a number picks the level.
        int level = args.Length == 0 ? 1 : args[0] == "lose" ? 2 : int.Parse(args[0]);
        // Registering comes first, so the scene and its prefabs exist when Load asks for them.
        LevelScene.Register();
        LevelScene.Load(level);
        Console.WriteLine("Level " + level);

        // power and ship start at -1, so the first frame with an active ship prints it. ship
        // becomes -2 after the ship is lost.
        int wave = 0, power = -1, ship = -1, kills = 0;
        HashSet<Component> alive = new HashSet<Component>();
        // The run lasts at most 60 × 240 = 14400 frames.
        for (int frame = 0; frame < 60 * 240; frame++)
        {
            // The touch is set before Step, so it applies to the same frame.
            LevelScene.Sweep(frame);
            EngineHost.Step();
            float t = frame * EngineHost.FrameTime;
            LevelManager lm = UnityEngine.Object.FindObjectOfType<LevelManager>();
            if (lm != null && lm.GetWave() != wave)
            {
                wave = lm.GetWave();
                // GetWave counts from 1. Wave 2 of level 1 reads "rock:Level1-2", and Substring(5)
                // drops the five-character marker, so it prints "rocks from
                // DataRockWave/Level1-2".
                string name = LevelScene.Waves[level][wave - 1];
                Console.WriteLine(string.Format("{0,6:0.0}s wave {1}/{2}: {3}", t, wave, lm.waveLength, name.StartsWith("rock:") ? "rocks from DataRockWave/" + name.Substring(5) : "enemies from DataEnemy/" + name));
            }
            // FindObjectsOfType returns only active objects, so this gathers every enemy and rock
            // alive this frame.
            foreach (Component c in Targets())
            {
                alive.Add(c);
            }
            // A copy is iterated, because entries are removed inside the loop.
            foreach (Component c in new List<Component>(alive))
            {
                if (!c.gameObject.activeInHierarchy)
                {
                    alive.Remove(c);
                    float hp = c is Enemy ? ((Enemy)c).hp : ((Stone)c).hp;
                    // Only a target that went inactive with hp at 0 or less counts as a kill. One
                    // removed with hp left is dropped silently.
                    if (hp <= 0)
                    {
                        kills++;
                        Console.WriteLine(string.Format("{0,6:0.0}s killed {1} at ({2:0.0}, {3:0.0}), score {4}", t, c is Enemy ? "enemy" : "rock", c.transform.position.x, c.transform.position.y, Singleton<Score>.Instance.score));
                    }
                }
            }
            PlayerController pc = PlayerController.Instance;
            // The ship >= 0 check makes the loss print once. Setting -2 then makes the next branch
            // print again if the ship comes back.
            if (pc != null && !pc.gameObject.activeSelf && ship >= 0)
            {
                Console.WriteLine(string.Format("{0,6:0.0}s ship destroyed by an enemy bullet", t));
                ship = -2;
            }
            if (pc != null && pc.gameObject.activeSelf && (pc.levelBull != power || pc.typeBull != ship))
            {
                // Ship type and power level are printed counting from 1.
                Console.WriteLine(string.Format("{0,6:0.0}s ship {1}, power {2}", t, pc.typeBull + 1, pc.levelBull + 1));
                power = pc.levelBull;
                ship = pc.typeBull;
            }
            GameManager gm = GameManager.Instance;
            // The run ends only when the end state and its popup agree.
            if ((GameManager.state == GameManager.State.Win && gm.VictoryPopup.activeSelf) || (GameManager.state == GameManager.State.GameOver && gm.DefeatPopup.activeSelf))
            {
                Console.WriteLine(string.Format("{0,6:0.0}s {1}: {2} popup shown, {3} killed, score {4}", t, GameManager.state, GameManager.state == GameManager.State.Win ? "victory" : "defeat", kills, Singleton<Score>.Instance.score));
                return 0;
            }
        }
        Console.WriteLine("Frame cap reached in state " + GameManager.state);
        return 1;
    }

    /// <summary>
    /// Yields enemies first, then rocks.
    /// </summary>
    static IEnumerable<Component> Targets()
    {
        foreach (Enemy e in UnityEngine.Object.FindObjectsOfType<Enemy>())
        {
            yield return e;
        }
        foreach (Stone s in UnityEngine.Object.FindObjectsOfType<Stone>())
        {
            yield return s;
        }
    }
}
