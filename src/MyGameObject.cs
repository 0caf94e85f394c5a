/*
 * Base for moving pooled objects: each frame it moves forward at iCurSpeed and sets a delete flag
 * once outside x ±60 or z ±45. ReStart clears the flag and restores the speed for reuse.
 */
using UnityEngine;

public class MyGameObject : MonoBehaviour
{
	public float iSpeed;
	protected float iCurSpeed;
	protected bool isNeedDel;
	protected GameControl main;

	// Use this for initialization
	protected virtual void Awake ()
	{
		isNeedDel = false;
		iCurSpeed = iSpeed;
		GameObject gamecontrol =  GameObject.FindWithTag("GameController");
		// Without an object tagged GameController, main stays null.
		if(gamecontrol != null)
		{
			main = gamecontrol.GetComponent<GameControl>();
			
		}
	}
	
	// Update is called once per frame
	protected virtual void Update ()
	{
		transform.Translate(0,0,iCurSpeed * Time.deltaTime);
		if( transform.position.x < -60f || transform.position.x > 60f ||
		    transform.position.z < -45f || transform.position.z > 45f )
		{
			isNeedDel = true;
		}
	}
	
	public bool NeedDel()
	{
		return isNeedDel;
	}
	
	public void SetNeedDel(bool b)
	{
		isNeedDel = b;
	}
	
	public virtual void ReStart()
	{
		isNeedDel = false;
		iCurSpeed = iSpeed;
	}
	
	public virtual void OnTriggerEnter(Collider other)
	{
	}

	public void SetCurSpeed(float speed)
	{
		iCurSpeed = speed;
	}

	public float GetCurSpeed()
	{
		return iCurSpeed;
	}
}
