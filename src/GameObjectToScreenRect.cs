/*
 * Steers a rigidbody toward a screen rectangle. setAim flips the rectangle's y into screen space,
 * with its origin at the bottom. Each Update then turns the velocity toward the world point at the
 * rectangle's centre-bottom edge, at speed 20. complete becomes true once the object's screen
 * position enters the rectangle, and isComplete reports it.
 */
using UnityEngine;

public class GameObjectToScreenRect : MonoBehaviour {
	private	Rect		iAimRect;
	private bool 		isStart;
	private float		iSpeed = 20;
	private	Vector3		iAimPosition;
	private bool		complete;
	private	GameControl	main;
	// Use this for initialization
	void Awake () {
		isStart = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(isStart ){
			iAimPosition = Camera.main.ScreenToWorldPoint(new Vector3(iAimRect.x+iAimRect.width/2,iAimRect.y,transform.position.z));
			iAimPosition.z = 0;
			// The velocity direction turns at most 0.6 radians per call and is then scaled to
			// roughly 20 units.
			rigidbody.velocity = Vector3.RotateTowards(rigidbody.velocity.normalized,iAimPosition-transform.position,0.6f,Time.deltaTime);
			rigidbody.velocity = rigidbody.velocity * iSpeed;
			Vector3 pos = Camera.main.WorldToScreenPoint(transform.position);
			Vector2 v2 = new Vector2(pos.x,pos.y);
			if( iAimRect.Contains(v2) ){
				complete = true;
				isStart = false;
			}
		}
	}
	
	private	void	setAim( Rect rect ){
		isStart = true;
		complete = false;
		iAimRect = new Rect(rect.x,Screen.height-rect.y,rect.width,rect.height);
		iAimPosition = Camera.main.ScreenToWorldPoint(new Vector3(iAimRect.x+iAimRect.width/2,iAimRect.y,0));
		iAimPosition.z = 0;
	}
	
	public	bool	isComplete(){
		return complete;
	}
	
	private	void	SetMain( GameControl m ){
		main = m;
	}
}
