using UnityEngine;
using System.Collections;

public class MainMenu : MonoBehaviour {
	
	enum MENU_STATE
	{
		MAIN_MENU 	= 0,
		TUJIAN 		= 1,
		SET 		= 2,
		HELP 		= 3,
		ABOUT 		= 4,
		EXIT 		= 5,
		SENCES 		= 6
	};
	
	Camera iMainCamera;
	MENU_STATE iState;
	int tujianIndex;
	
	public AudioClip iAudioButton;
	public AudioClip iAudioBg;
	
	public GameObject mOffAward;
	public UILabel mOffAwardLabel;
	
	AudioSource iAudioButtonSource;
	AudioSource iAudioSourceBg;
	
	int iHelpIndex;
	
	bool isInNoOpen;
	bool isInStartSences;
	
	private string url="http://gift.example/tool/choujiang/getValue.jsp";


	public GameObject giftButton;
	public GameObject mSetBtn;
	public GameObject mSelectBtn;
	public GameObject mTujianExitBtn;
	public GameObject mAboutBtn;
	public GameObject mTeachBtn;
	public GameObject mAskExitBtn;
	public GameObject mAskExit;
	// Use this for initialization
	void Awake () 
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep; 
		iState = MENU_STATE.MAIN_MENU;
		Common.init();
		
		iAudioSourceBg = gameObject.AddComponent<AudioSource>();
		iAudioSourceBg.playOnAwake = false;
		iAudioSourceBg.Stop();
		iAudioSourceBg.loop = true;
		iAudioSourceBg.clip = iAudioBg;
	
		iAudioButtonSource = gameObject.AddComponent<AudioSource>();
		iAudioButtonSource.playOnAwake = false;
		iAudioButtonSource.Stop();
		iAudioButtonSource.loop = false;
		iAudioButtonSource.clip = iAudioButton;
		
		if(Common.iMusicOpen == true)
		{
			PlayAudioBg();
		}
		else
		{
			StopAudioBg();	
		}
		
		iMainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
	}
	
	IEnumerator Start () 
	{
		Common.SetScreenSize();	
		iMainCamera.aspect = 1.5f;
		string nAtt = "?model="        + WWW.EscapeURL(iPhoneSettings.model)
                + "&uniqueId="      + WWW.EscapeURL(iPhoneSettings.uniqueIdentifier)
                + "&os="      + WWW.EscapeURL(SystemInfo.operatingSystem)
                ;		
		
		string nUrl = url + nAtt;
		
		WWW openWWW = new WWW(nUrl);
		yield return openWWW;
               
		if (openWWW.error != null)
		{
			NGUITools.SetActive(giftButton,false);
		}
		else
		{
			int hasGift = int.Parse(openWWW.text);

			if(hasGift==0){
				NGUITools.SetActive(giftButton,true);
			}else{
				NGUITools.SetActive(giftButton,false);
			}
		}	
	}
	
	void OpenAchievement()
	{
     #if UNITY_IOS
     	GameCenterCore.ShowAchievements();
	#endif	
		
	}
	
	void OpenLeaderboard()
	{
    #if UNITY_IOS
     	GameCenterCore.ShowLeaderboard();
	#endif	
		
	}
	
	void MoreGame()
	{
		Application.OpenURL("http://games.example/more.html");
	}
	
	void ExitGame()
	{
		Application.Quit();
	}
	
	public void StartGame()
	{
		Common.iCurGroundIndex = PlayerPrefs.GetInt("index",0);
		Resources.UnloadUnusedAssets() ;
		Common.LoadLevel("gameScenes");
		PlayAudioButton();
	}
	
	public void PlayAudioBg()
	{
		if(Common.iMusicOpen == true)
		{
			iAudioSourceBg.Play();
		}
	}
	
	public void StopAudioBg()
	{
		iAudioSourceBg.Stop();
	}
	
	public void PlayAudioButton()
	{
		if(Common.iMusicEffectOpen == true)
		{
			iAudioButtonSource.Play();
		}
	}
	
	public void StopAudioButton()
	{ 
		iAudioButtonSource.Stop();
	}
	
	public void GetOffAward()
	{
		
		Common.AddMoney(Common.iOffMoney);
		Common.iOffMoney = 0;
	}
	
	public void Gift()
	{
		Application.OpenURL("http://gift.example/tool/choujiang/cj.jsp?userId=123");
	}
	
	
	void Update () 
	{
		Common.SetScreenSize();
		if(Common.iOffMoney > 0)
		{
			if(mOffAward!=null)
			{
				UIButton button = mOffAward.GetComponent<UIButton>();
				if(button != null)
				{
					button.isEnabled = true;
				}
				else
				{
					NGUITools.SetActive(mOffAward,true);
				}
			}
			

			
			if(mOffAwardLabel != null)
			{
				mOffAwardLabel.text = "" + Common.iOffMoney;
			}
		}
		else
		{
			if(mOffAward!=null)
			{
				UIButton button = mOffAward.GetComponent<UIButton>();
				if(button != null)
				{
					button.isEnabled = false;
				}
				else
				{
					NGUITools.SetActive(mOffAward,false);
				}
			}
		}
	
 		
		switch(iState)
		{
		case MENU_STATE.MAIN_MENU:
			if (Input.GetKeyDown (KeyCode.Escape))
			{
				iState = MENU_STATE.EXIT;
				NGUITools.SetActive(mAskExit,true);
				PlayAudioButton();
			}
			break;
			
		case MENU_STATE.TUJIAN:
			if (Input.GetKeyDown (KeyCode.Escape))
			{
				mTujianExitBtn.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				PlayAudioButton();
			}
			break;
			
		case MENU_STATE.SET:
			if (Input.GetKeyDown (KeyCode.Escape))
			{
				mSetBtn.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				PlayAudioButton();
			}
			break;
			
		case MENU_STATE.HELP:
			if (Input.GetKeyDown (KeyCode.Escape))
			{
				mTeachBtn.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				PlayAudioButton();
			}
			break;
			
		case MENU_STATE.ABOUT:
			if (Input.GetKeyDown (KeyCode.Escape))
			{
				mAboutBtn.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				PlayAudioButton();
			}
			break;
			
		case MENU_STATE.EXIT:
			if (Input.GetKeyDown (KeyCode.Escape))
			{
				mAskExitBtn.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				PlayAudioButton();
			}
			break;
			
		case MENU_STATE.SENCES:
			if (Input.GetKeyDown (KeyCode.Escape))
			{
				mSelectBtn.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				PlayAudioButton();
			}
			break;
		}
	}
	
	void GameStatSet()
	{
		iState = MENU_STATE.SET;
	}
	
	void GameStatTujian()
	{
		iState = MENU_STATE.TUJIAN;
	}
	
	void GameStatAbout()
	{
		iState = MENU_STATE.ABOUT;
	}
	
	void GameStatSences()
	{
		iState = MENU_STATE.SENCES;
	}
	
	void GameStatExit()
	{
		iState = MENU_STATE.EXIT;
	}
	
	void GameStatHelp()
	{
		iState = MENU_STATE.HELP;
	}
	
	void GameStatMenu()
	{
		iState = MENU_STATE.MAIN_MENU;
	}
	
	void OnGUI()
	{
		
	}

}
