/*
 * Spawns debris effects for broken obstacles. The constructor fills a per-type table of piece
 * textures and sizes. Init instantiates a generic breaking prefab at the character's position and
 * skins its first five children from that table. SpawnParticles uses a dedicated prefab for most
 * types and falls back to the generic prefab, skinned from the table, for the rest. SetSize writes
 * shrunken sizes back into the table, measured from the object Init created, so it needs Init to
 * have run first.
 */
using System;
using UnityEngine;

public class ParticleSystem
{
	/// <summary>
	/// Cast to int, these values index the details table. Rock is 0 through Vending at 9, and Count
	/// (10) is the table length. None (-1) has no slot.
	/// </summary>
	public enum EParticleType
	{

		None = -1,
		Rock,
		Crate,
		Tunnel,
		Propane,
		Fridge,
		Sofa,
		TrashCans,
		PaintCans,
		Arcade,
		Vending,
		Count
	}

	/// <summary>
	/// Holds one entry per piece, with ParticleSize[i] paired with part[i]. Readers take indices 0
	/// to 4.
	/// </summary>
	public struct ParticleDetails
	{
		public Vector2[]		ParticleSize;
		public Texture2D[]		part;
	}
	 
	private bool								m_bInitialized ;
	
	private EParticleType						m_eParticleType;
	/// <summary>
	/// Built in the constructor and edited afterwards only by SetSize.
	/// </summary>
	private ParticleDetails[]					m_pszIParticleDetails;

	string crateParticlePath;
	string paintcanParticlePath;
	string rockParticlePath;
	string vendingParticlePath;
	string arcadeParticlePath;
	string fridgeParticlePath;
	string propaneParticlePath;
	string sofaParticlePath;
	string trashcanParticlePath;

	private GameObject m_ptrParticleObj;

	private EParticleType						m_ECurParticle;
	private string								m_strParticlePath;
	/// <summary>
	/// Set only when SpawnParticles falls back to the generic prefab, and cleared again in the same
	/// call after the skinning.
	/// </summary>
	private bool								m_bCommonParticle;


	/// <summary>
	/// Initializes a new instance of the <see cref="ParticleSystem"/> class.
	/// </summary>
	public ParticleSystem()
	{
		// Every entry gets arrays filled below. Each has five pieces except Vending, which has
		// six.
		m_pszIParticleDetails = new ParticleDetails[(int)EParticleType.Count];

		//Rock
		m_pszIParticleDetails[(int)EParticleType.Rock].ParticleSize 				= new Vector2[5];
		m_pszIParticleDetails[(int)EParticleType.Rock].part 						= new Texture2D[5];
		
		m_pszIParticleDetails[(int)EParticleType.Rock].ParticleSize[0]				= new Vector2(50, 60) ;
		m_pszIParticleDetails[(int)EParticleType.Rock].ParticleSize[1]				= new Vector2(50, 60) ;
		m_pszIParticleDetails[(int)EParticleType.Rock].ParticleSize[2]				= new Vector2(50, 60) ;
		m_pszIParticleDetails[(int)EParticleType.Rock].ParticleSize[3]				= new Vector2(50, 60) ;
		m_pszIParticleDetails[(int)EParticleType.Rock].ParticleSize[4]				= new Vector2(50, 60) ;
		
		// The "as Texture2D" cast yields null when a path loads nothing or a non-texture. That
		// null is later copied straight onto a sprite image.
		m_pszIParticleDetails[(int)EParticleType.Rock].part[0] 						= Resources.Load("Textures/ObstaclesWithName/rockParticleType1") as Texture2D;
		m_pszIParticleDetails[(int)EParticleType.Rock].part[1] 						= Resources.Load("Textures/ObstaclesWithName/rockParticleType1") as Texture2D;
		m_pszIParticleDetails[(int)EParticleType.Rock].part[2] 						= Resources.Load("Textures/ObstaclesWithName/rockParticleType1") as Texture2D;
		m_pszIParticleDetails[(int)EParticleType.Rock].part[3] 						= Resources.Load("Textures/ObstaclesWithName/rockParticleType1") as Texture2D;
		m_pszIParticleDetails[(int)EParticleType.Rock].part[4]		 				= Resources.Load("Textures/ObstaclesWithName/rockParticleType1") as Texture2D;
		
		//Crate
		m_pszIParticleDetails[(int)EParticleType.Crate].ParticleSize 						= new Vector2[5];
		m_pszIParticleDetails[(int)EParticleType.Crate].part 								= new Texture2D[5];
		
		m_pszIParticleDetails[(int)EParticleType.Crate].ParticleSize[0]						= new Vector2(50, 60) ;
		m_pszIParticleDetails[(int)EParticleType.Crate].ParticleSize[1]						= new Vector2(50, 60) ;
		m_pszIParticleDetails[(int)EParticleType.Crate].ParticleSize[2]						= new Vector2(50, 60) ;
		m_pszIParticleDetails[(int)EParticleType.Crate].ParticleSize[3]						= new Vector2(50, 60) ;
		m_pszIParticleDetails[(int)EParticleType.Crate].ParticleSize[4]						= new Vector2(50, 60) ;
		
		m_pszIParticleDetails[(int)EParticleType.Crate].part[0] 							= Resources.Load("TrashPieces/piececrate") as Texture2D;
		m_pszIParticleDetails[(int)EParticleType.Crate].part[1] 							= Resources.Load("TrashPieces/piececrate1") as Texture2D;
		m_pszIParticleDetails[(int)EParticleType.Crate].part[2] 							= Resources.Load("TrashPieces/piececrate2") as Texture2D;
		m_pszIParticleDetails[(int)EParticleType.Crate].part[3] 							= Resources.Load("TrashPieces/piececrate3") as Texture2D;
		m_pszIParticleDetails[(int)EParticleType.Crate].part[4] 							= Resources.Load("TrashPieces/piececrate4") as Texture2D;

		//Tunnel
		m_pszIParticleDetails[(int)EParticleType.Tunnel].ParticleSize 						= new Vector2[5];
		m_pszIParticleDetails[(int)EParticleType.Tunnel].part 								= new Texture2D[5];
		
		// Same 50×60 size and texture for all five pieces, written as a loop.
		for(int iIndex = 0 ; iIndex < 5 ; ++ iIndex)
		{
			m_pszIParticleDetails[(int)EParticleType.Tunnel].ParticleSize[iIndex]			= new Vector2(50, 60) ;
			m_pszIParticleDetails[(int)EParticleType.Tunnel].part[iIndex] 					= Resources.Load("TrashPieces/rockParticleType1") as Texture2D;
		}
	


		//Fridge
		m_pszIParticleDetails[(int)EParticleType.Fridge].ParticleSize 						= new Vector2[5];
		m_pszIParticleDetails[(int)EParticleType.Fridge].part 								= new Texture2D[5];
		
		m_pszIParticleDetails[(int)EParticleType.Fridge].ParticleSize[0]					= new Vector2(50, 60) ;
		m_pszIParticleDetails[(int)EParticleType.Fridge].ParticleSize[1]					= new Vector2(50, 60) ;
		m_pszIParticleDetails[(int)EParticleType.Fridge].ParticleSize[2]					= new Vector2(50, 60) ;
		m_pszIParticleDetails[(int)EParticleType.Fridge].ParticleSize[3]					= new Vector2(50, 60) ;
		m_pszIParticleDetails[(int)EParticleType.Fridge].ParticleSize[4]					= new Vector2(50, 60) ;

		
		m_pszIParticleDetails[(int)EParticleType.Fridge].part[0] 							= Resources.Load("TrashPieces/rockParticleType1") as Texture2D;
		m_pszIParticleDetails[(int)EParticleType.Fridge].part[1] 							= Resources.Load("TrashPieces/rockParticleType1") as Texture2D;
		m_pszIParticleDetails[(int)EParticleType.Fridge].part[2] 							= Resources.Load("TrashPieces/rockParticleType1") as Texture2D;
		m_pszIParticleDetails[(int)EParticleType.Fridge].part[3] 							= Resources.Load("TrashPieces/rockParticleType1") as Texture2D;
		m_pszIParticleDetails[(int)EParticleType.Fridge].part[4] 							= Resources.Load("TrashPieces/rockParticleType1") as Texture2D;

		//Propane
		m_pszIParticleDetails[(int)EParticleType.Propane].ParticleSize 						= new Vector2[5];
		m_pszIParticleDetails[(int)EParticleType.Propane].part 								= new Texture2D[5];
		
		m_pszIParticleDetails[(int)EParticleType.Propane].ParticleSize[0]					= new Vector2(50, 60) ;
		m_pszIParticleDetails[(int)EParticleType.Propane].ParticleSize[1]					= new Vector2(50, 60) ;
		m_pszIParticleDetails[(int)EParticleType.Propane].ParticleSize[2]					= new Vector2(50, 60) ;
		m_pszIParticleDetails[(int)EParticleType.Propane].ParticleSize[3]					= new Vector2(50, 60) ;
		m_pszIParticleDetails[(int)EParticleType.Propane].ParticleSize[4]					= new Vector2(50, 60) ;

		
		m_pszIParticleDetails[(int)EParticleType.Propane].part[0] 							= Resources.Load("TrashPieces/rockParticleType1") as Texture2D;
		m_pszIParticleDetails[(int)EParticleType.Propane].part[1] 							= Resources.Load("TrashPieces/rockParticleType1") as Texture2D;
		m_pszIParticleDetails[(int)EParticleType.Propane].part[2] 							= Resources.Load("TrashPieces/rockParticleType1") as Texture2D;
		m_pszIParticleDetails[(int)EParticleType.Propane].part[3] 							= Resources.Load("TrashPieces/rockParticleType1") as Texture2D;
		m_pszIParticleDetails[(int)EParticleType.Propane].part[4] 							= Resources.Load("TrashPieces/rockParticleType1") as Texture2D;

		//PaintCans
		
		m_pszIParticleDetails[(int)EParticleType.PaintCans].ParticleSize 					= new Vector2[5];
		m_pszIParticleDetails[(int)EParticleType.PaintCans].part 							= new Texture2D[5];
		
		m_pszIParticleDetails[(int)EParticleType.PaintCans].ParticleSize[0]					= new Vector2(50, 60) ;
		m_pszIParticleDetails[(int)EParticleType.PaintCans].ParticleSize[1]					= new Vector2(50, 60) ;
		m_pszIParticleDetails[(int)EParticleType.PaintCans].ParticleSize[2]					= new Vector2(50, 60) ;
		m_pszIParticleDetails[(int)EParticleType.PaintCans].ParticleSize[3]					= new Vector2(50, 60) ;
		m_pszIParticleDetails[(int)EParticleType.PaintCans].ParticleSize[4]					= new Vector2(50, 60) ;
		
		m_pszIParticleDetails[(int)EParticleType.PaintCans].part[0] 						= Resources.Load("TrashPieces/piecepaintcanblue") as Texture2D;
		m_pszIParticleDetails[(int)EParticleType.PaintCans].part[1] 						= Resources.Load("TrashPieces/piecepaintcanyellow") as Texture2D;
		m_pszIParticleDetails[(int)EParticleType.PaintCans].part[2] 						= Resources.Load("TrashPieces/piecepaintcancover") as Texture2D;
		m_pszIParticleDetails[(int)EParticleType.PaintCans].part[3] 						= Resources.Load("TrashPieces/piecepaintcangreen") as Texture2D;
		m_pszIParticleDetails[(int)EParticleType.PaintCans].part[4] 						= Resources.Load("TrashPieces/piecepaintcanright") as Texture2D;

		//Sofa
		
		m_pszIParticleDetails[(int)EParticleType.Sofa].ParticleSize 						= new Vector2[5];
		m_pszIParticleDetails[(int)EParticleType.Sofa].part 								= new Texture2D[5];
		
		m_pszIParticleDetails[(int)EParticleType.Sofa].ParticleSize[0]						= new Vector2(50, 60) ;
		m_pszIParticleDetails[(int)EParticleType.Sofa].ParticleSize[1]						= new Vector2(50, 60) ;
		m_pszIParticleDetails[(int)EParticleType.Sofa].ParticleSize[2]						= new Vector2(50, 60) ;
		m_pszIParticleDetails[(int)EParticleType.Sofa].ParticleSize[3]						= new Vector2(50, 60) ;
		m_pszIParticleDetails[(int)EParticleType.Sofa].ParticleSize[4]						= new Vector2(50, 60) ;
		
		m_pszIParticleDetails[(int)EParticleType.Sofa].part[0] 								= Resources.Load("TrashPieces/rockParticleType1") as Texture2D;
		m_pszIParticleDetails[(int)EParticleType.Sofa].part[1] 								= Resources.Load("TrashPieces/rockParticleType1") as Texture2D;
		m_pszIParticleDetails[(int)EParticleType.Sofa].part[2] 								= Resources.Load("TrashPieces/rockParticleType1") as Texture2D;
		m_pszIParticleDetails[(int)EParticleType.Sofa].part[3] 								= Resources.Load("TrashPieces/rockParticleType1") as Texture2D;
		m_pszIParticleDetails[(int)EParticleType.Sofa].part[4] 								= Resources.Load("TrashPieces/rockParticleType1") as Texture2D;
		
		//TrashCans
		
		m_pszIParticleDetails[(int)EParticleType.TrashCans].ParticleSize 					= new Vector2[5];
		m_pszIParticleDetails[(int)EParticleType.TrashCans].part 							= new Texture2D[5];
		
		// TrashCans is the only type whose piece sizes differ from one another.
		m_pszIParticleDetails[(int)EParticleType.TrashCans].ParticleSize[0]					= new Vector2(50, 50) ;
		m_pszIParticleDetails[(int)EParticleType.TrashCans].ParticleSize[1]					= new Vector2(50, 50) ;
		m_pszIParticleDetails[(int)EParticleType.TrashCans].ParticleSize[2]					= new Vector2(80, 80) ;
		m_pszIParticleDetails[(int)EParticleType.TrashCans].ParticleSize[3]					= new Vector2(50, 20) ;
		m_pszIParticleDetails[(int)EParticleType.TrashCans].ParticleSize[4]					= new Vector2(80, 80) ;
	
		m_pszIParticleDetails[(int)EParticleType.TrashCans].part[0] 						= Resources.Load("TrashPieces/piecetrashcanbag") as Texture2D;
		m_pszIParticleDetails[(int)EParticleType.TrashCans].part[1] 						= Resources.Load("TrashPieces/piecetrashcanbag1") as Texture2D;
		m_pszIParticleDetails[(int)EParticleType.TrashCans].part[2] 						= Resources.Load("TrashPieces/piecetrashcanright") as Texture2D;
		m_pszIParticleDetails[(int)EParticleType.TrashCans].part[3] 						= Resources.Load("TrashPieces/piecetrashcancover") as Texture2D;
		m_pszIParticleDetails[(int)EParticleType.TrashCans].part[4] 						= Resources.Load("TrashPieces/piecetrashcanleft") as Texture2D;
		
		//Vending
		
		m_pszIParticleDetails[(int)EParticleType.Vending].ParticleSize 						= new Vector2[6];
		m_pszIParticleDetails[(int)EParticleType.Vending].part 								= new Texture2D[6];
		
		m_pszIParticleDetails[(int)EParticleType.Vending].ParticleSize[0]					= new Vector2(50, 60) ;
		m_pszIParticleDetails[(int)EParticleType.Vending].ParticleSize[1]					= new Vector2(50, 60) ;
		m_pszIParticleDetails[(int)EParticleType.Vending].ParticleSize[2]					= new Vector2(50, 60) ;
		m_pszIParticleDetails[(int)EParticleType.Vending].ParticleSize[3]					= new Vector2(50, 60) ;
		m_pszIParticleDetails[(int)EParticleType.Vending].ParticleSize[4]					= new Vector2(50, 60) ;
		m_pszIParticleDetails[(int)EParticleType.Vending].ParticleSize[5]					= new Vector2(50, 60) ;

		m_pszIParticleDetails[(int)EParticleType.Vending].part[0] 							= Resources.Load("TrashPieces/piecevending1") as Texture2D;
		m_pszIParticleDetails[(int)EParticleType.Vending].part[1] 							= Resources.Load("TrashPieces/piecevending2") as Texture2D;
		m_pszIParticleDetails[(int)EParticleType.Vending].part[2] 							= Resources.Load("TrashPieces/piecevending3") as Texture2D;
		m_pszIParticleDetails[(int)EParticleType.Vending].part[3] 							= Resources.Load("TrashPieces/piecevending4") as Texture2D;
		m_pszIParticleDetails[(int)EParticleType.Vending].part[4] 							= Resources.Load("TrashPieces/piecevending5") as Texture2D;
		// Vending has six pieces, but Init and SpawnParticles only ever read the first five.
		m_pszIParticleDetails[(int)EParticleType.Vending].part[5] 							= Resources.Load("TrashPieces/piecevending5") as Texture2D;
		
		//Arcade
		m_pszIParticleDetails[(int)EParticleType.Arcade].ParticleSize 						= new Vector2[5];
		m_pszIParticleDetails[(int)EParticleType.Arcade].part 								= new Texture2D[5];
		
		m_pszIParticleDetails[(int)EParticleType.Arcade].ParticleSize[0]					= new Vector2(50, 60) ;
		m_pszIParticleDetails[(int)EParticleType.Arcade].ParticleSize[1]					= new Vector2(50, 60) ;
		m_pszIParticleDetails[(int)EParticleType.Arcade].ParticleSize[2]					= new Vector2(50, 60) ;
		m_pszIParticleDetails[(int)EParticleType.Arcade].ParticleSize[3]					= new Vector2(50, 60) ;
		m_pszIParticleDetails[(int)EParticleType.Arcade].ParticleSize[4]					= new Vector2(50, 60) ;

		// Arcade reuses the vending piece textures.
		m_pszIParticleDetails[(int)EParticleType.Arcade].part[0] 							= Resources.Load("TrashPieces/piecevending1") as Texture2D;
		m_pszIParticleDetails[(int)EParticleType.Arcade].part[1] 							= Resources.Load("TrashPieces/piecevending2") as Texture2D;
		m_pszIParticleDetails[(int)EParticleType.Arcade].part[2] 							= Resources.Load("TrashPieces/piecevending3") as Texture2D;
		m_pszIParticleDetails[(int)EParticleType.Arcade].part[3] 							= Resources.Load("TrashPieces/piecevending4") as Texture2D;
		m_pszIParticleDetails[(int)EParticleType.Arcade].part[4] 							= Resources.Load("TrashPieces/piecevending5") as Texture2D;
	}

	/// <summary>
	/// Init the particle system with the specified particle type.
	/// </summary>
	/// <param name="particleType">Particle type.</param>
	public void Init(EParticleType particleType)
	{
		m_eParticleType	= particleType;
		
		// Keeps a reference to the spawned object so that SetSize can later read its child sizes.
		// Calling Init again replaces this reference.
		GameObject particleObj  		= UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Enviornment/BreakingParticles")) as GameObject;
		m_ptrParticleObj = particleObj;
		// Needs an object named CharacterRun(Clone) in the scene. Otherwise Find returns null and
		// reading its transform throws.
		particleObj.transform.position	= GameObject.Find("CharacterRun(Clone)").transform.position;

		// The prefab must have at least five children, each with an OTSprite. Piece i gets texture
		// i and size i of the chosen type.
		for(int iIndex = 0 ; iIndex < 5 ; ++ iIndex)
		{
			particleObj.transform.GetChild(iIndex).GetComponent<OTSprite>().image  	= m_pszIParticleDetails[(int)m_eParticleType].part[iIndex];
			particleObj.transform.GetChild(iIndex).GetComponent<OTSprite>().size  		= m_pszIParticleDetails[(int)m_eParticleType].ParticleSize[iIndex];
		}
		
	}

	/// <summary>
	/// Reads the current child sizes of the object Init created. It writes the reduced sizes into
	/// the table row for particleTypeEnum, so they only show on later skinned spawns.
	/// </summary>
	private void SetSize(int particleTypeEnum, int piecesCount, float percentage)
	{
		for(int iIndex = 0 ; iIndex < piecesCount ; ++ iIndex)
		{
			Vector2 size = m_ptrParticleObj.transform.GetChild(iIndex).GetComponent<OTSprite>().size;

			float x = size.x;
			float y = size.y;

			// Reduces each dimension by percentage percent. A 50×60 piece at 20 becomes 50 − 10 =
			// 40 by 60 − 12 = 48.
			x -= ( x *(percentage ) )/100;
			y -= ( y *(percentage ) )/100;

			// piecesCount must not exceed the row's array length (five for most types) or the
			// child count.
			m_pszIParticleDetails[particleTypeEnum].ParticleSize[iIndex]  		= new Vector2(x, y) ;
		}

	}

	public void SpawnParticles(EParticleType particleType, Vector3 pos, bool throwFurther = false)
	{

		m_eParticleType	= particleType;
		// Each listed type maps to its own prefab, which is used as it stands without table
		// skinning.
		if(m_eParticleType == EParticleType.Crate)
		{
			m_strParticlePath = "Prefabs/Enviornment/crateparticle";
		}
		else if(m_eParticleType == EParticleType.PaintCans)
		{
			m_strParticlePath = "Prefabs/Enviornment/PaintCanParticle";
		}
		else if(m_eParticleType == EParticleType.Propane)
		{
			m_strParticlePath = "Prefabs/Enviornment/PropaneExplosion";
		}	
		else if(m_eParticleType == EParticleType.Rock)
		{
			m_strParticlePath = "Prefabs/Enviornment/RockParticles";
		}
		else if(m_eParticleType == EParticleType.TrashCans)
		{
			m_strParticlePath = "Prefabs/Enviornment/TrashCanParticles";
		}
		else if(m_eParticleType == EParticleType.Arcade)
		{
			m_strParticlePath = "Prefabs/Enviornment/ArcadeParticles";
		}
		else if(m_eParticleType == EParticleType.Sofa)
		{
			m_strParticlePath = "Prefabs/Enviornment/SofaParticle";
		}
		else if(m_eParticleType == EParticleType.Vending)
		{
			m_strParticlePath = "Prefabs/Enviornment/VendingParticle";
		}
		else if(m_eParticleType == EParticleType.Fridge)
		{
			m_strParticlePath = "Prefabs/Enviornment/FridgeParticle";
		}
		else
		{
			// Reached by Tunnel and by any value not listed above. Setting the flag routes the
			// spawn through the table-skinning branch below.
			m_strParticlePath = "Prefabs/Enviornment/BreakingParticles";

			m_bCommonParticle = true;
		}

		GameObject particleObj  =  UnityEngine.Object.Instantiate(Resources.Load(m_strParticlePath)) as GameObject;
		// Keeps the prefab's own z so that its depth ordering is preserved. Only x and y come from
		// pos.
		particleObj.transform.position = new Vector3( pos.x, pos.y, particleObj.transform.position.z );

		// The table textures and sizes are copied onto the first five children, as in Init.
		if(m_bCommonParticle)
		{
			for(int iIndex = 0 ; iIndex < 5 ; ++ iIndex)
		    {
			    particleObj.transform.GetChild(iIndex).GetComponent<OTSprite>().image       = m_pszIParticleDetails[(int)m_eParticleType].part[iIndex];
			    particleObj.transform.GetChild(iIndex).GetComponent<OTSprite>().size  		= m_pszIParticleDetails[(int)m_eParticleType].ParticleSize[iIndex];
		    }

			// Clearing the flag keeps a later call for a dedicated-prefab type from being skinned
			// by mistake.
			m_bCommonParticle = false;
		}
		

		if(throwFurther)
		{
			// Requires the spawned prefab to carry a ParticleBehaviour component.
			particleObj.GetComponent<ParticleBehaviour>().ThrowFurther();
		}
	}
}
