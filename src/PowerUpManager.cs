/*
 * Fires the one-time presentation for a collected power-up when constructed. Init switches on the
 * stored type: an energy boost triggers EVENT_ENERGY_INCREASE, and every type instantiates its
 * animation and text prefabs. The keyboard prefab is reparented into the level hierarchy. The
 * listener methods and Update do nothing, so all effects happen inside the constructor.
 */
using System;
using UnityEngine;

public class PowerUpManager  : EventListener
{
	public enum PowerUpTypes
	{
		/// <summary>
		/// COUNT is the number of real types. None sits outside the range and matches no case in
		/// Init.
		/// </summary>
		None = -1,
		ENERGYBOOST,//0
		MUSCLEWOMAN,
		UNICORN,
		BABYDUCKS,
		GUARDIAN,
		KEYBOARD,
		POWERBOUNCER,
		COUNT
	}
	
	private PowerUpTypes m_ePowerUpType;


	private GameObject	m_ptrMagnetCollider;

	private bool m_bTouched;

	/// <summary>
	/// Initializes a new instance of the <see cref="PowerUpManager"/> class.
	/// </summary>
	/// <param name="powerType">Power type.</param>
	public PowerUpManager( PowerUpTypes powerType )
	{
		m_ePowerUpType 		= powerType;

		Init(); 
	}

	/// <summary>
	/// Init this instance.
	/// </summary>
	private void Init()
	{
		// Types without a case, such as None, instantiate nothing. Apart from the event raised for
		// ENERGYBOOST, the spawned objects are not kept.
		switch(m_ePowerUpType)
		{

		case PowerUpTypes.ENERGYBOOST:
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ENERGY_INCREASE,null);
			UnityEngine.Object.Instantiate(Resources.Load("Prefabs/AnimationObjects/TextEnergyImage"));
			break;

		case PowerUpTypes.MUSCLEWOMAN:
			UnityEngine.Object.Instantiate(Resources.Load("Prefabs/AnimationObjects/run lady"));
			UnityEngine.Object.Instantiate(Resources.Load("Prefabs/AnimationObjects/TextMuscleWomenImage"));
			break;

		case PowerUpTypes.UNICORN:
			UnityEngine.Object.Instantiate(Resources.Load("Prefabs/AnimationObjects/Unicorn"));
			UnityEngine.Object.Instantiate(Resources.Load("Prefabs/AnimationObjects/TextUnicornsImage"));
			break;

		case PowerUpTypes.BABYDUCKS :
			UnityEngine.Object.Instantiate(Resources.Load("Prefabs/AnimationObjects/TextBabyDucksImage"));
			break;

		case PowerUpTypes.GUARDIAN:
			UnityEngine.Object.Instantiate(Resources.Load("Prefabs/AnimationObjects/GUARDIAN"));
			UnityEngine.Object.Instantiate(Resources.Load("Prefabs/AnimationObjects/TextGuardianImage"));
			break;

		case PowerUpTypes.KEYBOARD:

			GameObject keyboard = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/AnimationObjects/KeyboardPowerUp")) as GameObject;
			// Makes the keyboard a sibling of the object tagged ObstacleParent. A tagged object
			// must exist, or the lookup is null and this line throws.
			keyboard.transform.parent = GameObject.FindGameObjectWithTag("ObstacleParent").transform.parent;

			break;

		case PowerUpTypes.POWERBOUNCER :
			UnityEngine.Object.Instantiate(Resources.Load("Prefabs/AnimationObjects/TextPowerBounceImage"));
			break;

		}
	}
	
	/// <summary>
	/// Registers the events.
	/// </summary>
	public void RegisterEvents()
	{

	}
	
	/// <summary>
	/// Uns the register events.
	/// </summary>
	public void UnRegisterEvents()
	{
		
	}
	
	/// <summary>
	/// Events the handler call back.
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="data">Data.</param>
	public void EventHandlerCallBack(EventId type, object data)
	{

	}
	
	/// <summary>
	/// Destroy this instance.
	/// </summary>
	
	public void Destroy()
	{
		UnRegisterEvents();
	}


    void Update()
    {

		switch(m_ePowerUpType)
		{
		case PowerUpTypes.ENERGYBOOST:
			break;
			
		case PowerUpTypes.MUSCLEWOMAN:
			break;
			
		case PowerUpTypes.UNICORN:
			break;
			
		case PowerUpTypes.BABYDUCKS :
			break;
			
		case PowerUpTypes.GUARDIAN:
			break;
			
		case PowerUpTypes.KEYBOARD:
			break;
			
		case PowerUpTypes.POWERBOUNCER :
			break;

		}

    }





}
