/*
 * An icon that each frame follows its parent dragon, at the dragon's position plus its icon
 * offset; AtUnspawn stops the following, and the stored index ties the icon to a garden slot.
 */
using UnityEngine;

public class GardenIconBtn : MonoBehaviour
{
	protected int mInGardenNum;
	protected GameControl main;
	
	Dragon iParent;

	public GardenIconBtn ()
	{
	}
	
	public void SetIndex(int index)
	{
		mInGardenNum = index;
	}
	
	public int GetIndex()
	{
		return mInGardenNum;
	}
	
	public void SetParentDragon(Dragon dgn)
	{
		iParent = dgn;
	}
	
	public void AtUnspawn()
	{
		iParent = null;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(iParent != null)
			transform.position = iParent.transform.position + iParent.mIconPostion;
	}
}
