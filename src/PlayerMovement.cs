/*
 * Walks the player with the input axes while soul mode is off. Steering is read only on the
 * ground; in the air the last velocity is kept while gravity builds.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour {
	
	
	public float speed = 6.0F;
	private Vector3 moveDirection = Vector3.zero;

	public CandleManager candleMng;
	
	// Animation stuff
	public Animator anim;
	public GameObject model;
	
	void Update() {
		if (!candleMng.soulMode) {
			CharacterController controller = GetComponent<CharacterController>();
			if (controller.isGrounded) {
				moveDirection = new Vector3 (Input.GetAxisRaw ("Horizontal"), 0, Input.GetAxisRaw ("Vertical"));
				// Normalizing keeps diagonal input from being faster: (1, 0, 1) of length 1.41
				// becomes length 1.
				moveDirection.Normalize ();
				
				moveDirection = transform.TransformDirection (moveDirection);
				
				moveDirection *= speed;
				
				if (Input.GetAxisRaw ("Horizontal") != 0 || Input.GetAxisRaw ("Vertical") != 0) {
					anim.Play ("Bop");
					model.transform.rotation = Quaternion.LookRotation (moveDirection);
				}
			} else {
				
				moveDirection.y -= 20 * Time.deltaTime;
			}
			
			// Move the controller
			controller.Move(moveDirection * Time.deltaTime);
		}
	}
	
}
