using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameObjectPool
{
	public delegate void DInitializationFunction(GameObject obj);
	
	// The gameobject to spawn
	private GameObject prefab;
	// Inactive gameobjects
	private Stack available;
	// All the gameobjects
	private ArrayList all;
	// The function called when a new object is created
	private DInitializationFunction initializationFunction;
	// Set this to false to use the active flag instead
	private bool setActiveRecursively;
	
	public GameObjectPool(GameObject prefab, int initialCapacity, DInitializationFunction initializationFunction, bool setActiveRecursively)
	{
		this.prefab = prefab;
		// Allocate empty stack & all list
		if (initialCapacity > 0)
		{
			available = new Stack(initialCapacity);
			all = new ArrayList(initialCapacity);
		}
		else
		{
			available = new Stack();
			all = new ArrayList();
		}
		this.initializationFunction = initializationFunction;
		this.setActiveRecursively = setActiveRecursively;
				
	}
	
	/// <summary>
	/// Reused objects keep their old component state; only a new instance gets the initialization
	/// function.
	/// </summary>
	public GameObject Spawn(Vector3 position, Quaternion rotation)
	{
		GameObject obj;
		if (available.Count == 0)
		{
			obj = Object.Instantiate(prefab, position, rotation) as GameObject;
			// Initializer function
			if (initializationFunction != null) initializationFunction(obj);
			// Add it to all
			all.Add(obj);
		}
		else
		{
			obj = available.Pop() as GameObject;
			Transform t = obj.transform;
			t.position = position;
			t.rotation = rotation;
			
			// Readd to enable components
			SetActive(obj, true);
		}
		return obj;
	}
	
	public bool Unspawn(GameObject obj)
	{
		// Unspawning the same object twice is ignored and returns false, so it cannot sit in the
		// stack twice.
		if(!available.Contains(obj))
		{
			// Push it
			available.Push(obj);
			// Disable it
			SetActive(obj, false);
			return true;
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// Spawns every object first and only then unspawns them; unspawning inside the first loop
	/// would make each Spawn reuse the same object.
	/// </summary>
	public void PrePopulate(int count)
	{
		GameObject[] temp = new GameObject[count];
		for(int i = 0; i < count; i++)
		{
			temp[i] = Spawn(Vector3.zero, Quaternion.identity);
			SetActive(temp[i], false);
		}
		for(int i = 0; i < count; i++)
		{
			Unspawn(temp[i]);
		}
	}
	
	public void UnspawnAll ()
	{
		for (int i = 0; i < all.Count; i++)
		{
			GameObject obj = (GameObject)all[i];
			// Only active objects are returned, so ones already in the stack are not pushed again.
			if (obj.active) Unspawn(obj);
		}
	}
	
	public void Clear()
	{
		// Unspawn all
		UnspawnAll();
		// Remove all from list
		available.Clear();
		all.Clear();
	}
	
	public int GetActiveCount()
	{
		// Assumes every object in the stack is also in the list.
		return all.Count - available.Count;
	}
	
	public int GetAvailableCount()
	{
		return available.Count;
	}
	
	public GameObject GetPrefab()
	{
		return prefab;
	}

	// Execute a function for all objects, active only if needed
	public void ForEach(DInitializationFunction  func , bool activeOnly)
	{
		for (int i = 0; i < all.Count; i++)
		{
			GameObject obj = all[i] as GameObject;
			if (!activeOnly || obj.active)
			{
				func(obj);
			}
		}
	}
	
	private void SetActive(GameObject obj, bool val)
	{
		if(setActiveRecursively)obj.SetActiveRecursively(val);
		else obj.active = val;
	}
	
}
