using UnityEngine;

public class Onengh : MonoBehaviour {
	
	public GameObject buy;
	public GameObject noEn;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
    
      
	}
	/// <summary>
	/// The 2000 threshold matches the upgrade cost in GardenUISet.DoUpgradeByMoney.
	/// </summary>
	void OnClick(){
      if(Common.GetMoney() >= 2000){
      NGUITools.SetActive(buy,true);
      }
      else{
      NGUITools.SetActive(noEn,true);
      }
    
      
    
    }
}
