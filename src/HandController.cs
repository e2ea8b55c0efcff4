/*
 * Turns the hand about its z axis while the player drags sideways with a press held, and bobs it
 * in place when no press is active. Update reads the drag, scales it into swipeDir, passes it to
 * GameModel and calls TransformHand to add to the angle and clamp it. A coroutine limits how often
 * swish sounds play. Start expects a GameModel on the main camera.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof(AudioSource))]
public class HandController : MonoBehaviour {

	private GameModel gameModel;
	public OTAnimatingSprite handSprite;
	public bool swiping, moveHand, swishSound;
	public Vector3 curRot;
	private float speed;
	public float swipeDir;
	public float prevDir;
	public float swipeSpeed;
	public float maxZ, minZ;
	private float y0, x0, amplitude;
	private float mouseInput;
	private bool isMovingCursor;	
	
	void Start() {
		if(!GetComponent<AudioSource>())
			gameObject.AddComponent<AudioSource>();
		audio.volume = 1;
		gameModel = Camera.main.GetComponent<GameModel>();
		handSprite = gameObject.GetComponent<OTAnimatingSprite>();
		transform.position = new Vector2(0, -506);
		y0 = handSprite.position.y;
		x0 = handSprite.position.x;
		
		amplitude = Random.Range (5f, 10f);
		speed = -1.5f;
		swipeSpeed = 36f;
		curRot = transform.eulerAngles;
		// The allowed angle spans 130 degrees around the starting z, and the hand begins at the
		// low end: for a starting z of 0 the range is -55 to 75, starting at -55.
		maxZ = curRot.z + 75;
		minZ = curRot.z - 55;
		curRot.z = minZ;
		transform.eulerAngles = curRot;

		StartCoroutine(SetColliderSize());
		// The OUYA values overwrite the speeds set above, so this branch must come after them.
		if(gameModel.runningPlatform == "OUYA"){
			speed = -1.2f;
			swipeSpeed = 20f;
		}
	}
	
	/// <summary>
	/// Sets the box size 0.1 seconds after Start and expects a BoxCollider on this object.
	/// </summary>
	IEnumerator SetColliderSize(){
		yield return new WaitForSeconds(0.1f);
		BoxCollider boxCollider = GetComponent<BoxCollider>();
		boxCollider.size = new Vector3(0.4f, 0.25f, 50);
		boxCollider.center = new Vector3(0f, 0.48f, 2f);
	}
	
	void Update () {
		if(Input.GetMouseButtonDown(0) && !gameModel.gamePaused){
			swiping = true;
			GameModel.hasTouchedScreen = true;
		}
		
		mouseInput = Input.GetAxisRaw ("Mouse X");
		
		// While overSlapped is set, neither swipe nor idle motion is applied, but the animation
		// choice and release handling below still run.
		if(!gameModel.overSlapped){
			if(swiping){
				//if mobile device
				if(Application.platform == RuntimePlatform.Android && gameModel.runningPlatform == "ANDROID" && Input.touches[0].phase == TouchPhase.Moved ||
					//Ouya
					(gameModel.runningPlatform == "OUYA" && mouseInput != 0) ||
					//if Mouse button is down for PC Controll
					(Application.isEditor && mouseInput != 0)){
					
					// The negative speed reverses the drag direction. At speed -1.5, a Mouse X of
					// 6 gives swipeDir -9, which passes the 8 threshold and plays a swish.
					swipeDir = speed * mouseInput;
					isMovingCursor = moveHand = true;

					if(moveHand){
						if(swipeDir > 8f || swipeDir < -8f){
							// swishSound stays true for 0.2 seconds, so at most one swish starts
							// in that window.
							if(!swishSound){
								GameModel.PlaySound(gameModel.swishSounds[Random.Range(0, gameModel.swishSounds.Length)]);
								swishSound = true;
								StartCoroutine(SwishSoundTimer(0.2f));
							}
						}
						TransformHand();
					}
				}				
				// This runs on every frame of a swipe, so a frame with no drag input republishes
				// the previous swipeDir.
				gameModel.swipeDir = prevDir = swipeDir;
			}else{
				//No Mouse Click Or Touch
				swipeDir = 0f;
				isMovingCursor = moveHand = false;
				// Sine frequencies of 3 and 4.5 trace a looping path around the start point, at
				// the random amplitude of 5 to 10.
				handSprite.position = new Vector2(x0 + amplitude * Mathf.Sin (3f * Time.time), y0 + amplitude * Mathf.Sin (4.5f * Time.time));				
			}
		}
		if(curRot.z > 360){
			handSprite.PlayOnce("backSide");
		}else{
			handSprite.PlayOnce("upSide");
		}
		
		if(Input.GetMouseButtonUp(0)){			
			isMovingCursor = swiping = moveHand = false;
			swipeDir = 0;
			GameModel.hasTouchedScreen = false;
		}
	}
	
	IEnumerator SwishSoundTimer(float time){
		yield return new WaitForSeconds(time);
		swishSound = false;
	}
	
	public void TransformHand(){
		// Scaling by deltaTime keeps the turn rate independent of frame rate: swipeDir -9 at
		// swipeSpeed 36 over a 0.02 s frame turns about -6.5 degrees.
		curRot.z += swipeDir * Time.deltaTime * swipeSpeed;
		curRot.z = Mathf.Clamp (curRot.z, minZ, maxZ);
		transform.eulerAngles = curRot;
	}
}
