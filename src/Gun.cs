/*
 * Drives the player's cannon. Each frame it reads a touch or mouse release inside the firing area
 * and fires either a normal bullet paid for with Common's money or the single lightning shot of
 * the super gun. ChangeGun and ChangeLevel start a shrink, swap and grow animation; input is
 * ignored while it runs, and the model is swapped when the scale reaches zero. The lightning
 * bullet's time is counted down here, and when it runs out the gun returns to normal, or goes
 * straight back to super if charges remain.
 */
using UnityEngine;

public class Gun : MonoBehaviour
{
	public enum GUN_TYPE
	{
		NORMAL,//普通炮
		SUPER,//超级炮
	};
	
	GUN_TYPE iGunType;//炮类型
	GameControl main;
	int iLevel;
	Animation iAnimation;
	public GameObject iLighting;//闪电子弹
	public GameObject iEffect;//超级炮特效
	public GameObject[] gunModol;
	Bullet iLightingBullet;
	bool isChangeing;//是否开始变化
	bool isSuperGun;//是否超级炮
	bool isLightFire;//闪电子弹发射完毕
	/// <summary>
	/// false while shrinking, true while growing back.
	/// </summary>
	bool isChangeingState;//变小1，变大2

	void Awake()
	{
		main = GameObject.FindWithTag("GameController").GetComponent<GameControl>();
		iAnimation = GetComponentInChildren<Animation>();
		iAnimation.Stop();
		iLighting.SetActiveRecursively(false);
		iEffect.SetActiveRecursively(false);
		iLightingBullet = iLighting.transform.GetChild(0).GetComponent<Bullet>();
		iGunType = GUN_TYPE.NORMAL;
		isLightFire = false;
	}

	void Update()
	{
		if(main.CanControl() && !isChangeing && main.GetGameState() != GameControl.GAME_STATE.GARDEN)
		{
			// A pending no-fire flag is consumed by returning, which also skips the lightning
			// countdown and the scale animation for this frame.
			if(main.GetIsNoFire())
			{
				main.SetIsNoFire(false);
				return;
			}
			if(Common.Sys_RP == RuntimePlatform.IPhonePlayer || Common.Sys_RP == RuntimePlatform.Android)
			{
				if(Input.touchCount > 0)
				{
					if(Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(0).phase == TouchPhase.Stationary)
					{
					}
					else if(Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
					{
						// Firing area: above 100 scaled pixels and outside the top-right corner;
						// with iScreenSize 1, a release at (600, 450) is ignored.
						if( Input.GetTouch(0).position.y > 100*Common.iScreenSize &&
						   (Input.GetTouch(0).position.y < 400*Common.iScreenSize ||
						    Input.GetTouch(0).position.x < 510*Common.iScreenSize))
						{
							if( iGunType == GUN_TYPE.NORMAL )
							{
								Fire(GetFireAim(Camera.main.ScreenPointToRay(Input.GetTouch(0).position)));
							}
							else
							{
								// isLightFire allows one lightning shot per super gun, until a
								// change back to normal clears it.
								if( !isLightFire )
								{
									FireLight (GetFireAim(Camera.main.ScreenPointToRay(Input.mousePosition)));
									isLightFire = true;
								}
							}
						}
					}
					else if(Input.GetTouch(0).phase == TouchPhase.Moved)
					{
					}
				}
			}
			else
			{
				if(Input.GetMouseButtonDown(0))
				{
				}
				else if(Input.GetMouseButtonUp(0))
				{
					if(Input.mousePosition.y > 100*Common.iScreenSize )
					{
						// Same area test as for touch, except that 420 is the lower edge of the
						// excluded top-right corner.
						if(Input.mousePosition.y < 420*Common.iScreenSize ||
						   Input.mousePosition.x < 510* Common.iScreenSize)
						{
							if( iGunType == GUN_TYPE.NORMAL )
							{
								Fire(GetFireAim(Camera.main.ScreenPointToRay(Input.mousePosition)));
							}
							else
							{
								if( !isLightFire )
								{
									FireLight (GetFireAim(Camera.main.ScreenPointToRay(Input.mousePosition)));
									isLightFire = true;
								}
							}
						}
					}
				}
				else if(Input.GetMouseButton(0))
				{
				}
				else
				{
					// When no mouse button is involved this frame, key A adds 1000 money and key B
					// switches to the super gun.
					if(Input.GetKeyDown(KeyCode.A))
					{
						Common.AddMoney(1000);
					}
					else if(Input.GetKeyDown(KeyCode.B))
					{
						ChangeGun(GUN_TYPE.SUPER);
					}
				}
			}
		}
		
		
		//处理电光球运动
		if(iLighting.active && iLightingBullet.GetDelTime() > 0)
		{
			iLightingBullet.SetDelTime(iLightingBullet.GetDelTime() - Time.deltaTime);
			// When the bullet's time runs out, it is moved back to the gun and the bolt's Update
			// runs once more before the lightning is hidden and energy is set to 0.
			if(iLightingBullet.GetDelTime() <= 0)
			{
				iLightingBullet.transform.position = transform.position;
				LightningBolt lb = iLighting.GetComponentInChildren<LightningBolt>();	
				lb.Update();
				iLighting.SetActiveRecursively(false);
				ChangeGun(GUN_TYPE.NORMAL);
				Common.SetEnergy(0);
				
				// ChangeGun(NORMAL) followed by ChangeGun(SUPER) in the same frame leaves the
				// super gun set, with the change animation restarted.
				if(Common.iSuperGunNum > 0)
				{
					main.PlayerAudio(GameControl.AUDIOS.energy_full);
					ChangeGun(GUN_TYPE.SUPER);
				}
			}
		}
		
		
		//处理变化
		if(isChangeing)
		{
			// Scale step per frame is 0.02 for super and 0.1 for normal, so a normal change takes
			// about ten frames each way from scale 1.
			float changeParentOne = iGunType == GUN_TYPE.SUPER? 0.02f : 0.1f;
			if( !isChangeingState )
			{
				transform.localScale = new Vector3(transform.localScale.x - changeParentOne,
				                                   transform.localScale.y - changeParentOne,
				                                   transform.localScale.z - changeParentOne );
				
				// At zero size the matching model is swapped in while it cannot be seen.
				if(transform.localScale.x <= 0)
				{
					isChangeingState = true;
					
					if( iGunType == GUN_TYPE.SUPER )
					{
						SetTexture();
						iEffect.SetActiveRecursively(true);
					}
					else
					{
						SetTexture();
						isLightFire = false;
						iEffect.SetActiveRecursively(false);
					}
				}
			}
			else
			{
				transform.localScale = new Vector3(transform.localScale.x + changeParentOne,
				                                   transform.localScale.y + changeParentOne,
				                                   transform.localScale.z + changeParentOne );
				
				// Growing ends clamped to exactly 1, which also lets input through again.
				if( transform.localScale.x >= 1f )
				{
					isChangeingState = true;
					isChangeing = false;
					transform.localScale = new Vector3(1f,1f,1f);
				}
			}
		}
	}

	public static Vector3 GetFireAim(Ray ray)
	{
		// Aims at the first hit on the object named GunFlat within 100 units; with no such hit the
		// aim is the world origin.
		RaycastHit[] hits =  Physics.RaycastAll(ray,100f);
		if(hits != null && hits.Length > 0)
		{
			for(int i = 0; i < hits.Length; i++)
			{
				if( hits[i].transform.gameObject.name.Equals("GunFlat") )
				{
					return hits[i].point;
				}
			}
		}
		return new Vector3(0,0,0);
	}
	
	void Fire(Vector3 aim)
	{
		transform.forward = aim - transform.position;
		
		// Fires only with enough money for the current level and fewer than 3 bullets in play.
		if(Common.GetMoney() >= Common.GetLevelNeedMoney(iLevel))//有足够的钱
		{
			if(main.GetBulletListCount() < 3)
			{
				Bullet bt = main.AddBullet(iLevel,transform.position, transform.rotation);
				bt.transform.Translate(0,0,0);
				bt.SetLevel(iLevel);
				
				bool isEnd = false;
				// Records whether this shot takes the balance from 200 or more to below 200, which
				// triggers the low-money tip once.
				if( Common.GetMoney() >= 200 )
				{
					isEnd = true;
				}
				int needMoney = Common.GetLevelNeedMoney(iLevel);
				if( Common.mDoubleMoeny)
				{
					// Double-money mode doubles the cost by a shift; e.g. 5 becomes 10.
					needMoney = needMoney << 1;
				}
				Common.SellMoney(needMoney);
				if(isEnd && (Common.GetMoney() < 200) )
				{
					main.TipsNoMoney();
				}
				
				if(iAnimation.isPlaying)
				{
					iAnimation.Stop();
				}
				iAnimation.CrossFade("idle");
				
				main.PlayerAudio(GameControl.AUDIOS.gun_shoot);
			}
		}
		else
		{
			
			if(Common.gameMode == Common.GAME_MODE.Super)
			{
				main.NoMoney();
			}
			else
			{
				//根据金钱自动换炮
				if(Common.GetMoney() > 0)
				{
					// Outside Super mode, a short balance drops the gun to level money-1; e.g. 3
					// money gives level 2, followed by the change animation.
					SetLevel(Common.GetMoney()-1);
					beChange();
				}
				else
				{
					main.NoMoney();
				}
			}
		}
	}
	
	void FireLight(Vector3 aim)
	{
		transform.forward = aim - transform.position;
		iLightingBullet.transform.position = transform.position;
		iLightingBullet.transform.rotation = transform.rotation;
		iLighting.SetActiveRecursively(true);
		iLightingBullet.SetNeedDel(false);
		// Start the lightning bullet 2 units ahead of the gun along its aim.
		iLightingBullet.transform.Translate(0,0,2);
		iLightingBullet.ReStart();
		
		if(iAnimation.isPlaying)
		{
			iAnimation.Stop();
		}
		iAnimation.CrossFade("idle");
		// Each lightning shot uses one super-gun charge while any remain.
		if(Common.iSuperGunNum > 0)
		{
			Common.iSuperGunNum--;
		}
	}
	
	void SetLevel(int l)
	{
		iLevel = l;
	}

	void SetTexture()
	{
		if(iGunType == GUN_TYPE.SUPER)
		{
			// Super hides every model but the last in the array, then shows index 7.
			for(int i = 0; i < gunModol.Length -1; i++)
			{
				gunModol[i].SetActiveRecursively(false);
			}
			gunModol[7].SetActiveRecursively(true);


		}
		else
		{
			gunModol[iLevel].SetActiveRecursively(true);
			for(int i = 0; i < gunModol.Length; i++)
			{
				if(i != iLevel)
				{
					gunModol[i].SetActiveRecursively(false);
				}
			}
		}

		// The animation is taken from the current level's model even in super mode.
		iAnimation = gunModol[iLevel].GetComponent<Animation>();


	}
		
	int GetLevel()
	{
		return iLevel;
	}
	
	public void ChangeLevel(int level)
	{
		// Ignored during a change or while super; the level wraps across 0..6, so 6+1 gives 0 and
		// 0-1 gives 6.
		if(isChangeing || iGunType == GUN_TYPE.SUPER)
			return ;
		int l = iLevel+level;
		if(l > 6)
		{
			l = 0;
		}
		else if(l < 0)
		{
			l = 6;
		}
		SetLevel(l);
		beChange();

		main.PlayerAudio(GameControl.AUDIOS.gun_level);
	}
	
	public void ChangeGun(GUN_TYPE t)
	{
		iGunType = t;
		if(t == GUN_TYPE.SUPER)
		{
			SetTexture();
			iEffect.SetActiveRecursively(true);
		}
		else
		{
			SetTexture();
			isLightFire = false;
			iEffect.SetActiveRecursively(false);
		}
		beChange ();
		// Reset the aim to face straight ahead.
		transform.forward = Vector3.forward;
	}
	
	void beChange()
	{
		isChangeing = true;
		isChangeingState = false;
	}

	public GUN_TYPE GetGunType()
	{
		return iGunType;
	}
}
