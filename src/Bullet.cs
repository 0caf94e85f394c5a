/*
 * A projectile that adds up the distance it travels each frame and turns into an Explosion through
 * main.AddExplosion. Ordinary levels explode once that distance reaches
 * Common.iLevelRange[iLevel], or when they touch an idle Dragon. The SUPER type behaves
 * differently. After ReStart it holds still for one second, then moves at iSpeed. It kills idle
 * dragons outright on contact. When asked to be deleted, it stops and reports a one-second delete
 * time instead.
 */
using UnityEngine;

public class Bullet : MyGameObject {

	public 		enum BULLET_TYPE{
		LEVEL0,
		LEVEL1,
		LEVEL2,
		LEVEL3,
		LEVEL4,
		LEVEL5,
		LEVEL6,
		SUPER,
	};
	public 		BULLET_TYPE			iBulletType;
	private		float				iDelTime;
	private		int					iLevel;
	private		float				iRange;
	private 	float				superFireTime;
	private		bool				isEnd;
	private		ParticleEmitter		iParticleEmitter;

	// Use this for initialization
	protected override void Awake () {
		base.Awake ();
		iRange = 0;
		iParticleEmitter = gameObject.GetComponentInChildren<ParticleEmitter>();
	}
	
	// Update is called once per frame
	protected override void Update () {
		base.Update ();
		// The distance grows by speed times frame time. At iCurSpeed 50 and a 0.02 s frame, iRange
		// grows by 1 per frame.
		iRange += iCurSpeed * Time.deltaTime;
		if( iBulletType != BULLET_TYPE.SUPER && iRange >= Common.iLevelRange[iLevel] ){
			DoExplosion();
		}
		if(iBulletType == BULLET_TYPE.SUPER){
			// superFireTime counts down from the 1 set in ReStart. When it reaches zero, the held
			// bullet gets its full speed and the shoot_light sound plays once.
			if(superFireTime > 0){
				superFireTime -= Time.deltaTime;
				if((superFireTime <= 0)){
					superFireTime = 0;
					iCurSpeed = iSpeed;
					main.PlayerAudio(GameControl.AUDIOS.shoot_light);
				}
			}
			// The SUPER bullet cancels the delete request, stops, and exposes a 1 s delay through
			// GetDelTime. isEnd keeps this from repeating until the next ReStart.
			if(NeedDel() && !isEnd){
				SetNeedDel(false);
				iCurSpeed = 0;
				iDelTime = 1;
				isEnd = true;
			}
		}
	}
	
	public 	float	GetDelTime(){
		return iDelTime;
	}
	
	public	void	SetDelTime( float t ){
		iDelTime = t;
	}
	
	public override void ReStart(){
		base.ReStart();
		iRange = 0;
		if(iBulletType == BULLET_TYPE.SUPER){
			superFireTime = 1;
			iCurSpeed = 0;
			isEnd = false;
		}
		// A missing or destroyed emitter converts to false and is skipped.
		if(iParticleEmitter){
			iParticleEmitter.ClearParticles();
		}
	}
	
	public	BULLET_TYPE	GetBulletType(){
		return iBulletType;
	}
	
	public override void OnTriggerEnter( Collider other ){
		if( other.transform.parent && other.transform.parent.gameObject.CompareTag("Dragon") ){
			Dragon dragon = other.transform.parent.gameObject.GetComponent<Dragon>();
			if( dragon.GetState() == Dragon.DRAGON_STATE.IDLE ){
				if( iBulletType != BULLET_TYPE.SUPER ){
					DoExplosion();
				}else{
					//执行一个特殊效果
					if( superFireTime <= 0 ){
						dragon.ToDead();
						Common.ReportAchievement(8);
					}
				}
				base.OnTriggerEnter(other);
			}
		}
	}
	
	private	void	DoExplosion(){
		main.AddFireNum();
		if(iBulletType != BULLET_TYPE.SUPER){
			isNeedDel = true;
		}
		iRange = 0;
		Explosion explosion = main.AddExplosion(Explosion.EXPLOSION_TYPE.NORMAL,iLevel,transform.position,transform.rotation);
		explosion.SetHitRate(GetHitRate());
		// A SUPER blast overrides the level hit rate with 1000. Explosion multiplies this by the
		// dragon's rate, so any positive rate clears the random roll.
		if(iBulletType == BULLET_TYPE.SUPER){
			explosion.SetHitRate(1000);
		}
		explosion.SetLevel(iLevel);
		main.PlayerAudio(GameControl.AUDIOS.gun_hit);
	}
		
	public void		SetLevel(int l){
		iLevel = l;
		// The level doubles as the enum index. For example, 0 maps to LEVEL0 and 7 maps to SUPER.
		iBulletType = (BULLET_TYPE)iLevel;
	}
	
	private int GetLevel(){
		return iLevel;
	}
	
	private float GetHitRate(){
		return Common.GetLevelHitRate(iLevel);
	}
	
	private int GetNeedMoney(){
		return Common.GetLevelNeedMoney(iLevel);
	}
	
}
