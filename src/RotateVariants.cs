using UnityEngine;
using DG.Tweening;

/// <summary>
/// Demo grid showing 30 easings side by side, three per row in ten rows.
/// </summary>
public class RotateVariants : MonoBehaviour {

	public GameObject rotateElem;

	private Ease[] easyTypes;
	private Color[] colors;
	void Awake() {
		initEaseTypes();
		initColors();
		initElems();
	}

	private void initElems() {


		float startX = -3f;
		for (int i = 0; i <= 29; i++) {

			// Row from i / 3 and column from i % 3: i = 7 gives row 2, column 1, at x = 0, y = 7.5
			// - 2 * 1.67 = 4.16.
			int line = i / 3;
			int rest = i % 3;

			float posY = 7.5f - line * 1.67f;

			GameObject go = (GameObject) Instantiate(rotateElem, new Vector3(startX + rest * 3, posY, 1), Quaternion.Euler(0,0,0));
			go.transform.localScale = new Vector3(1, 0.5f, 1);
			// colors has 12 entries and the row only reaches 9, so the grid can grow by up to two
			// more rows before colors must grow too.
			go.GetComponent<Renderer>().material.color = colors[line];

			// easyTypes must hold at least as many entries as the loop runs, 30 here.
			TargetMoveTrack.getRotateVariantSequence(go.transform, easyTypes[i]);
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

		easyTypes = new Ease[30];

		easyTypes[0]	= Ease.InBack;
		easyTypes[1]	= Ease.OutBack;
		easyTypes[2]	= Ease.InOutBack;

		easyTypes[3]	= Ease.InSine;
		easyTypes[4]	= Ease.OutSine;
		easyTypes[5]	= Ease.InOutSine;


		easyTypes[6]	= Ease.InBounce;
		easyTypes[7]	= Ease.OutBounce;
		easyTypes[8]	= Ease.InOutBounce;

		easyTypes[9]	= Ease.InCirc;
		easyTypes[10]	= Ease.OutCirc;
		easyTypes[11]	= Ease.InOutCirc;

		easyTypes[12]	= Ease.InCubic;
		easyTypes[13]	= Ease.OutCubic;
		easyTypes[14]	= Ease.InOutCubic;

		easyTypes[15]	= Ease.InElastic;
		easyTypes[16]	= Ease.OutElastic;
		easyTypes[17]	= Ease.InOutElastic;

		easyTypes[18]	= Ease.InQuint;
		easyTypes[19]	= Ease.OutQuint;
		easyTypes[20]	= Ease.InOutQuint;
			
		easyTypes[21]	= Ease.InExpo;
		easyTypes[22]	= Ease.OutExpo;
		easyTypes[23]	= Ease.InOutExpo;

		easyTypes[24]	= Ease.InQuad;
		easyTypes[25]	= Ease.OutQuad;
		easyTypes[26]	= Ease.InOutQuad;

		easyTypes[27]	= Ease.InQuart;
		easyTypes[28]	= Ease.OutQuart;
		easyTypes[29]	= Ease.InOutQuart;
	}
}
