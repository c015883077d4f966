/*
 * Defines plain data classes for single animation steps: Anim holds the target, loop counters and
 * timing, TransformAnim adds a path and speed, and the subclasses add a move mode, rotation
 * values, a Unity clip name or prefab details.
 */
using UnityEngine;

public class Anim
{
	public GameObject			targetObj;
	public float				loopCount;
	public int					curLoopIndex;
	public float				startDelay;
	public float				initTime;

	public Anim()
	{
		this.targetObj		= null;
		this.loopCount		= 1;
		this.curLoopIndex	= 1;
		this.startDelay		= 0;
		// Until this is replaced, GetElapsedTime returns Time.time plus one, for example 6 when
		// Time.time is 5.
		this.initTime		= -1.0f;
	}	

	public float GetElapsedTime()
	{
		return Time.time - initTime;
	}
}

public class TransformAnim : Anim
{
	public Vector3[]			path;
	public float				animSpeed;
	public int					curTargetIndex;

	public TransformAnim()
	{
		this.animSpeed		= 0;
		this.curTargetIndex	= 1;
	}
};


public class MoveTo : TransformAnim
{
	public AnimationMode animMode;
	public BezierGenerator bezier;

	public MoveTo() : base()
	{
		animMode = AnimationMode.Linear;
	}
}

public class RotateTo : TransformAnim
{
	public Vector3 angle;
	public Vector3 axis;

}

public class ScaleTo : TransformAnim
{
}

public class UnityAnim : Anim
{
	public string				animName;

	public UnityAnim() : base()
	{
		this.animName		= string.Empty;
		// Starts the loop counter at 0, where the base Anim starts it at 1.
		this.curLoopIndex	= 0;
	}
}

public class PrefabAnim : Anim
{
	public string				animName;
	public float				animDuration;

	public PrefabAnim() : base()
	{
		this.animName		= string.Empty;
	}
}
