using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Chases the object tagged Player over the NavMesh; Start throws if no such object exists.
/// </summary>
public class Enemy_AI : MonoBehaviour 
{

	public Transform target;       //the enemy's target
	private UnityEngine.AI.NavMeshAgent Agent;
	public int movespeed;    //movement speed	
	public int rotationspeed; //rotation speed
	public float distanceFromPlayer;
	public  Animator anim;	// Our main character's animator
	public float MovementDirection;		// npc2's yet to be determined desired move direction
	public bool ChangeDirection;	//  Flag to indicate whether npc2 should change the direction of its movement
	public float distancebetweencarAndEnemy;
		
	private Transform myTransform; //current transform data of this enemy

	// Use this for initialization

	void Start() {

		Agent = GetComponent<UnityEngine.AI.NavMeshAgent> ();
		GameObject GOplayer = GameObject.FindGameObjectWithTag ("Player");
		anim = GetComponent<Animator> ();      // IF  we want to Animate the enemy while games is on.
		target = GOplayer.transform;

	}
	
	// Update is called once per frame
	void Update () 
	{

		distanceFromPlayer = Vector3.Distance (transform.position, target.position);


		// Chases between 2.3 and 700 units; closer than 2.3 it stops so it does not push into the
		// player, farther it idles.
		if (distanceFromPlayer <= 700 && distanceFromPlayer >= 2.3f)	//  If player is in the range for enemy to chase 
		{
			Agent.Resume ();
			anim.SetBool ("iswalking",true);						/// Change animation trigger to indicate that the enemy is now moving
		

		    Agent.SetDestination( target.position );	//chase the player
			
		
			

		}

		else      // stop the enemy  movement
		{
			Agent.Stop ();
			anim.SetBool ("iswalking",false);
		}


		// Attack range of 5 overlaps the chase range, so the enemy walks and attacks together
		// between 2.3 and 5 units.
		if (distanceFromPlayer <= 5f) {
			anim.SetBool ("attack", true);
		} 

		else
		{
			anim.SetBool ("attack", false);
		}


		if (ChangeDirection == true)
		{

			// Needs a Rigidbody on this object; the push is scaled by deltaTime so it stays the
			// same at any frame rate.
			GetComponent<Rigidbody> ().AddForce (Vector3.left * movespeed * Time.deltaTime);

		}

	
 	
	}

}
