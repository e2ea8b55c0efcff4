/*
 * Animates a sprite by pulsing its scale with a sine wave and, if enabled, by shaking its position
 * in random bursts. Start records the base scale and position, then starts two loops that restart
 * themselves. ChangePulse picks a new pulse amplitude every 5 to 9 seconds. ShakeStart waits a
 * random delay and then hands off to Shake, which runs a burst and starts the next wait. Update
 * applies the current pulse and shake offsets every frame.
 */
using UnityEngine;
using System.Collections;

public class PulsateEffect : MonoBehaviour {
	
	public OTSprite sprite;
	public bool canPulsate;
	public bool canShake;
	private bool newShake;
	private bool shook;
	public float shakeTimer;
	public float shakeSpeed;
	public float shakeAmplitude;
	public int shakeCount;
	public bool canAlterSpeed;
	public float alterTimer;
	public float pulseAmplitude;
	/// <summary>
	/// Base amplitude captured in Start, so each new amplitude varies around it instead of
	/// drifting.
	/// </summary>
	public float startAmp;
	public float pulseSpeed;
	private float scaleX, scaleY, shakeX, shakeY;
	private Vector2 sprPosition;
	public ShakeDirection shakeDir;
	
	public enum ShakeDirection{
		None = 0,
		SideWays,
		UpAndDown,
		Both
	}
	
	void Start () {
		sprite = gameObject.GetComponent<OTSprite>();
		sprPosition = sprite.position;
		scaleX = transform.localScale.x;
		scaleY = transform.localScale.y;
		startAmp = pulseAmplitude;

		if(canAlterSpeed){
			alterTimer = Random.Range(5, 10);
			StartCoroutine(ChangePulse (alterTimer));
		}
		if(canShake){
			//Set Latency and call start shake;
			shakeTimer = Random.Range(2, 15);
			StartCoroutine(ShakeStart());
		}
	}
	
	void Update () {
		if(canPulsate){
			// Both axes use the same sine, so the sprite scales uniformly, swinging by up to
			// pulseAmplitude around its base scale.
			transform.localScale = new Vector3(scaleX + pulseAmplitude * Mathf.Sin (pulseSpeed * Time.time), 
											   scaleY + pulseAmplitude * Mathf.Sin (pulseSpeed * Time.time), 
											   transform.localScale.z);
		}
		
		if(canShake){
			// ShakeDirection.None matches no case, so the position is left unchanged.
			switch(shakeDir){
			case ShakeDirection.Both:
				sprite.position = new Vector2(sprPosition.x + shakeX, sprPosition.y + shakeY);
				break;
			case ShakeDirection.SideWays:
				sprite.position = new Vector2(sprPosition.x + shakeX, sprPosition.y);
				break;
			case ShakeDirection.UpAndDown:
				sprite.position = new Vector2(sprPosition.x, sprPosition.y + shakeY);
				break;
			}
		}
	}
	
	IEnumerator ChangePulse(float time){
		yield return new WaitForSeconds(time);
		// The lower bound never drops below 1: with startAmp 3, the new amplitude falls between 1
		// and 8.
		pulseAmplitude = Random.Range(Mathf.Max(1, startAmp - 5), startAmp + 5);
		alterTimer = Random.Range(5, 10);
		StartCoroutine(ChangePulse (alterTimer));
	}
	
	IEnumerator ShakeStart(){
		newShake = false;
		yield return new WaitForSeconds(shakeTimer);
		// Integer ranges exclude the upper bound, so a burst has 2 to 5 steps and the next wait is
		// 2 to 14 seconds.
		shakeCount = Random.Range(2, 6);
		shakeTimer = Random.Range(2, 15);
		Shake ();
	}
	
	void Shake(){
		if(shakeCount > 0){
			shakeCount --;
			// Each step flips between a random offset within plus or minus shakeAmplitude and the
			// rest position, then calls itself again after shakeSpeed seconds.
			shook = !shook;
			shakeX = shook ? Random.Range(-shakeAmplitude, shakeAmplitude) : 0;
			shakeY = shook ? Random.Range(-shakeAmplitude, shakeAmplitude) : 0;
			Invoke ("Shake", shakeSpeed);				
		}else{
			// Zeroing the offsets returns the sprite to its recorded position during the next
			// wait.
			shakeX = 0; 
			shakeY = 0;
			//Reset Timer for more Ranom waits and Shakes;				
			newShake = true;
			if(newShake){
				StartCoroutine(ShakeStart());
			}
		}
	}
}
