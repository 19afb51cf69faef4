using UnityEngine;

/// <summary>
/// On the safe house: the player walking in completes the mission, which GameManager then shows.
/// </summary>
public class SafeHouseTrigger : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            Communicator.GetInstance().missioncomplete = true;
        }
    }
}
