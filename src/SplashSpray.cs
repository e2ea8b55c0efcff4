/*
 * Moves a spray sprite sideways at a random speed, tilts it according to its x position, and
 * destroys it once it is more than 500 units from where it started.
 */
using UnityEngine;

public class SplashSpray : MonoBehaviour {

	public OTSprite sprite;
	public Vector2 pos;
	public Vector2 scale;
	public Vector3 startPos;
	public float speedX;
	public float speedY;
	public travelDirection dir;
	
	public enum travelDirection{
		Left,
		Right
	}
	
	void Start () {
		sprite = GetComponent<OTSprite>();
		startPos = sprite.position;
		sprite.size = new Vector2(Random.Range(32, 64), 64);
		
		switch(dir){
		case travelDirection.Left:
			speedX = Random.Range(-1040f, -1820f);
			break;
		case travelDirection.Right:
			speedX = Random.Range(1040f, 1820f);
			break;
		}
		
		// speedY is a random height above the start, used as the second Atan2 argument in Update.
		// The tilt grows as the sprite moves away from x = 0.
		speedY = startPos.y + Random.Range(0, 325);
	}
	
	void Update () {
		transform.Translate(new Vector3(speedX * Time.deltaTime, 0, 0));
		float rot = (Mathf.Atan2(transform.position.x, speedY)) * Mathf.Rad2Deg;
		transform.rotation = Quaternion.Euler(new Vector3(0,0,rot));
		
		if(Vector3.Distance(startPos, sprite.position) > 500){
			Destroy(gameObject);
		}
	}
}
