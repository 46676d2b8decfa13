/*
 * Holds one level's data with no validation: a fixed id, an available time that can be changed
 * later, rank and hidden flags, and a long secret.
 */
using UnityEngine;

public class Level
{

	private int id;
	private float time;
	private bool isRank;
	private bool isHidden;

	private long secretCode;

	/// <summary>
	/// Time falls back to 0 when omitted, and the rank and hidden flags start false.
	/// </summary>
	public Level(int id, float time = 0){
		this.id = id;
		this.time = time;
	}

	public int Id{
		get{
			return id;
		}
	}

	public bool IsRank{
		get{ return isRank; }
		set{ isRank = value; }
	}

	public bool IsHidden{
		get{ return isHidden; }
		set{ isHidden = value; }
	}

	public void setTimeAvailable(float timeToSet){
		time = timeToSet; 
	}

	public float TimeAvailable{
		get{ return time; }
	}

	public long Secret{
		get{ return secretCode; }
		set{ secretCode = value; }
	}


}
