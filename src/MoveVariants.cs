using UnityEngine;
using DG.Tweening;
using AssemblyCSharp;

/// <summary>
/// Immutable data holder for a movement offset, a duration and an ease.
/// </summary>
public class MoveDef {
	private float move;
	private float moveTime;
	
	private Ease easeType;
	
	public MoveDef (float move, float moveTime, Ease easeType) {
		this.move = move;
		this.moveTime = moveTime;
		this.easeType = easeType;
	}
	
	public float Move {
		get {
			return move;
		}
	}
	
	public float Time {
		get {
			return moveTime;
		}
	}
	
	public Ease MoveEase {
		get {
			return easeType;
		}
	}
}

/// <summary>
/// Test scene that places one sight object per ease so the easing styles can be compared.
/// </summary>
public class MoveVariants : MonoBehaviour {

	public GameObject sightElem;
	
	private Ease[] easyTypes;
	
	private Color[] colors; 
	
	void Awake () {
		initEaseTypes ();
		initColors ();
		initSights ();
	}
	
	/// <summary>
	/// Places 25 sights in a column at x = -3, with y stepping down 0.6 from 7. For example, i = 24
	/// gives y = -7.4.
	/// </summary>
	private void initSights () {
		float x = -3f;
		
		
		for (int i = 0; i <= 24; i++) {
			
			float y = 7f - i*0.6f;
			
			GameObject nextSight = (GameObject)Object.Instantiate(sightElem, new Vector3(x, y, 1f), Quaternion.Euler(0f, 0f, 0f));
			nextSight.transform.localScale = new Vector3 (0.4f, 0.4f, 1f);
			// Row 0 (Linear) keeps the prefab colour. After it, each group of three rows shares a
			// colour: rows 1 to 3 use colors[0], and rows 22 to 24 use colors[7].
			if (i >= 1) {
				int indx = (i-1)/3;
				nextSight.GetComponent<Renderer>().material.color = colors[indx];
			}
			
			// The ease index equals the row index, so easyTypes must hold at least 25 entries.
			SightMoveTrack.getMoveVariantTween (nextSight.transform, x, y,  easyTypes[i]);
		}
	}
	
	private void initColors () {
		colors = new Color[12];
		
		colors [0] = Color.red;
		colors [1] = Color.cyan;
		colors [2] = Color.black;
		
		colors [3] = Color.red;
		colors [4] = Color.cyan;
		colors [5] = Color.black;
		
		colors [6] = Color.red;
		colors [7] = Color.cyan;
		colors [8] = Color.black;
		
		colors [9] = Color.red;
		colors [10] = Color.cyan;
		colors [11] = Color.black;
	}
	
	/// <summary>
	/// Apart from Linear at index 0, each family is listed In, Out, InOut, in step with the colour
	/// groups of three.
	/// </summary>
	private void initEaseTypes () {
		
		easyTypes = new Ease[25];
		
		easyTypes[0] = Ease.Linear;
		easyTypes[1] = Ease.InSine;
		easyTypes[2] = Ease.OutSine;
		easyTypes[3] = Ease.InOutSine;
		
		easyTypes[4] = Ease.InBounce;
		easyTypes[5] = Ease.OutBounce;
		easyTypes[6] = Ease.InOutBounce;
		
		easyTypes[7] = Ease.InCirc;
		easyTypes[8] = Ease.OutCirc;
		easyTypes[9] = Ease.InOutCirc;
		
		easyTypes[10] = Ease.InCubic;
		easyTypes[11] = Ease.OutCubic;
		easyTypes[12] = Ease.InOutCubic;
		
		easyTypes[13] = Ease.InQuint;
		easyTypes[14] = Ease.OutQuint;
		easyTypes[15] = Ease.InOutQuint;
		
		easyTypes[16] = Ease.InExpo;
		easyTypes[17] = Ease.OutExpo;
		easyTypes[18] = Ease.InOutExpo;
		
		easyTypes[19] = Ease.InQuad;
		easyTypes[20] = Ease.OutQuad;
		easyTypes[21] = Ease.InOutQuad;
		
		easyTypes[22] = Ease.InQuart;
		easyTypes[23] = Ease.OutQuart;
		easyTypes[24] = Ease.InOutQuart;
	}
	
	private void initTween () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
}
