/*
 * A blast that fires each child particle emitter once and resolves damage on its first Start. It
 * takes every dragon collider inside a sphere of radius Common.iExplosionRadius[iLevel]/2. Because
 * Start reads iLevel and iHitRate, SetLevel and SetHitRate must run before it. Kills, distinct
 * kinds and collected money feed the combo counter and achievements. The object destroys itself
 * after three seconds.
 */
using UnityEngine;

public class Explosion : MyGameObject {

	public	enum	EXPLOSION_TYPE{
		NORMAL,
	};
	
	public	EXPLOSION_TYPE	iExplosionType;
	private	float			iExplosion;
	private	float			iHitRate;
	
	private	int				iLevel;
	
	// Use this for initialization
	protected override void Awake () {
		base.Awake();
	}
	
	// Update is called once per frame
	protected override void Update () {
		base.Update();
		iExplosion += Time.deltaTime;
		// The GameObject is destroyed outright after 3 s of accumulated frame time.
		if( iExplosion >= 3 ){
			iExplosion = 0;
			Destroy( gameObject );
		}
	}
	
	public override void ReStart(){
		base.ReStart();
		OneShotEmitters();
	}
	
	private	EXPLOSION_TYPE	GetExplosionType(){
		return iExplosionType;
	}
	
	void	Start(){
		OneShotEmitters();
		ExplosionE();
	}
	
	private	void	OneShotEmitters(){
		for( int i=0;i<transform.childCount;i++ ){
			Transform child = transform.GetChild(i);
			// Each emitter stops continuous emission, sets its animator to self-destruct, and
			// emits a single burst. Each emitter child is expected to carry a ParticleAnimator.
			if( child.particleEmitter ){
				child.particleEmitter.emit = false;
				child.GetComponent<ParticleAnimator>().autodestruct = true;
				child.particleEmitter.Emit();
			}
		}
	}
	
	private	void	ExplosionE(){
		Vector3 position = transform.position;
		// A table entry of 10 gives a sphere of radius 5.
		float range = Common.iExplosionRadius[iLevel]/2;
		Collider[] hitColliders = Physics.OverlapSphere(position,range);
		int collectNum = 0;
		// Holds up to ten distinct dragon types killed by this blast, with -1 marking an empty
		// slot. collectNum counts how many slots get filled.
		int[]	moneyType = new int[10];
		int		money = 0;
		for( int i=0;i<moneyType.Length;i++ ){
			moneyType[i] = -1;
		}
		
		bool	AddHitNum = false;
		foreach( Collider collider in hitColliders ){
			if( !collider ) continue;
			if( !collider.transform.parent ) continue;
			if( collider.transform.parent.gameObject.CompareTag("Dragon") ){
				Dragon dragon = collider.transform.parent.gameObject.GetComponent<Dragon>();
				if( dragon.GetState() == Dragon.DRAGON_STATE.IDLE && dragon){
					if( Common.gameMode == Common.GAME_MODE.NORMAL ){
						// In NORMAL mode a kill happens when a roll from 0 to 100 falls below the
						// dragon rate times the bullet rate. Ground index 3 adds 1 to that chance,
						// and XI_ZHUA_LONG always uses 80. For example, a dragon rate of 2 and a
						// bullet rate of 5 give a 10% chance.
						float hitRate = Random.Range(0f,100f);
						float dragonHitRate = dragon.GetHitRate()*iHitRate;
						if(Common.iCurGroundIndex == 3) dragonHitRate += 1;
						if( dragon.GetDragonType() == Dragon.DRAGON_TYPE.XI_ZHUA_LONG ) dragonHitRate = 80;
						if( hitRate < dragonHitRate ){
							dragon.ToDead();
							// The search stops at the type if it is already recorded, or claims
							// the first empty slot, so each type is counted once.
							for( int j=0;j<moneyType.Length;j++ ){
								if( moneyType[j] == (int)dragon.GetDragonType())
									break;
								if( moneyType[j] == -1 ){
									moneyType[j] = (int)dragon.GetDragonType();
									collectNum++;
									break;
								}
							}
							if(dragon.GetDragonType() == Dragon.DRAGON_TYPE.BA_WANG_LONG){
								Common.ReportAchievement(4);
							}
							AddHitNum = true;
							money += dragon.GetMoney();
						}else{
							dragon.BeHit();
						}
					}else{
						// In other modes the same table is used as the number of hits needed. With
						// a value of 3, the third blast that reaches the dragon kills it.
						dragon.beHitNum++;
						if(dragon.beHitNum >= Common.DRAGON_HIT_RATE[(int)dragon.GetDragonType()]){
							dragon.ToDead();
						}else{
							dragon.BeHit();
						}
					}
				}
			}
		}
		if( collectNum >= 3 ){
			Common.ReportAchievement(3);
		}
		// Any kill extends the combo, while a blast with no kill reports a miss.
		if( AddHitNum ){
			//连击
			Common.AddHitDragonNum();
		}else{
			Common.NoHitDragon();
		}
		// Money from a single blast is tested against two thresholds, so 100 or more reports both
		// achievements.
		if( money >= 50 ){
			Common.ReportAchievement(1);
		}
		if( money >= 100 ){
			Common.ReportAchievement(2);
		}
	}
	
	public	void	SetHitRate(float h){
		iHitRate = h;
	}
	
	public	void	SetLevel(int level){
		iLevel = level;
	}
}
