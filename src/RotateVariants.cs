/*
 * Lays out 30 copies of rotateElem in a 3-column, 10-row grid and hands each copy a different
 * DOTween ease through TargetMoveTrack, so the eases can be compared side by side. Awake fills the
 * ease and color tables before initElems reads them.
 */
using UnityEngine;
using DG.Tweening;

public class RotateVariants : MonoBehaviour {

	public GameObject rotateElem;

	private Ease[] easeTypes;
	private Color[] colors;
	void Awake() {
		initEaseTypes();
		initColors();
		initElems();
	}

	private void initElems() {


		float startX = -3f;
		for (int i = 0; i <= 29; i++) {

			// For example, i = 7 gives row 2 and column 1, so x = -3 + 3 = 0 and y = 7.5 - 2 *
			// 1.67 = 4.16.
			int line = i / 3;
			int rest = i % 3;

			float posY = 7.5f - line * 1.67f;

			GameObject go = (GameObject) Instantiate(rotateElem, new Vector3(startX + rest * 3, posY, 1), Quaternion.Euler(0,0,0));
			go.transform.localScale = new Vector3(1, 0.5f, 1);
			// Color follows the row, so rows cycle green, cyan and black. Only indexes 0 to 9 of
			// the 12 colors are reached.
			go.GetComponent<Renderer>().material.color = colors[line];

			// easeTypes must hold at least as many entries as the loop runs, 30 here.
			TargetMoveTrack.getRotateVariantSequence(go.transform, easeTypes[i]);
		}
	}


	private void initColors() {
		colors = new Color[12];
		colors[0] = Color.green;
		colors[1] = Color.cyan;
		colors[2] = Color.black;
		colors[3] = Color.green;
		colors[4] = Color.cyan;
		colors[5] = Color.black;
		colors[6] = Color.green;
		colors[7] = Color.cyan;
		colors[8] = Color.black;
		colors[9] = Color.green;
		colors[10] = Color.cyan;
		colors[11] = Color.black;
	}

	private void initEaseTypes() {

		// Entries come in threes, In, Out and InOut of one family, which matches the three
		// columns, so each row shows one ease family.
		easeTypes = new Ease[30];

		easeTypes[0]	= Ease.InBack;
		easeTypes[1]	= Ease.OutBack;
		easeTypes[2]	= Ease.InOutBack;

		easeTypes[3]	= Ease.InSine;
		easeTypes[4]	= Ease.OutSine;
		easeTypes[5]	= Ease.InOutSine;


		easeTypes[6]	= Ease.InBounce;
		easeTypes[7]	= Ease.OutBounce;
		easeTypes[8]	= Ease.InOutBounce;

		easeTypes[9]	= Ease.InCirc;
		easeTypes[10]	= Ease.OutCirc;
		easeTypes[11]	= Ease.InOutCirc;

		easeTypes[12]	= Ease.InCubic;
		easeTypes[13]	= Ease.OutCubic;
		easeTypes[14]	= Ease.InOutCubic;

		easeTypes[15]	= Ease.InElastic;
		easeTypes[16]	= Ease.OutElastic;
		easeTypes[17]	= Ease.InOutElastic;

		easeTypes[18]	= Ease.InQuint;
		easeTypes[19]	= Ease.OutQuint;
		easeTypes[20]	= Ease.InOutQuint;
			
		easeTypes[21]	= Ease.InExpo;
		easeTypes[22]	= Ease.OutExpo;
		easeTypes[23]	= Ease.InOutExpo;

		easeTypes[24]	= Ease.InQuad;
		easeTypes[25]	= Ease.OutQuad;
		easeTypes[26]	= Ease.InOutQuad;

		easeTypes[27]	= Ease.InQuart;
		easeTypes[28]	= Ease.OutQuart;
		easeTypes[29]	= Ease.InOutQuart;
	}
}
