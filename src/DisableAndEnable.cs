using UnityEngine;

/// <summary>
/// Shows nextObject and hides itself once delay seconds have passed since Start, timed from level
/// load, e.g. a splash chain.
/// </summary>
public class DisableAndEnable : MonoBehaviour {


    public float delay = 1.0f;
    float startTime;
    public GameObject nextObject;

	// Use this for initialization
	void Start () {

        startTime = Time.timeSinceLevelLoad;
	}
	
	// Update is called once per frame
	void Update () {
	
        // timeSinceLevelLoad follows timeScale, so the wait stretches while the game is paused.
        if(Time.timeSinceLevelLoad > startTime+delay)
        {
            if(nextObject != null)
            {
                nextObject.SetActive(true);
            }

            this.gameObject.SetActive(false);

        }

	}
}
