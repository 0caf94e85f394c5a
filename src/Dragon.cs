/*
 * Controls one dragon through three states. In IN_GROUND, Update steers it inside a bounded ground
 * area and skips base.Update. In IDLE, it runs a delayed animation start and a hit timer that
 * restores speed. In DEAD, it waits for the death clip to finish and then hands itself to
 * main.CatchDragon. Explosion and Bullet drive the changes through GetState, BeHit and ToDead.
 * ReStart returns the dragon to IDLE with cleared counters.
 */
using UnityEngine;

public class Dragon : MyGameObject {
	public enum DRAGON_STATE{
		IDLE,
		DEAD,
		IN_GROUND,
	};
	
	public enum DRAGON_TYPE{
		XI_ZHUA_LONG,
		XUE_XING_LONG,
		XI_E_LONG,
		QIE_DAN_LONG,
		JI_LONG,
		TUO_JIANG_LONG,
		SI_JI_LONG,
		SAN_JIAO_LONG,
		YI_LONG,
		LIANG_LONG,
		BA_WANG_LONG,
		KONG_ZHUA_LONG,
		LEI_LONG,
		WU_CHI_YI_LONG,
	};
	
	public	DRAGON_TYPE				iDragonType;
	public	int						iMoney;
	public	int						Energy;
	public	Vector3					mIconPostion;
	
	private	DRAGON_STATE			iState;
	private Animation				iAnimation;
	public 	float					iAnimationSpeed = 1f;
	private	float					iAnimationStartTime;
	/// <summary>
	/// A countdown. When it elapses, all animation clips return to speed 1 and iCurSpeed returns to
	/// iSpeed.
	/// </summary>
	private	float					iBeHitTime;
	private	float					iDeadTime;
	private	bool					canRunAway;
	private	float					iTurnDirTime;
	private int						iGroundIndex;
	
	public	GameObject				iYinying;
	private	AudioSource				iAudioSource;
	/// <summary>
	/// Explosion counts hits here outside NORMAL mode, and ReStart resets it to zero.
	/// </summary>
	public	int						beHitNum;
	private	bool					isFlee;
	
	public	void	SetIndex( int index ){
		iGroundIndex = index;
	}
	
	public	int		GetIndex(){
		return iGroundIndex;
	}
	
	protected override void Awake () {
		base.Awake ();
		iAnimation = GetComponentInChildren<Animation>();
		iAnimation.Stop();
		iState = DRAGON_STATE.IDLE;
		iAnimation.CrossFade("idle");
		// The inspector speed applies only to the idle clip, and only once in Awake.
		iAnimation["idle"].speed = iAnimationSpeed;
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	/// <summary>
	/// The dragon stays in this roaming state until ReStart sets IDLE again.
	/// </summary>
	public	void	InitGroundDragon(int index){
		iState = DRAGON_STATE.IN_GROUND;
		iGroundIndex = index;
	}
	
	// Update is called once per frame
	protected override void Update () {
		// The allowed area spans z from -145 to -100. Its x limits widen with z. At z -145 the
		// range is ±11, at -122.5 it is ±16, and at -100 it is ±21.
		if(iState ==DRAGON_STATE.IN_GROUND){
			float deg = 0;
			float zMin = -145;
			float zMax = -100;
			float wMin = -11;
			float wMax = 11;
			float	iMinX;
			float	iMaxX;
			float	iNowX;
			float	iNowZ;
			iMinX = wMin - (transform.position.z - zMin)/(zMax - zMin)*10;
			iMaxX = wMax + (transform.position.z - zMin)/(zMax - zMin)*10;
			transform.Translate( 0, 0, iCurSpeed*Time.deltaTime );
			iNowX = transform.position.x;
			iNowZ = transform.position.z;
			// Each limit crossed clamps that coordinate and adds a random yaw of 0.9 to 270
			// degrees. A corner crossing can therefore turn the dragon twice in one frame.
			if( iNowX < iMinX ){
				iNowX = iMinX;
				deg = Random.Range( 0.9f , 270 );
				transform.Rotate( transform.up*deg);
			}
			if( iNowX > iMaxX ){
				iNowX = iMaxX;
				deg = Random.Range( 0.9f , 270 );
				transform.Rotate( transform.up*deg);
			}
			if( iNowZ < zMin ){
				iNowZ = zMin;
				deg = Random.Range( 0.9f , 270 );
				transform.Rotate( transform.up*deg);
			}
			if( iNowZ > zMax ){
				iNowZ = zMax;
				deg = Random.Range( 0.9f , 270 );
				transform.Rotate( transform.up*deg);
			}
			transform.position = new Vector3( iNowX,transform.position.y,iNowZ );
			// Returning here skips base.Update and all of the state handling below.
			return;
		}
		base.Update ();
		//IDLE
		if( iState == DRAGON_STATE.IDLE ){
			// While a start delay is pending, any playing animation is stopped first. Only then
			// does the delay count down, and when it ends Play resumes the default clip.
			if( iAnimationStartTime >0 ){
				if(iAnimation.isPlaying ){
					iAnimation.Stop();
				}else if( !iAnimation.isPlaying ){
					iAnimationStartTime -= Time.deltaTime;
					if( iAnimationStartTime <= 0 ){
						iAnimationStartTime = 0;
						iAnimation.Play();
					}
				}
			}
			if( iBeHitTime > 0 ){
				iBeHitTime -= Time.deltaTime;
				if( iBeHitTime <= 0){
					iBeHitTime = 0;
					foreach( AnimationState state in iAnimation  ){
						state.speed = 1.0f;
					}
					iCurSpeed = iSpeed;
				}
			}
		}else if( iState == DRAGON_STATE.DEAD ){
			iDeadTime += Time.deltaTime;
			// Once the death clip has finished, this call repeats on every frame until something
			// changes the state.
			if( !iAnimation.isPlaying ){
				main.CatchDragon( this );
			}
		}
	}
	
	public	DRAGON_TYPE		GetDragonType(){
		return iDragonType;
	}
	
	public	override void	ReStart(){
		base.ReStart();
		iState = DRAGON_STATE.IDLE;
		iAnimation.CrossFade("idle");
		iDeadTime = 0;
		canRunAway = true;
		iTurnDirTime = 5;
		beHitNum = 0;
		isFlee = false;
		// Scale is reset to 1, so any scaling applied elsewhere does not carry over to the next
		// use.
		transform.localScale = new Vector3(1,1,1);
	}
	
	public	void	SetAnimationStartTime( float time ){
		iAnimationStartTime = time;
	}
	
	public	float	GetHitRate(){
		// The table is indexed by enum order, so DRAGON_TYPE must list types in the same order as
		// Common.DRAGON_HIT_RATE.
		return Common.DRAGON_HIT_RATE[(int)iDragonType];
	}
	
	public	int		GetMoney(){
		return iMoney;
	}
	
	public	int		GetEnergy(){
		return Energy;
	}
	
	public	void	BeHit(){
		// In NORMAL mode every type except BA_WANG_LONG and KONG_ZHUA_LONG can react to a hit. If
		// running away is allowed, it has a 25% chance to turn away from the gun and double its
		// speed. Repeated successes compound, for example 4 to 8 to 16.
		if( Common.gameMode == Common.GAME_MODE.NORMAL ){
			if( iDragonType != DRAGON_TYPE.BA_WANG_LONG && iDragonType != DRAGON_TYPE.KONG_ZHUA_LONG){
				if(canRunAway){
					float f = Random.Range(0f,100f);
					if(f < 25){
						transform.forward = transform.position - new Vector3( main.GetGun().transform.position.x,0,main.GetGun().transform.position.z );
						iCurSpeed = iCurSpeed *2;
					}
				}
			}
		}else{
			// In other modes the dragon gets a single 20% chance to flee at its DRAGON_FELL_SPEED
			// table speed. isFlee blocks further rolls until ReStart.
			if(!isFlee){
				float f = Random.Range(0f,100f);
				if(f < 20){
					isFlee = true;
					iCurSpeed = Common.DRAGON_FELL_SPEED[(int)iDragonType];
				}
			}
		}
	}
	
	public	void	ToDead(){
		iState = DRAGON_STATE.DEAD;
		iAnimation.CrossFade("dead");
		iCurSpeed = 0;
		// The five branches together cover all fourteen types, so every death plays one of five
		// sounds.
		if( iDragonType == DRAGON_TYPE.QIE_DAN_LONG || iDragonType == DRAGON_TYPE.XI_E_LONG || iDragonType == DRAGON_TYPE.XI_ZHUA_LONG || iDragonType == DRAGON_TYPE.XUE_XING_LONG ){
			main.PlayerAudio(GameControl.AUDIOS.dragon0);
		}else if( iDragonType == DRAGON_TYPE.SI_JI_LONG ){
			main.PlayerAudio(GameControl.AUDIOS.dragon1);
		}else if( iDragonType == DRAGON_TYPE.YI_LONG || iDragonType == DRAGON_TYPE.WU_CHI_YI_LONG ){
			main.PlayerAudio(GameControl.AUDIOS.dragon2);
		}else if( iDragonType == DRAGON_TYPE.KONG_ZHUA_LONG || iDragonType == DRAGON_TYPE.BA_WANG_LONG ){
			main.PlayerAudio(GameControl.AUDIOS.dragon4);
		}else if( iDragonType == DRAGON_TYPE.JI_LONG || iDragonType == DRAGON_TYPE.SAN_JIAO_LONG || iDragonType == DRAGON_TYPE.LIANG_LONG || iDragonType == DRAGON_TYPE.LEI_LONG || iDragonType == DRAGON_TYPE.TUO_JIANG_LONG ){
			main.PlayerAudio(GameControl.AUDIOS.dragon3);
		}
	}
	
	public	DRAGON_STATE	GetState(){
		return iState;
	}
	
	public	void	SetCanRunAway( bool b ){
		canRunAway = b;
	}
}
