/*
 * Holds shared game state in one lazily created instance: GetInstance builds it on the first call
 * and then keeps returning it, and DestroyInstance clears the static field so the next GetInstance
 * call starts from the field defaults.
 */
using UnityEngine;


public class Communicator
{
    public static Communicator instance;

    public int selectedVehicleId =  0;   // simple id; i.e. 1,2,3or4
    public int totalNumberOfCars;
    public int level;

    public int gameState = 0;
    public bool ShutterDownTrue = true;

    public bool isFrontTriggered = false;
    public bool isRearTriggered = false;

    public bool tapTopStartPressed = false;
    public bool isPaused = false;

    public float carVelocity;

    public bool isCrashed = false;
    public int crashCount = 0;
    public int numberOfStars = 0;
    public int completionTime = 0;
    public int currentCameraState = 0;
    public int controlSettings = 0;
    public int Starsaving =0;
    public bool missioncomplete=false;

    public bool InstructionScrn;



    private Communicator()
    { }

    public static Communicator GetInstance()   // this is a basic singleton pattern
    {
        if (instance == null)
        {
            instance = new Communicator();
        }
        return instance;
    }

    /// <summary>
    /// Only the static reference is cleared, so a script still holding the old object keeps reading
    /// and writing that object.
    /// </summary>
    public void DestroyInstance()
    {
        instance = null;
    }
	

}
