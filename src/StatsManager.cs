/*
 * Builds the statistics screen and shares a screenshot of it. Awake finds the panel and header
 * objects by name and adds one slot prefab to the panel per row, taking each value from
 * LevelManager by row index. Start records the panel's bottom edge. makeScreenShot hides the
 * header controls and shows a screenshot sign whose top edge becomes the top of the capture. At
 * end of frame it grabs the strip between the two edges and passes it with a text to the share
 * intent, then restores the header.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class StatsManager : MonoBehaviour {

	[SerializeField] private Sprite circlesSprite;
	[SerializeField] private Sprite squaresSprite;
	[SerializeField] private Sprite trianglesSprite;

	public GameObject screenshotSignPrefab;
	private GameObject screenshotSign;

	/// <summary>
	/// The list index is the key getValueToShow uses, so reordering entries changes which value
	/// each row shows. Labels are written only for indices 0–8; the repeated labels at 9–11 are
	/// never shown.
	/// </summary>
	private List<string> rows = new List<string>
	{
		"COMPLETED LEVELS", "TOTAL ATTEMPTS", "TOTAL SHOTS", "TOTAL HITS", "ACCURACY", "TOTAL TIME IN GAME", 
		"MOST HITS IN A ROW", "PASSED AT FIRST ATTEMPT",  "DISCOVERED SECRET LEVELS", 
		"TOTAL HITS", "TOTAL HITS", "TOTAL HITS" 
	};

	// statsCanvas position
	private GameObject statsPanel, shareButton,closeButton, headerObj;
	private Texture2D tex;
	/// <summary>
	/// Pixel rows that bound the capture: bottomPos comes from the panel's lower edge in Start, and
	/// topPos from the sign's upper edge when the sign is first created.
	/// </summary>
	private int bottomPos;
	private int topPos;

	/// <summary>
	/// Cached while row 0 is built and later used to choose the wording of the share message.
	/// </summary>
	private int sumCompletedLevels;


	void Awake()
	{
		statsPanel = GameObject.Find ("StatsPanel");
		shareButton = GameObject.Find ("ShareButton");
		closeButton = GameObject.Find ("CloseButton");
		headerObj = GameObject.Find ("Header");

		loadDataView ();
	}

	void Start()
	{
		showStatsCanvasPos ();
		
		AnalyticsManager.sendDesignEvent ("gui:stats");
	}

	private void showHideHeaderElems(bool show)
	{
		if(shareButton != null)
			shareButton.SetActive (show);
		if(closeButton != null)
			closeButton.SetActive(show);
		if(headerObj != null)
			headerObj.SetActive (show);
		// The sign is visible exactly when the header is hidden; on the first hide it does not
		// exist yet, so it is created.
		if (screenshotSign != null)
			screenshotSign.SetActive (!show);
		else if(!show)
			instantiateScreenshotSign();
	}

	private void instantiateScreenshotSign()
	{
		if (screenshotSign != null)
			return;

		screenshotSign = (GameObject) Instantiate (screenshotSignPrefab);
		
		GameObject statsCanvas = GameObject.Find ("StatsCanvas");
		if (statsCanvas != null) 
		{
			screenshotSign.transform.SetParent (statsCanvas.transform, false);
			
			// set position coordinates
			RectTransform signRect = screenshotSign.GetComponent<RectTransform> ();
			if (signRect != null)
			{
				Vector3[] v = new Vector3[4];
				signRect.GetWorldCorners (v);
				// Corner 1 is the top-left corner; rounding up keeps the sign's top row inside the
				// capture.
				topPos = (int) Mathf.Ceil (v[1].y);
			}
		}
	}

	public void makeScreenShot()
	{
		StartCoroutine (UploadPNG());
	}

	IEnumerator UploadPNG ()
	{
		showHideHeaderElems (false);
		
		// Waiting for end of frame lets the hidden header and the visible sign render before
		// ReadPixels copies the frame.
		yield return new WaitForEndOfFrame ();
		
		int width = Screen.width;
		// Example: bottomPos 120 and topPos 1500 capture a full-width strip 1380 pixels high,
		// starting at row 120.
		int height = topPos - bottomPos;
		// The previous capture is destroyed before it is replaced, so textures from repeated
		// shares don't accumulate.
		if (tex != null) Destroy (tex);
		tex = new Texture2D (width, height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0,bottomPos,width,height),0,0);
		tex.Apply();
		
		LevelManager.Instance.setShareStats ();
		// Example: 5 gives the plural text, 1 the singular text, and 0 a separate message.
		if (sumCompletedLevels > 1) 
		{
			PlayStoreManager.Instance.shareIntent ("I completed " + sumCompletedLevels + " levels in #pivoty! Can you beat me?", tex);
		}
		else if (sumCompletedLevels == 1) 
		{
			PlayStoreManager.Instance.shareIntent ("I completed " + sumCompletedLevels + " level in #pivoty! Can you beat me?", tex);
		}
		else
		{
			PlayStoreManager.Instance.shareIntent ("I completed no levels in #pivoty! Can you beat me :)?", tex);
		}
		
		showHideHeaderElems (true);
		AnalyticsManager.sendDesignEvent ("share:stats");
	}

	private void loadDataView()
	{
		int idx = 0;

		foreach (string posName in rows) 
		{
			GameObject slotContainer;
			GameObject slotName;
			GameObject slotValue;

			// Rows 0–8 use the normal slot, with the label in child 0 and the value in child 2.
			// Later rows use the image slot, whose value is in child 1.
			if(idx <= 8)
			{
				slotContainer = loadNormalSlotResource();
				slotName = slotContainer.transform.GetChild(0).gameObject;
				slotValue = slotContainer.transform.GetChild(2).gameObject;

				// set position name
				setNameForSlot(slotName, posName);
				
				// set position value
				setValueForSlot(slotValue, idx);
			}
			else
			{
				slotContainer = loadSlotResourceWithImage(idx);
				slotValue = slotContainer.transform.GetChild(1).gameObject;
				setValueForSlot(slotValue, idx);
			}

			idx++;
		}
	}

	private void setNameForSlot(GameObject myNameContainer, string posName)
	{
		// set posName
		Text posNameValue = myNameContainer.GetComponent<Text> ();
		if (posNameValue != null)
		{
			posNameValue.text = posName;
		}
	}

	private void setValueForSlot(GameObject myValueContainer, int idx)
	{
		Text posValueTxt = myValueContainer.GetComponent<Text> ();
		string sValue = getValueToShow (idx);
		if (posValueTxt != null) 
		{
			posValueTxt.text = sValue;
		}
	}

	private string getValueToShow(int idx)
	{
		// total completed levels
		if(idx == 0)
		{
			// Row 0 is built only in Awake, so the cached count is set once per scene load.
			int sumCompletedLevels = LevelManager.Instance.sumPassedLevels();
			this.sumCompletedLevels = sumCompletedLevels;
			return sumCompletedLevels.ToString();
		}

		// total attempts
		else if (idx == 1)
		{
			return LevelManager.Instance.sumAttempts().ToString();
		}

		// total shots
		else if (idx == 2)
		{
			return LevelManager.Instance.sumShots().ToString();
		}

		// total hits
		else if (idx == 3)
		{
			return LevelManager.Instance.sumHits().ToString();
		}

		// accuracy
		else if (idx == 4)
		{
			int hits = LevelManager.Instance.sumHits();
			int shots = LevelManager.Instance.sumShots();

			// No shots returns "0 %" instead of dividing by zero. Example: 7 hits from 9 shots
			// gives 77.77…, which the "0.#" format shows as 77.8 %.
			if(shots == 0)
			{
				return "0 %";
			}
			return (((float)hits/shots) * 100f).ToString("0.#") + " %";
		}

		// total time in game
		else if (idx == 5)
		{
			return LevelManager.Instance.getGlobalPlayTime();
		}

		// most hits in a row
		else if (idx == 6)
		{
			return LevelManager.Instance.getMostHitsInRow().ToString();
		}

		// passed at first attempt
		else if (idx == 7)
		{
			return LevelManager.Instance.sumLevelsPassedFirstAttempt().ToString();
		}

		// discovered secret levels
		else if (idx == 8)
		{
			return LevelManager.Instance.sumDiscoveredHiddenLevels().ToString();
		}

		else if (idx == 9) {
			return LevelManager.Instance.getAllCircles().ToString();
		}

		else if (idx == 10) {
			return LevelManager.Instance.getAllSquares().ToString();
		}

		else if (idx == 11) {
			return LevelManager.Instance.getAllTriangles().ToString();
		}

		// Any index above 11 shows an empty value.
		return string.Empty;
	}

	private GameObject loadNormalSlotResource()
	{
		GameObject instance = Instantiate(Resources.Load("SlotNormal")) as GameObject;
		
		if (statsPanel != null)
		{
			instance.transform.SetParent(statsPanel.transform, false);
		}
		
		return instance;
	}

	private GameObject loadSlotResource(bool oddSlot)
	{
		string resourcePath = oddSlot ? "SlotGrey" : "SlotWhite";
		GameObject instance = Instantiate(Resources.Load(resourcePath)) as GameObject;
		
		if (statsPanel != null)
		{
			instance.transform.SetParent(statsPanel.transform, false);
		}
		
		return instance;
	}

	private void loadSectionHeader()
	{
		GameObject instance = Instantiate(Resources.Load("SlotSectionHeader")) as GameObject;
		
		if (statsPanel != null)
		{
			instance.transform.SetParent(statsPanel.transform, false);
		}
	}

	private GameObject loadSlotResourceWithImage(int idx)
	{
		// The section header is created just before the first image row, so in the panel's child
		// order it sits above rows 9–11.
		if (idx == 9)
			loadSectionHeader ();
				
		GameObject instance = Instantiate(Resources.Load("SlotImage")) as GameObject;
		
		if (statsPanel != null)
		{
			instance.transform.SetParent(statsPanel.transform, false);
			
			// The sprite and tint are set only when the panel was found. The sprite is chosen by
			// row index, and all three rows get the same blue.
			GameObject slotImage = instance.transform.GetChild(2).gameObject;
			Image slotImg = slotImage.GetComponent<Image>();
			if(slotImg != null)
			{
				switch (idx) {
					case 9:
						slotImg.sprite = circlesSprite;
						break;
					case 10:
						slotImg.sprite = squaresSprite;
						break;
					case 11:
						slotImg.sprite = trianglesSprite;
						break;
				}

				slotImg.color = new Color32 (0, 147, 221, 255);
			}
		}
		
		return instance;
	}

	private void showStatsCanvasPos()
	{
		RectTransform rectT = statsPanel.GetComponent<RectTransform> ();
		if (rectT != null)
		{
			// set position coordinates
			Vector3[] v = new Vector3[4];
			rectT.GetWorldCorners (v);
			
			// Corner 0 is the bottom-left corner; rounding down keeps the panel's lowest row
			// inside the capture.
			bottomPos = (int) Mathf.Floor(v[0].y);
		}
	}
	
	public void backToMenu()
	{
		MusicController.Instance.playClickClip ();
		Application.LoadLevel ("MainMenu");
	}

}
