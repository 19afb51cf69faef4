using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns one enemy at each spawn point when the level starts and counts in EnemyKilled each of
/// them that has since been destroyed; GameManager reads it for the score and the safe house.
/// </summary>
public class EnemySpawner : MonoBehaviour
{
    public static int EnemyKilled;
    public GameObject enemy;          // the enemy prefab
    public Transform[] spawnPoints;
    List<GameObject> spawned = new List<GameObject>();

    // Use this for initialization
    void Start()
    {
        EnemyKilled = 0;    // static, so it would otherwise carry over from the last level
        foreach (Transform point in spawnPoints)
        {
            spawned.Add(Instantiate(enemy, point.position, point.rotation));
        }
    }

    // Update is called once per frame
    void Update()
    {
        // A destroyed enemy compares equal to null.
        for (int i = spawned.Count - 1; i >= 0; i--)
        {
            if (spawned[i] == null)
            {
                EnemyKilled++;
                spawned.RemoveAt(i);
            }
        }
    }
}
