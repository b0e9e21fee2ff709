/*
 * Spins the blade object every frame. When a path sprite is set, it moves the saw along one axis
 * at pathSpeed and turns around when the saw's center passes the path's bounds.
 */
using UnityEngine;

public enum SawDirectionMode { LeftRight, UpDown }
public enum SawDirection { Left, Right, Up, Down }

public class Saw : MonoBehaviour {
	public float pathSpeed;
	public float speed = 0.05f;
	public GameObject blades;
	public tk2dSlicedSprite path;
	public Bounds bounds;
	public SawDirectionMode directionMode;
	public SawDirection direction;
	tk2dSprite sprite;
	
	void Start () {
		sprite = GetComponent<tk2dSprite>();
		
		CalculateBounds();
	}
	
	void CalculateBounds(){
		if(path != null){
			// Taken once in Start from the path renderer.
			bounds = path.renderer.bounds;
		}
	}
	void CheckBounds(){
		Bounds sawBounds = sprite.renderer.bounds;
		switch(directionMode){
		case SawDirectionMode.LeftRight:
			// Direction changes only once the center is outside the range, so the saw passes the
			// edge by up to one frame's movement before turning; inside the range the direction is
			// left alone.
			if(sawBounds.center.x < bounds.min.x){
				direction = SawDirection.Right;
			} else if(sawBounds.center.x > bounds.max.x){
				direction = SawDirection.Left;
			}
			break;
		case SawDirectionMode.UpDown:
			if(sawBounds.center.y < bounds.min.y){
				direction = SawDirection.Up;
			} else if(sawBounds.center.y > bounds.max.y){
				direction = SawDirection.Down;
			}
			break;
		}
		
		
	}
	
	// Update is called once per frame
	void Update () {
		// rotate
		Vector3 rot = blades.transform.eulerAngles;
		// Euler angles are in degrees, so speed is degrees per second; the default turns 0.05
		// degrees per second.
		rot.z += speed * Time.deltaTime;
		blades.transform.eulerAngles = rot;
		
		// move along path
		if(path != null){
			Vector3 pos = transform.position;
			switch(directionMode){
			case SawDirectionMode.LeftRight:
				// A direction that does not fit the mode, such as Up under LeftRight, leaves the
				// saw standing still, because CheckBounds only changes direction outside the
				// bounds.
				if(direction == SawDirection.Left){
					pos.x -= pathSpeed * Time.deltaTime;
				} else if(direction == SawDirection.Right){
					pos.x += pathSpeed * Time.deltaTime;
				}
				break;
			case SawDirectionMode.UpDown:
				if(direction == SawDirection.Up){
					pos.y += pathSpeed * Time.deltaTime;
				} else if(direction == SawDirection.Down){
					pos.y -= pathSpeed * Time.deltaTime;
				}
				break;
			}
			
			transform.position = pos;
			
			CheckBounds();
		}
		
	}
}
