/*
 * Holds one rotation's angle, direction, duration, DOTween ease and relative flag. The constructor
 * fixes them, get-only properties read them back, and relative defaults to false.
 */
using UnityEngine;
using DG.Tweening;

public class RotateDef {
	private float rotateAngle;
	private int rotateDir;
	private float rotateTime;
	private Ease easeType;
	private bool relative;




	#region propertis

	public RotateDef(float rotAngle, 
	                 int rotDir,
	                 float rotTime, 
	                 Ease easeType,
	                 bool relative = false) {
		rotateAngle = rotAngle;
		rotateDir = rotDir;
		rotateTime = rotTime;
		this.easeType = easeType;
		this.relative = relative;
	}

	public float Angle {
		get {
			return rotateAngle;
		}
	}
	
	public int Dir {
		get {
			return rotateDir;
		}
	}
	
	public float Time {
		get {
			return rotateTime;
		}
	}
	
	public Ease RotEase {
		get {
			return easeType;
		}
	}

	public bool Relative {
		get {
			return relative;
		}
	}
	#endregion
}
