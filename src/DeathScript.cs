using UnityEngine;

/// <summary>
/// Health runs 10 down to 0 in steps of 2, and each even value has its own bar object, pwrBar1 for
/// 10 through pwrBar6 for 0.
/// </summary>
public class DeathScript : MonoBehaviour
{
     Communicator stats;
    public   int currentHealth;
    public   int maxHealth;
    public GameObject bloodScr;
    public Transform bloodPar;
   public float texturetime;
    public bool blood;

    public  GameObject pwrBar1;
    public  GameObject pwrBar2;
    public  GameObject pwrBar3;
    public  GameObject pwrBar4;
    public  GameObject pwrBar5;
    public  GameObject pwrBar6;

    // Use this for initialization
    void Start ()
   {
        stats = Communicator.GetInstance();
        blood = false;
        currentHealth = 10;
        maxHealth = 10;
        bloodScr.SetActive(false);
        bloodPar.gameObject.SetActive(false);
        stats.missioncomplete = false;
	}
	// Update is called once per frame
	void Update ()
   {
        //check if the mission is complete if mission is complete it will turn off the health power bar ;)..
        //======================= HEALTH POWER BAR ==================
        if (stats.missioncomplete == true || stats.gameState==4 || stats.gameState == 5 || stats.gameState == 1)  //  if mission is complete it will turn off helth power bar and
        {
            pwrBar1.SetActive(false);
            pwrBar2.SetActive(false);
            pwrBar3.SetActive(false);
            pwrBar4.SetActive(false);
            pwrBar5.SetActive(false);
            pwrBar6.SetActive(false);
        }
        //======:::::=========== HEALTH POWER BAR = ENDS HERE
        if (blood==true)
        {
            // Only counts while blood is set, so the 1.5 second fade starts from the last hit.
            texturetime += Time.deltaTime;    
        }
        // bloodScr is destroyed two seconds after death, so this null check marks whether the
        // player is still alive.
        if (bloodScr!=null)              //checks if the blood texture is active or not  coz when player gets hit by an enemy
        {
            if (texturetime >= 1.5f)    // this statement evaluates when the blood is true and then it will add time and if the time is greater than 1.5sec it will turn
            {                          //  off the blood texture on the players screen.
                bloodScr.SetActive(false);
                blood = false;
                texturetime = 0f;       // then resets the time to 0
            }
            // ========================== HEALTH POWER BAR ==================================
            if (currentHealth == 10)       // this if statment evaluates when the current health of the player is 10
            {                            //then it active the health power bar with 10 points
                pwrBar1.SetActive(true);
            }
            else
            {
                pwrBar1.SetActive(false);  
            }

            // Only exact even values match; health never drops below an even value here because
            // each hit subtracts 2 from 10.
            if (currentHealth == 8)       //when the health is 8 then -2 points decreased form the health power bar
            {
                pwrBar2.SetActive(true);
            }
            else
            {
                pwrBar2.SetActive(false);
            }

            if (currentHealth == 6)       //when the health is 6 then -2 points decreased form the health power bar
            {
                pwrBar3.SetActive(true);
            }
            else
            {
                pwrBar3.SetActive(false);
            }

            if (currentHealth == 4)       //when the health is 4 then -2 points decreased form the health power bar
            {
                pwrBar4.SetActive(true);
            }
            else
            {
                pwrBar4.SetActive(false);
            }

            if (currentHealth == 2)       //when the health is 2 then -2 points decreased form the health power bar
            {
                pwrBar5.SetActive(true);
            }
            else
            {
                pwrBar5.SetActive(false);
            }
            // pwrBar6 is never switched off here, since reaching 0 ends the game.
            if (currentHealth == 0)      //when the health is 0 then -2 points decreased form the health power bar
            {
                pwrBar6.SetActive(true);
            }
        }

        // bloodScr becoming null is the death signal that GameManager reads as state 5.
        if (bloodScr==null)              //when this bloodScr if the null it will go to the lose scree.
        {
            stats.gameState = 5;
        }


        // Runs every frame while health is 0 until the Destroy lands, so Destroy is requested
        // again on each of those frames.
        if (currentHealth==0 && bloodScr!=null)    //Evaluates if the current health of the player is zero it will display the blood texture and destroy its object within 2 seconds..
        {
            
            bloodScr.SetActive(true);              //display the blood image
            Handheld.Vibrate();                    // The vibration will also happen when enemy touches the player..
            bloodPar.gameObject.SetActive(true);   //  game object that holds the rupture splash model 
            Destroy(bloodScr, 2f);                 //  Destroys the blood splash model
        }
	}

    void OnTriggerEnter(Collider other)
    {
        
        
        //Evaluates when the enemy tag is applied on the enemy object and that other enemy object is hitting the player
        // which has this script attached , along with the currenthealth class of the player .............
        if (other.transform.tag=="enemy" && currentHealth > 0)  // when set it will minus the health of the player by 2
         {
            currentHealth = (currentHealth - 2);
            bloodScr.SetActive(true);                              // it will display the blood texture on the players screen.
            Handheld.Vibrate();                                    // vibration will happen.
            blood = true;
        }
    }
}
