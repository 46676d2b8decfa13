/*
 * Builds a test column of 25 sight objects in Awake, each animated by SightMoveTrack with its own
 * DOTween ease. This shows every ease type side by side. Rows are tinted in groups of three.
 */
using UnityEngine;
using DG.Tweening;
using AssemblyCSharp;

/// <summary>
/// Immutable holder for one move: distance, duration and ease, exposed through read-only
/// properties.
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

public class MoveVariants : MonoBehaviour {

	public GameObject sightElem;
	
	private Ease[] easeTypes;
	
	private Color[] colors; 
	
	void Awake () {
		// The ease and color tables must exist before initSights reads them.
		initEaseTypes ();
		initColors ();
		initSights ();
	}
	
	private void initSights () {
		float x = -3f;
		
		
		for (int i = 0; i <= 24; i++) {
			
			// Rows are spaced 0.6 apart going down: row 0 sits at y = 7 and row 24 at 7 - 14.4 =
			// -7.4.
			float y = 7f - i*0.6f;
			
			GameObject nextSight = (GameObject)Object.Instantiate(sightElem, new Vector3(x, y, 1f), Quaternion.Euler(0f, 0f, 0f));
			nextSight.transform.localScale = new Vector3 (0.4f, 0.4f, 1f);
			// Row 0 keeps its material's color. Rows 1 to 3 get colors[0], rows 4 to 6 get
			// colors[1], and row 24 gets (24 - 1) / 3 = 7.
			if (i >= 1) {
				int indx = (i-1)/3;
				nextSight.GetComponent<Renderer>().material.color = colors[indx];
			}
			
			// The ease index equals the row index, so easeTypes must hold at least 25 entries.
			SightMoveTrack.getMoveVariantTween (nextSight.transform, x, y,  easeTypes[i]);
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
	
	private void initEaseTypes () {
		
		// Linear first, then each ease family in In, Out, InOut order.
		easeTypes = new Ease[25];
		
		easeTypes[0] = Ease.Linear;
		easeTypes[1] = Ease.InSine;
		easeTypes[2] = Ease.OutSine;
		easeTypes[3] = Ease.InOutSine;
		
		easeTypes[4] = Ease.InBounce;
		easeTypes[5] = Ease.OutBounce;
		easeTypes[6] = Ease.InOutBounce;
		
		easeTypes[7] = Ease.InCirc;
		easeTypes[8] = Ease.OutCirc;
		easeTypes[9] = Ease.InOutCirc;
		
		easeTypes[10] = Ease.InCubic;
		easeTypes[11] = Ease.OutCubic;
		easeTypes[12] = Ease.InOutCubic;
		
		easeTypes[13] = Ease.InQuint;
		easeTypes[14] = Ease.OutQuint;
		easeTypes[15] = Ease.InOutQuint;
		
		easeTypes[16] = Ease.InExpo;
		easeTypes[17] = Ease.OutExpo;
		easeTypes[18] = Ease.InOutExpo;
		
		easeTypes[19] = Ease.InQuad;
		easeTypes[20] = Ease.OutQuad;
		easeTypes[21] = Ease.InOutQuad;
		
		easeTypes[22] = Ease.InQuart;
		easeTypes[23] = Ease.OutQuart;
		easeTypes[24] = Ease.InOutQuart;
	}
	
	private void initTween () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
}
