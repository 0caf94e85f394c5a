/*
 * A coin that pops up where it spawns, rests for 0.5 to 1 second, then flies to the object tagged
 * MoneyAim. On contact it adds its value to Common and waits for its particles to fade before
 * GameControl removes it. ReStart readies a pooled coin for another use.
 */
using UnityEngine;

public class Money : MyGameObject
{
	public enum MONEY_TYPE
	{
		NORMAL,	
	};
	
	public enum MoneyState
	{
		IDLE,
		FLY,
		ONDISMISS,
	};

	
	MoneyState iState;
	int num;
	float iTime;
	public MONEY_TYPE iMoneyType;
	public ParticleEmitter emit;
	GameObject iAim;
	float iSpeedAdd = 2f; //速度增量

	protected override void Awake()
	{
		base.Awake ();
		iState = MoneyState.IDLE;
		iTime = Random.Range(0.5f,1f);
		iAim = GameObject.FindWithTag("MoneyAim");
		ReStart();
	}

	/// <summary>
	/// Overrides the base Update without calling it, so coins skip the forward motion and the
	/// out-of-bounds flag.
	/// </summary>
	protected override void Update ()
	{
		if(iState == MoneyState.IDLE)
		{
			if(iTime > 0)
			{
				iTime -= Time.deltaTime;
			}
			if(iTime <= 0)
			{
				iState = MoneyState.FLY;
				// In flight, gravity is off and the collider becomes a trigger so the coin can
				// pass through to the aim.
				rigidbody.useGravity = false;
				BoxCollider b = gameObject.GetComponent<BoxCollider>();
				b.isTrigger = true;

				main.PlayerAudio(GameControl.AUDIOS.get_coin);
			}
		}
		else if(iState == MoneyState.FLY)
		{
			if(iSpeed > 2f)
			{
				// Speed eases from 5 down to 2 at 2 per second.
				iSpeed -= iSpeedAdd*Time.deltaTime;
				if(iSpeed < 2f)
				{
					iSpeed = 2f;
				}
			}
			// Velocity is the offset to the aim times speed, so the coin slows as it closes in; 10
			// units away at speed 5 gives 50 units per second.
			rigidbody.velocity = iAim.transform.position - transform.position;
			rigidbody.velocity *= iSpeed;
		}
		else if(iState == MoneyState.ONDISMISS)
		{
			iTime -= Time.deltaTime;
			if(iTime <= 0)
			{
				iState = MoneyState.IDLE;
				main.RemoveMoney(this);
			}
		}
	}

	public void SetMoney(int n)
	{
		num = n;
	}

	public override void ReStart ()
	{
		base.ReStart ();
		iSpeed = 5f;
		iTime = Random.Range(0.5f,1f);
		iState = MoneyState.IDLE;
		rigidbody.useGravity = true;
		emit.emit = true;
		BoxCollider b = gameObject.GetComponent<BoxCollider>();
		b.isTrigger = false;
		float x = Random.Range ( 800f, 1000f );
		transform.Translate(0,1f,0);
		rigidbody.AddForce( transform.up * x );
		rigidbody.AddTorque(transform.right * 100);
	}
	
	public MONEY_TYPE GetMoneyType()
	{
		return iMoneyType;
	}
	
	public override void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.CompareTag("MoneyAim"))
		{
			Common.AddMoney(num);
			emit.emit = false;
			iState = MoneyState.ONDISMISS;
			// Wait as long as the longest particle life before removal.
			iTime = emit.maxEnergy;
			main.PlayerAudio(GameControl.AUDIOS.get_money);
		}
	}
}
