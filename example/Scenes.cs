// The scenes 0 to 3 as the editor's scene files would hold them, built in code for the engine
// stand-in; the example program and the tests both load them.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Registers one builder for each scene index: boot, main menu and two levels.
/// </summary>
public static class Scenes
{
    // GameManager's objects that a level starts with hidden: end screen, pause menu, instruction
    // screen and stars.
    static readonly string[] hidden = { "secondaryCanvas", "MissionFailedText", "missionCompletedText",
        "NextlevelButton", "missionEndTime", "missionStars3", "missionStars2", "missionStars1",
        "missionStars0", "pauseMenu", "InstructionScreen", "InstrEXit", "damage_1" };

    public static void Register()
    {
        EngineHost.SceneBuilders[0] = Boot;
        EngineHost.SceneBuilders[1] = MainMenu;
        EngineHost.SceneBuilders[2] = Level;
        EngineHost.SceneBuilders[3] = Level;
    }

    static void Ads()
    {
        new GameObject("Ads") { tag = "adsObject" }.AddComponent<AdService>();
    }

    static void Boot()
    {
        Ads();
        new GameObject("BootStrap").AddComponent<BootStrapScript>();
    }

    static void MainMenu()
    {
        GameObject menu = new GameObject("MainMenu");
        menu.SetActive(false);
        DisableAndEnable logo = new GameObject("Logo").AddComponent<DisableAndEnable>();
        logo.delay = 2;
        logo.nextObject = menu;
    }

    static void Level()
    {
        Ads();
        GameObject player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<SphereCollider>().radius = 2;   // an enemy stopping 2.3 away touches it
        DeathScript death = player.AddComponent<DeathScript>();
        death.bloodScr = new GameObject("bloodScr");
        death.bloodPar = new GameObject("bloodPar").transform;

        // The prefab stays hidden; EnemySpawner's clones are active.
        GameObject enemy = new GameObject("Enemy") { tag = "enemy" };
        enemy.AddComponent<Enemy_AI>();
        enemy.AddComponent<UnityEngine.AI.NavMeshAgent>().speed = 2;
        enemy.AddComponent<Animator>();
        enemy.AddComponent<Rigidbody>();
        enemy.AddComponent<SphereCollider>();
        enemy.SetActive(false);
        EnemySpawner spawner = new GameObject("EnemySpawner").AddComponent<EnemySpawner>();
        spawner.enemy = enemy;
        spawner.spawnPoints = new Transform[6];
        for (int i = 0; i < 6; i++)
        {
            // 10 to 35 units away, so that the enemies arrive one after another.
            Transform point = new GameObject("SpawnPoint" + (i + 1)).transform;
            point.position = i % 2 == 0 ? new Vector3(10 + 5 * i, 0, 0) : new Vector3(0, 0, 10 + 5 * i);
            spawner.spawnPoints[i] = point;
        }

        GameObject safeHouse = new GameObject("SafeHouse");
        safeHouse.transform.position = new Vector3(-50, 0, 0);
        safeHouse.AddComponent<SphereCollider>().radius = 3;
        safeHouse.AddComponent<SafeHouseTrigger>();
        safeHouse.SetActive(false);

        GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
        manager.requiredEnemy = 3;
        manager.SafeHouse = safeHouse;
        for (int i = 1; i <= 6; i++)
        {
            GameObject bar = new GameObject("pwrBar" + i);
            bar.SetActive(false);   // DeathScript shows the bar of the health it has
            typeof(DeathScript).GetField("pwrBar" + i).SetValue(death, bar);
            typeof(GameManager).GetField("HealthBar" + i).SetValue(manager, bar);
        }
        // Every other GameObject or Text field a plain object of its name; the ads object is
        // found by its tag.
        foreach (FieldInfo field in typeof(GameManager).GetFields())
        {
            bool isText = field.FieldType == typeof(Text);
            if ((field.FieldType != typeof(GameObject) && !isText) || field.GetValue(manager) != null
                || field.Name == "admobObject")
            {
                continue;
            }
            GameObject plain = new GameObject(field.Name);
            plain.SetActive(Array.IndexOf(hidden, field.Name) < 0);
            field.SetValue(manager, isText ? plain.AddComponent<Text>() : plain);
        }
    }
}
