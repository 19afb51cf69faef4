using UnityEngine;

/// <summary>
/// Loads scene 1 straight from Start, so this scene only runs once to create the Communicator and
/// cache the startup ad before any other level shows.
/// </summary>
public class BootStrapScript : MonoBehaviour // this script is only used for loading an initial level quickly
    //as it will ensure the singleton scripts are loaded before any of our other levels are displayed
{

    public GameObject admobObject;
    Communicator stats;
	// Use this for initialization
	void Start ()
    {
        stats = Communicator.GetInstance();
        PlayerPrefs.SetInt("lastloadedLevel", 0);
        PlayerPrefs.Save();
        admobObject = GameObject.FindGameObjectWithTag("adsObject");
        CacheStartupAd();
        PlayerPrefs.SetInt("last", Application.loadedLevel);
        PlayerPrefs.Save();
        Application.LoadLevel(1);

    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void CacheStartupAd()
    {
        if (admobObject != null)
        {
            admobObject.SendMessage("CacheChartboostStartupAd");
        }
    }

    
}
