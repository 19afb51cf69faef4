// Console host playing the engine's part: it loads the scenes, plays frames of a tenth of a second,
// passes on button presses and prints the level's status once a second.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Starts scene 0, or the scene its argument names; each input line is empty (play a second) or a
/// GameManager button method to send first.
/// </summary>
public static class Program
{
    static void Main(string[] args)
    {
        Scenes.Register();
        Application.LoadLevel(args.Length > 0 ? int.Parse(args[0]) : 0);
        EngineHost.PlayFrame(0);   // loads the scene, so that a button on the first line finds it
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line != "")
            {
                GameObject manager = GameObject.Find("GameManager");
                if (manager != null)
                {
                    manager.SendMessage(line);
                }
                else
                {
                    Debug.LogError("No GameManager in this scene for " + line);
                }
            }
            PlaySecond();
        }
        // Input has ended: play on until the mission ends or 400 seconds have passed.
        for (int second = 0; second < 400; second++)
        {
            int state = Communicator.GetInstance().gameState;
            if (state == 4 || state == 5)
            {
                break;
            }
            PlaySecond();
        }
    }

    static void PlaySecond()
    {
        for (int frame = 0; frame < 10; frame++)
        {
            EngineHost.PlayFrame(0.1f);
        }
        GameObject manager = GameObject.Find("GameManager");
        if (manager == null)
        {
            // Not a level: the names of the objects shown.
            List<string> shown = new List<string>();
            foreach (GameObject g in EngineHost.Objects)
            {
                if (g.activeSelf)
                {
                    shown.Add(g.name);
                }
            }
            Console.WriteLine("scene " + Application.loadedLevel + " | shown: " + string.Join(", ", shown));
            return;
        }
        GameManager game = manager.GetComponent<GameManager>();
        DeathScript player = GameObject.FindGameObjectWithTag("Player").GetComponent<DeathScript>();
        Console.WriteLine("scene " + Application.loadedLevel + " | " + game.timeElapsed.text
            + " | health " + player.currentHealth + " | kills " + EnemySpawner.EnemyKilled
            + " | score " + GameManager.Score + " | gameState " + Communicator.GetInstance().gameState);
    }
}
