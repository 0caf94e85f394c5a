/*
 * Scrolls a background while Common.iNextScenes loads asynchronously. Start frees unused assets
 * and starts the load coroutine. Update slides the texture offset left by a tenth of its width per
 * second, jumping back to 1 once it drops below 0.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour {
	
	public GameObject mBullet;
	public GameObject mBack;
	
	Material iBackMat;
	AsyncOperation async = null; 
	
	public static int iConrentsIndex = 0;
	
	// Use this for initialization
	void Start () 
	{		
		iBackMat = mBack.renderer.material;
		
		Resources.UnloadUnusedAssets() ;
		StartCoroutine( loadScene());
	}
	
	IEnumerator loadScene()
	{
		async = Application.LoadLevelAsync(Common.iNextScenes);
		yield return async; 
		
	}
	
	// Update is called once per frame
	void Update () {
		float offsetX = iBackMat.mainTextureOffset.x - Time.deltaTime/10;
		
		if(offsetX < 0)
		{
			offsetX = 1;
		}
		

		iBackMat.mainTextureOffset = new Vector2(offsetX,0);
	}
	
	void OnGUI()
	{
		
 
	}
}
