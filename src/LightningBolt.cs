using UnityEngine;

// Emits Lightning Bolts to the designated receivers at a random frequency within a set range.

public class LightningBolt : MonoBehaviour
{
	public Material lightningMaterial; // The material assigned to the Line Renderers that make up each lightning bolt. 

	public int branchesPerReceiver=1; // The number of lightning bolt branches per receiver (each branching off at a random point). [Warning: Can cause performance issues when set too high!]
	public int sectionsPerBranch=10; // The number of segments within each lightning bolt. [Warning: Can cause performance issues when set too high!]
	/// <summary>
	/// With the default of 5, each inner point shifts by up to 5 units on every axis.
	/// </summary>
	public float lightningBoltJitter=5f; // A multiplier for each segments offset from it's straight-line target position. 
	public float lightningWidth =1f; // The width of the Line Renderer lines that make up each lightning bolt section. 

	
	public GameObject[] lightningReceivers; // The receivers that assigned bolts will emit to.

	private LineRenderer[] lineRenderers; // The Line Renderer components assigned at run-time.
	private float timeCount; // The time elapsed since the last lightning strike.

	/// <summary>
	/// Used as a rate: a strike happens every 1/frequency seconds, so the default 60 redraws about
	/// every 16.7 ms, capped by the frame rate.
	/// </summary>
	public float lightningFrequency = 60.0f; // The average number of lightning bolts per second.
	
	void Start ()
	{
		if (lightningReceivers.Length<1) 
		{
			Debug.LogError("No receivers assigned to the Lightning Emitter.");	
			// Destroy takes effect later, so initialisation below still runs this frame.
			Destroy(this);
		}

		InitialiseLineRenderers();
	}

	public void Update ()
	{ 
		timeCount += Time.deltaTime;

		if (timeCount<(1.0f/lightningFrequency)) 
			return;

		timeCount=0.0f;

		// Renderers are used in receiver-major order, one block of branchesPerReceiver for each
		// receiver.
		int lightningParentsIndex = 0;

			for (int i=0;i<lightningReceivers.Length;i++)
			{
				Vector3 pointDiffVector = (lightningReceivers[i].transform.position-transform.position)/sectionsPerBranch;
				Vector3[] lightningTargets = new Vector3[sectionsPerBranch];
				// The first and last points are set straight to the emitter and receiver below, so
				// only the inner points are computed.
				for (int a=1;a<lightningTargets.Length-1;a++)
					lightningTargets[a]=transform.position+(pointDiffVector*a);
				
				for (int b=0;b<branchesPerReceiver;b++)
				{ 
					if (lineRenderers[lightningParentsIndex])
					{
						lineRenderers[lightningParentsIndex].SetPosition(0,transform.position);
						lineRenderers[lightningParentsIndex].SetPosition(lightningTargets.Length-1,lightningReceivers[i].transform.position);
						lineRenderers[lightningParentsIndex].SetWidth(lightningWidth,lightningWidth);

						for (int c=1;c<sectionsPerBranch-1;c++)
						{
							lineRenderers[lightningParentsIndex].SetPosition(c,(AddVectorJitter(lightningTargets[c],lightningBoltJitter)));
						}
					}
					lightningParentsIndex++;
				}
			}
	}
	public Vector3 AddVectorJitter(Vector3 vector, float jitter)
	{
		vector+=Vector3.left*Random.Range(-jitter,jitter);
		vector+=Vector3.up*Random.Range(-jitter,jitter);
		vector+=Vector3.forward*Random.Range(-jitter,jitter);
		return vector;
	}

	public void InitialiseLineRenderers()
	{
		// Deletes every existing child renderer first, so calling this again rebuilds the set
		// rather than adding to it.
		lineRenderers=gameObject.GetComponentsInChildren<LineRenderer>();
		
		if (lineRenderers!=null)
		{
			for (int i =0;i<lineRenderers.Length;i++)
				DestroyImmediate(lineRenderers[i].gameObject);
			
			lineRenderers=null;
		}

			// One renderer per branch per receiver, for example 2 receivers times 1 branch gives
			// 2.
			for (int i=0;i<(branchesPerReceiver*lightningReceivers.Length);i++)
				new GameObject{transform={parent=gameObject.transform},name="Line Renderer "+(i+1)}.AddComponent<LineRenderer>();

		
		lineRenderers=gameObject.GetComponentsInChildren<LineRenderer>();
		
		for (int i=0;i<lineRenderers.Length;i++)
		{
			lineRenderers[i].castShadows=false;
			lineRenderers[i].receiveShadows=false;
			lineRenderers[i].material=lightningMaterial;
			// Each bolt has one vertex per section, which matches the index range written in
			// Update.
			lineRenderers[i].SetVertexCount(sectionsPerBranch);
			lineRenderers[i].SetWidth(lightningWidth,lightningWidth);
		}

	}
	void InitialiseLights()
	{
	}

	void RandomiseLights()
	{
	}

}
