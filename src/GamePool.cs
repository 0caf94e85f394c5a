/*
 * Holds one GameObjectPool per prefab for dragons, bullets, explosions, money and garden icons,
 * and each type index selects a pool. The matching Load method must run before Spawn or Unspawn
 * for that kind, because until then the pool arrays are null. Every pool uses recursive activation
 * and is filled ahead of time. Spawns reuse inactive instances first and instantiate new ones only
 * when none are left.
 */
using UnityEngine;

public class GamePool : MonoBehaviour {	
	
	private GameObjectPool[]		myDragonPool;
	public	GameObject[]			myDragonPrefab;

	private GameObjectPool[]		myBulletPool;
	public	GameObject[]			myBulletPrefab;
	
	private GameObjectPool[]		myExplosionPool;
	public	GameObject[]			myExplosionPrefab;

	private GameObjectPool[]		myMoneyPool;
	public	GameObject[]			myMoneyPrefab;
	
	private GameObjectPool[]		iGardenUsePool;
	public	GameObject[]			mGardenPrefab;

	void Awake(){
	}

	void InitializeGameObject(GameObject target)
	{

	}
	
	/// <summary>
	/// aNumber is read in parallel with aPrefab and must be at least as long. Each pool pre-creates
	/// aNumber[i] inactive dragons.
	/// </summary>
	public	void	LoadDragon( GameObject[] aPrefab, int[] aNumber ){
		myDragonPool = new GameObjectPool[aPrefab.Length];
		for( int i=0;i<aPrefab.Length;i++){
			myDragonPool[i] = new GameObjectPool(aPrefab[i],0,InitiallizeDragon,true);
			myDragonPool[i].PrePopulate(aNumber[i]);
		}
	}

	/// <summary>
	/// The pool calls this only for newly instantiated objects, never for reused ones. It is empty,
	/// so those objects get no extra setup.
	/// </summary>
	void InitiallizeDragon(GameObject target)
	{
		
	}
	
	/// <summary>
	/// aType follows the order of the prefab array given to LoadDragon. The returned object may be
	/// a reused instance moved to aPoint.
	/// </summary>
	public	GameObject SpawnmyDragon(int aType,Vector3 aPoint,Quaternion aRotation)
	{
		return myDragonPool[aType].Spawn(aPoint,aRotation);
	}
	
	public	void UnspawnmyDragon(int aType,GameObject obj)
	{
		// An object already waiting in the pool is ignored. It must be returned to the same type
		// index it came from.
		myDragonPool[aType].Unspawn(obj);
	}
	
	public	void	LoadBullet( GameObject[] aPrefab, int[] aNumber ){
		myBulletPool = new GameObjectPool[aPrefab.Length];
		for( int i=0;i<aPrefab.Length;i++){
			myBulletPool[i] = new GameObjectPool(aPrefab[i],0,InitiallizeBullet,true);
			myBulletPool[i].PrePopulate(aNumber[i]);
		}
	}
	
	void InitiallizeBullet(GameObject target)
	{
		
	}
	
	public	GameObject SpawnmyBullet(int aType,Vector3 aPoint,Quaternion aRotation)
	{
		return myBulletPool[aType].Spawn(aPoint,aRotation);
	}
	
	public	void UnspawnmyBullet(int aType,GameObject obj)
	{
		myBulletPool[aType].Unspawn(obj);
	}
	
	
	/// <summary>
	/// The explosion pools are private and can only be used from inside this class.
	/// </summary>
	void	LoadExplosion( GameObject[] aPrefab, int[] aNumber ){
		myExplosionPool = new GameObjectPool[aPrefab.Length];
		for( int i=0;i<aPrefab.Length;i++){
			myExplosionPool[i] = new GameObjectPool(aPrefab[i],0,InitiallizeExplosion,true);
			myExplosionPool[i].PrePopulate(aNumber[i]);
		}
	}
	
	void InitiallizeExplosion(GameObject target)
	{
		
	}
	
	GameObject SpawnmyExplosion(int aType,Vector3 aPoint,Quaternion aRotation)
	{
		return myExplosionPool[aType].Spawn(aPoint,aRotation);
	}
	
	void UnspawnmyExplosion(int aType,GameObject obj)
	{
		myExplosionPool[aType].Unspawn(obj);
	}
	
	public	void	LoadMoney( GameObject[] aPrefab, int[] aNumber ){
		myMoneyPool = new GameObjectPool[aPrefab.Length];
		for( int i=0;i<aPrefab.Length;i++){
			myMoneyPool[i] = new GameObjectPool(aPrefab[i],0,InitiallizeMoney,true);
			myMoneyPool[i].PrePopulate(aNumber[i]);
		}
	}
	
	void InitiallizeMoney(GameObject target)
	{
		
	}
	
	public	GameObject SpawnmyMoney(int aType,Vector3 aPoint,Quaternion aRotation)
	{
		return myMoneyPool[aType].Spawn(aPoint,aRotation);
	}
	
	public	void UnspawnmyMoney(int aType,GameObject obj)
	{
		myMoneyPool[aType].Unspawn(obj);
	}
	
	/// <summary>
	/// Each garden icon pool is always pre-filled with exactly two instances.
	/// </summary>
	public	void	LoadGardenIcon(GameObject[] aPrefab){
		iGardenUsePool = new GameObjectPool[aPrefab.Length];
		for( int i=0;i<aPrefab.Length;i++){
			iGardenUsePool[i] = new GameObjectPool(aPrefab[i],0,InitiallizeMoney,true);
			iGardenUsePool[i].PrePopulate(2);
		}
	}
	
	public	GameObject SpawnGardenIcon(int aType,Vector3 aPoint,Quaternion aRotation){
		return iGardenUsePool[aType].Spawn(aPoint,aRotation);
	}
	
	public	void UnspawnGardenIcon(int aType,GameObject obj){
		iGardenUsePool[aType].Unspawn(obj);
	}
}
