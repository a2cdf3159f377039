using UnityEngine;

/// <summary>
/// Guard that loops through its waypoints until PatrolHitbox sets enabled, then chases the player.
/// </summary>
public class Patrol: MonoBehaviour
{

	public Transform[] points;
	float dist;
	private int destPoint = 0;
	private NavMeshAgent agent;

	/// <summary>
	/// This field hides the inherited Behaviour.enabled, so it acts only as the chase flag and does
	/// not switch the component off.
	/// </summary>
	public bool enabled ;
	private GameObject player;

	
	void Start ()
	{
		agent = GetComponent<NavMeshAgent>();
		// Disabling auto-braking allows for continuous movement
		// between points (ie, the agent doesn't slow down as it
		// approaches a destination point).
		agent.autoBraking = false;
		
		GotoNextPoint();
		player = GameObject.FindGameObjectWithTag("Player");
		
	}
	
	
	/// <summary>
	/// An empty points array leaves the agent's destination unchanged.
	/// </summary>
	void GotoNextPoint ()
	{
		// Returns if no points have been set up
		if (points.Length == 0)
			return;
		
		// Set the agent to go to the currently selected destination
		agent.destination = points[destPoint].position;
		
		// Choose the next point in the array as the destination,
		// cycling to the start if necessary.
		destPoint = (destPoint + 1) % points.Length;
	}


	
	void Update()
	{
		dist = Vector3.Distance(transform.position, player.transform.position);
		
		if(!enabled)
		{
			// Choose the next destination point when the agent gets
			// close to the current one.
			if (agent.remainingDistance < 0.5f)
				GotoNextPoint();
		}
		else
		{
			agent.destination = player.transform.position;
		}
		
		// Drops the chase once the player is 3 or more units away, returning to the patrol.
		if(dist >= 3) // deactivate if the player is too fast
		{
			enabled = false;
		}
	}
}
