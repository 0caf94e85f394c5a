/*
 * In Start, shows the lock object when the game level exceeds 10 and hides it otherwise.
 */
using UnityEngine;

public class openscenes : MonoBehaviour {
	public GameObject gameLock;
	// Use this for initialization
	void Start () {
		if(Common.GetGameLevel()>10){
			NGUITools.SetActive(gameLock,true);
		}else{
			NGUITools.SetActive(gameLock,false);
		}
	}	
}
