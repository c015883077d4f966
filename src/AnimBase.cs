/*
 * Groups Anim objects with the delegate to notify and start-time values; Spawn and Sequence share
 * this storage, and Sequence adds an index selecting one entry at a time.
 */
using System.Collections.Generic;
using UnityEngine;
using Boomlagoon.JSON;

public class AnimBase
{
	public						string m_id;
	public			List<Anim>	m_anims;
	public			IAnimationDelegate m_animDelegate;

	public			float		m_animStartDelay;
	public			float		m_animInitTime;
	
	public AnimBase()
	{
		m_anims = new List<Anim>();
		m_animDelegate = null;
		m_animStartDelay = 0.0f;
	}

	public AnimBase(Anim anim, IAnimationDelegate animDelegate) : this() 
	{
		m_anims.Add(anim);
		m_animDelegate = animDelegate;		
	}
	
	public AnimBase(List<Anim> animList, IAnimationDelegate animDelegate) : this()
	{
		// Keeps the caller's list itself, not a copy, so later edits to that list show up here.
		m_anims = animList;
		m_animDelegate = animDelegate;
	}
	
	public float GetElapsedTime()
	{
		return Time.time - m_animInitTime;
	}
}
	
public class Spawn : AnimBase
{
	public Spawn(List<Anim> animList, IAnimationDelegate animDelegate) : base(animList, animDelegate) 
	{ 
	}
}

public class Sequence : AnimBase
{
	public int m_currentAnimIndex;
	
	public Sequence(List<Anim> animList, IAnimationDelegate animDelegate) : base(animList, animDelegate)
	{
		m_currentAnimIndex = 0;
	}
	
	public Anim GetCurrentAnim()
	{
		// Throws if m_currentAnimIndex is outside 0 to m_anims.Count - 1.
		return m_anims[m_currentAnimIndex];
	}
}
