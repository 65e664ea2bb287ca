/*
 * Shows remaining lives as a row of prefab icons: Awake instantiates a fixed number as children
 * spaced k_xOffset apart, setNumberLives shows the first numLives of them, and Update lays them
 * out again whenever k_xOffset changes.
 */
using UnityEngine;
using System.Collections.Generic;
using HelperExtensions;

public class HUDLives : MonoBehaviour 
{
	public GameObject prefab;

	/// <summary>
	/// Read only in Awake; lives beyond this count have no icon, so 5 lives with 3 instances shows
	/// 3.
	/// </summary>
	[TooltipAttribute("Relaunch, if edited")]
	public int 					k_numAllocatedInstances					= 3;
	List<GameObject>			m_instances;

	public float 				k_xOffset								= 1.0f;
	float						last_k_xOffset;

	/// <summary>
	/// Hides icons from index numLives onward, so zero or negative lives hide them all.
	/// </summary>
	public void setNumberLives(int numLives)
	{
		for(int idx = 0; idx < k_numAllocatedInstances; ++idx)
		{
			bool enabled					= (idx < numLives);
			
			m_instances[idx].SetActive(enabled);
		}
	}
	
	//real time refresh as we enter/exit play
	void refresh()
	{
		Vector3 position							= transform.position;
		for(int idx = 0; idx < k_numAllocatedInstances; ++idx)
		{
			m_instances[idx].transform.localPosition	= position;
			
			position.x								+= k_xOffset;
		}
	}
	
	void Awake() 
	{
		init();
	}
	
	void Start () 
	{
	}

	void Update () 
	{
		// The tolerance compare keeps float noise from causing a relayout, so refresh runs only
		// when the offset really changes.
		if(!ExtMethods.IsWithinTolerance(last_k_xOffset, k_xOffset, 0.0001f))
		{
			last_k_xOffset								= k_xOffset;
			refresh ();
		}
	}

	/// <summary>
	/// Before parenting, localPosition equals the world position, and assigning transform.parent
	/// keeps that position, so the icons start at this object's position and step right by
	/// k_xOffset.
	/// </summary>
	void init()
	{
		m_instances									= new List<GameObject>(k_numAllocatedInstances);
		Helpers.assert(m_instances != null);
		Vector3 position							= transform.position;
		for(int i = 0; i < k_numAllocatedInstances; ++i)
		{
			Helpers.assert(prefab != null, "Please drop a prefab into " + 
			               "HUDLives");
			GameObject instantiated					= Helpers.instantiatePrefab(prefab);
			Helpers.assert(instantiated != null, "Failed to instantiatePrefab " + prefab + " in HUDLives");
			instantiated.transform.localPosition	= position;
			
			instantiated.transform.parent			= this.transform;
			
			m_instances.Add(instantiated);
			
			position.x								+= k_xOffset;
		}
		
		last_k_xOffset								= k_xOffset;
	}
}
