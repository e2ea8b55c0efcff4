// Plain stand-in of the Orthello 2D sprite framework, which no registry serves: only the members
// that src/ calls. Nothing is drawn.
using UnityEngine;

public class OTSprite : MonoBehaviour {
	public Vector2 size;
	// The sprite's x and y are its transform's.
	public Vector2 position {
		get => transform.position;
		set => transform.position = new Vector3(value.x, value.y, transform.position.z);
	}
}

public class OTAnimatingSprite : OTSprite {
	public string animation;
	public void PlayOnce(string animation) => this.animation = animation;
}
