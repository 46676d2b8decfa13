/*
 * Lets the player recolor eight groups of scene elements with a color picker, then save them or go
 * back to defaults: camera background, shape and hit sprites, both sights, icons, texts, level
 * panel and level number. Awake caches the renderers, builds eight preset packs and applies any
 * saved custom colors, and Start selects the first group. Each frame Update writes a changed
 * picker color into the chosen group and records unsaved edits in somethingToApply, which decides
 * whether leaving shows the confirm panel. Saved colors and the default flag live in LevelManager,
 * and a static check tells which levels may be colorized.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class CustomColorsManager : MonoBehaviour
{
	private const string custApplied = "CUSTOM COLORS APPLIED";
	private const string defaultApplied = "DEFAULT COLORS APPLIED";

	[SerializeField]
	private GameObject[] selectors = new GameObject[8];
	[SerializeField]
	public ColorPicker picker;
	[SerializeField]
	private FastMsg fastMsg;
	[SerializeField]
	private GameObject confirmPanel;

	/// <summary>
	/// Pack applied by setDefaultColors; its values are whatever a fresh ColorsPack holds.
	/// </summary>
	public static ColorsPack defaultColors = new ColorsPack();

	/// <summary>
	/// Eight preset packs, shared by all instances and refilled in every Awake.
	/// </summary>
	private static ColorsPack[] predefinedColors = new ColorsPack[8];

	/// <summary>
	/// Last picker color already written to the scene. Update compares against it to detect user
	/// edits, so code that changes the picker itself resyncs it afterwards.
	/// </summary>
	private Color actColor;

	/// <summary>
	/// Any level listed here makes isColorizeForLevel return false.
	/// </summary>
	private static List<int> notColorizeLevels = new List<int>() { 25, 50, 75, 100, 125, 150, 175, 200, 17, 47, 67, 87, 105, 114, 132, 141, 154, 157, 173, 188, 200 };

	public ColorsPack myColors = new ColorsPack();
	[SerializeField]
	private GameObject shapeElem;
	[SerializeField]
	private GameObject hitElem;
	[SerializeField]
	private GameObject horizSight;
	[SerializeField]
	private GameObject vertSight;
	[SerializeField]
	private GameObject bulletIcon;
	[SerializeField]
	private GameObject timeIcon;
	[SerializeField]
	private GameObject bulletText;
	[SerializeField]
	private GameObject timeText;
	[SerializeField]
	private GameObject levelApla;
	[SerializeField]
	private GameObject levelText;

	private SpriteRenderer shapeRenderer;
	private SpriteRenderer hitRenderer;
	private SpriteRenderer hSightRenderer;
	private SpriteRenderer vSightRenderer;
	private Image bulletRenderer;
	private Image timeRenderer;
	private Image levelAplaRenderer;
	private Text levelTxtElem;
	private Text bulletTxtElem;
	private Text timeTxtElem;
	/// <summary>
	/// Number (1–8) of the highlighted selector; 0 means none yet, which makes setSelector skip
	/// turning one off.
	/// </summary>
	private int chooseSelector;
	private SelectorType actSelector = SelectorType.NONE;
	/// <summary>
	/// True while the scene holds colors not yet stored. Picker edits and presets set it; saving or
	/// resetting clears it.
	/// </summary>
	private bool somethingToApply;

	void Awake()
	{
		// Order matters: the setters used by initCustomColors need the renderers cached here.
		findColorElems();
		initPredefinedColors();
		initCustomColors();
	}

	// Use this for initialization
	void Start()
	{

		setSelector(1);
		// Taken after setSelector loaded the background color into the picker, so that assignment
		// is not treated as an edit on the first frame.
		actColor = picker.GetColor();
		if (UIManager.Instance != null)
		{
			// Routes the shared back action to this screen until backToMenu clears it.
			UIManager.Instance.backFunc = backToMenu;
		}
		AnalyticsManager.sendDesignEvent("gui:colors");
	}

	// Update is called once per frame
	void Update()
	{
		if (actSelector == SelectorType.NONE)
			return;
		Color selectColor = picker.GetColor();
		// Only red, green and blue are compared, so a change in alpha alone is never applied.
		if (actColor.r == selectColor.r && actColor.g == selectColor.g && actColor.b == selectColor.b)
			return;
		actColor = selectColor;
		somethingToApply = true;
		switch (actSelector)
		{
			case SelectorType.BACKGROUND:
				setBackgroundColor(selectColor);
				break;
			case SelectorType.SHAPES:
				setShapesColor(selectColor);
				break;
			case SelectorType.HITS:
				setHitsColor(selectColor);
				break;
			case SelectorType.SIGHTS:
				setSightsColor(selectColor);
				break;
			case SelectorType.ICONS:
				setIconsColor(selectColor);
				break;
			case SelectorType.TEXTS:
				setTextsColor(selectColor);
				break;
			case SelectorType.LEVELAPLA:
				setLevelAplaColor(selectColor);
				break;
			case SelectorType.LEVELTEXT:
				setLevelTextColor(selectColor);
				break;
		}
	}

	private void findColorElems()
	{
		shapeRenderer = shapeElem.GetComponent<SpriteRenderer>();
		hitRenderer = hitElem.GetComponent<SpriteRenderer>();
		hSightRenderer = horizSight.GetComponent<SpriteRenderer>();
		vSightRenderer = vertSight.GetComponent<SpriteRenderer>();
		bulletRenderer = bulletIcon.GetComponent<Image>();
		timeRenderer = timeIcon.GetComponent<Image>();
		levelAplaRenderer = levelApla.GetComponent<Image>();
		levelTxtElem = levelText.GetComponent<Text>();
		bulletTxtElem = bulletText.GetComponent<Text>();
		timeTxtElem = timeText.GetComponent<Text>();
	}

	private void initCustomColors()
	{
		// Nothing is applied when defaults are active or no pack is stored, so the scene keeps its
		// authored colors.
		if (LevelManager.Instance.isDefaultColors())
			return;
		ColorsPack custom = LevelManager.Instance.getCustomColors();
		if (custom == null)
			return;
		setBackgroundColor(custom.Background);
		setShapesColor(custom.Shapes);
		setHitsColor(custom.Hits);
		setSightsColor(custom.Sights);
		setIconsColor(custom.Icons);
		setTextsColor(custom.Texts);
		setLevelAplaColor(custom.LevelApla);
		setLevelTextColor(custom.LevelNumber);
	}

	public void setSelector(int touchSelector)
	{
		// Touching the current selector again skips the highlight toggle but still reloads the
		// picker below.
		if (touchSelector != chooseSelector)
		{
			if (chooseSelector > 0)
			{
				turnOffSelector(chooseSelector);
			}
			chooseSelector = touchSelector;
			turnOnSelector(touchSelector);
		}
		// Maps the button number to a group and loads that group's current color into the picker;
		// numbers outside 1–8 change nothing here.
		switch (touchSelector)
		{
			case 1:
				setSelector(SelectorType.BACKGROUND);
				picker.AssignColor(getBackgroundColor());
				break;
			case 2:
				setSelector(SelectorType.SHAPES);
				picker.AssignColor(getShapesColor());
				break;
			case 3:
				setSelector(SelectorType.HITS);
				picker.AssignColor(getHitsColor());
				break;
			case 4:
				setSelector(SelectorType.SIGHTS);
				picker.AssignColor(getSightsColor());
				break;
			case 5:
				setSelector(SelectorType.ICONS);
				picker.AssignColor(getIconsColor());
				break;
			case 6:
				setSelector(SelectorType.TEXTS);
				picker.AssignColor(getTextsColor());
				break;
			case 7:
				setSelector(SelectorType.LEVELAPLA);
				picker.AssignColor(getLevelAplaColor());
				break;
			case 8:
				setSelector(SelectorType.LEVELTEXT);
				picker.AssignColor(getLevelTextColor());
				break;
			default:
				break;
		}
	}

	private void turnOffSelector(int chooseSelector)
	{
		// Rewinds every running tween to its start, which restores the previous button's alpha and
		// scale, then kills them all. This affects every DOTween tween, not only that button.
		DOTween.GotoAll(0, false);
		DOTween.KillAll(true);
	}

	private void turnOnSelector(int touchSelector)
	{
		// Pulses the button over 0.7 s, looping back and forth forever: alpha goes toward 0.4 and
		// scale to 80 % of its current X, e.g. 1.0 → 0.8.
		selectors[touchSelector - 1].GetComponent<Image>().DOFade(0.4f, 0.7f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
		float baseScaleX = selectors[touchSelector - 1].transform.localScale.x;
		selectors[touchSelector - 1].transform.DOScale(baseScaleX * 0.8f, 0.7f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
	}

	private void setSelector(SelectorType touchSelector)
	{
		actSelector = touchSelector;
	}

	private void setBackgroundColor(Color selectColor)
	{
		Camera.main.backgroundColor = selectColor;
	}
	private Color getBackgroundColor()
	{
		return Camera.main.backgroundColor;
	}

	private void setShapesColor(Color selectColor)
	{
		shapeRenderer.color = selectColor;
	}
	private Color getShapesColor()
	{
		return shapeRenderer.color;
	}

	private void setHitsColor(Color selectColor)
	{
		hitRenderer.color = selectColor;
	}
	private Color getHitsColor()
	{
		return hitRenderer.color;
	}

	private void setSightsColor(Color selectColor)
	{
		hSightRenderer.color = selectColor;
		vSightRenderer.color = selectColor;
	}
	/// <summary>
	/// Reads only the horizontal sight, since setSightsColor keeps both sights equal.
	/// </summary>
	private Color getSightsColor()
	{
		return hSightRenderer.color;
	}

	private void setIconsColor(Color selectColor)
	{
		bulletRenderer.color = selectColor;
		timeRenderer.color = selectColor;
	}
	/// <summary>
	/// The bullet icon stands for both icons, which setIconsColor keeps equal.
	/// </summary>
	private Color getIconsColor()
	{
		return bulletRenderer.color;
	}

	private void setTextsColor(Color selectColor)
	{
		bulletTxtElem.color = selectColor;
		timeTxtElem.color = selectColor;
	}
	/// <summary>
	/// The bullet text stands for both texts, which setTextsColor keeps equal.
	/// </summary>
	private Color getTextsColor()
	{
		return bulletTxtElem.color;
	}

	private void setLevelAplaColor(Color selectColor)
	{
		levelAplaRenderer.color = selectColor;
	}
	private Color getLevelAplaColor()
	{
		return levelAplaRenderer.color;
	}

	private void setLevelTextColor(Color selectColor)
	{
		levelTxtElem.color = selectColor;
	}
	private Color getLevelTextColor()
	{
		return levelTxtElem.color;
	}

	public void backToMenu()
	{
		if (UIManager.Instance != null)
		{
			UIManager.Instance.backFunc = null;
		}
		// Stops the selector pulsing without completing its tweens, before either showing the
		// panel or leaving.
		DOTween.KillAll(false);
		// Unsaved edits open the confirm panel instead of leaving straight away.
		if (somethingToApply)
		{
			confirmPanel.SetActive(true);
		}
		else
		{
			MusicController.Instance.playClickClip();
			Application.LoadLevel("MainMenu");
		}
	}

	/// <summary>
	/// Stores the current scene colors before returning to the main menu.
	/// </summary>
	public void SaveAndQuit()
	{
		applyCustomColors();
		Application.LoadLevel("MainMenu");
	}

	/// <summary>
	/// Leaves without calling LevelManager, so edits made on this screen are not stored.
	/// </summary>
	public void backToMenuWithoutApplied()
	{
		Application.LoadLevel("MainMenu");
	}

	public void setDefaultColors()
	{
		// Cleared because the default state is stored in LevelManager right away.
		somethingToApply = false;
		MusicController.Instance.playUseUndoClip();
		LevelManager.Instance.setDefaultColors();
		setBackgroundColor(defaultColors.Background);
		setShapesColor(defaultColors.Shapes);
		setHitsColor(defaultColors.Hits);
		setSightsColor(defaultColors.Sights);
		setIconsColor(defaultColors.Icons);
		setTextsColor(defaultColors.Texts);
		setLevelAplaColor(defaultColors.LevelApla);
		setLevelTextColor(defaultColors.LevelNumber);
		showFastMsg(defaultApplied);
		// Reloads the picker with the chosen group's new color. The next line resyncs actColor so
		// Update does not treat that reload as an edit.
		setSelector(chooseSelector);
		actColor = picker.GetColor();
		AnalyticsManager.sendDesignEvent("gui:colors:default");
	}

	public void applyCustomColors()
	{
		somethingToApply = false;
		MusicController.Instance.playClickClip();
		// The same myColors instance is refilled and handed to LevelManager on every save.
		myColors.Background = getBackgroundColor();
		myColors.Shapes = getShapesColor();
		myColors.Hits = getHitsColor();
		myColors.Sights = getSightsColor();
		myColors.Icons = getIconsColor();
		myColors.Texts = getTextsColor();
		myColors.LevelApla = getLevelAplaColor();
		myColors.LevelNumber = getLevelTextColor();
		showFastMsg(custApplied);
		LevelManager.Instance.setCustomColors(myColors);
		AnalyticsManager.sendDesignEvent("gui:colors:custom");
	}

	public static bool isColorizeForLevel(int level)
	{
		// Example: 25 and 200 are listed, so both return false; 26 returns true, and anything from
		// 201 up returns false.
		if (notColorizeLevels.Contains(level) || level >= 201)
			return false;
		return true;
	}

	private void showFastMsg(string msg)
	{
		if (fastMsg != null)
		{
			fastMsg.setTextMsg(msg);
			fastMsg.gameObject.SetActive(true);
			// Cancelling first restarts the timer, so after rapid messages the panel hides 1.5 s
			// after the last one.
			CancelInvoke("hideFastMsg");
			Invoke("hideFastMsg", 1.5f);
		}
	}

	private void hideFastMsg()
	{
		// Called by name through Invoke, so renaming it silently breaks the hide timer.
		fastMsg.gameObject.SetActive(false);
	}


	public void setPredefinedColors(int slotIdx)
	{
		// Slots are 1-based, so slot 3 uses pack index 2. Slot 0 or 9 gives −1 or 8 and is
		// ignored.
		int myIdx = slotIdx - 1;
		if (myIdx < 0 || myIdx > 7)
			return;
		// Presets count as unsaved until applyCustomColors stores them.
		somethingToApply = true;
		setBackgroundColor(predefinedColors[myIdx].Background);
		setShapesColor(predefinedColors[myIdx].Shapes);
		setHitsColor(predefinedColors[myIdx].Hits);
		setSightsColor(predefinedColors[myIdx].Sights);
		setIconsColor(predefinedColors[myIdx].Icons);
		setTextsColor(predefinedColors[myIdx].Texts);
		setLevelAplaColor(predefinedColors[myIdx].LevelApla);
		setLevelTextColor(predefinedColors[myIdx].LevelNumber);
		// Same picker reload and actColor resync as in setDefaultColors.
		setSelector(chooseSelector);
		actColor = picker.GetColor();
	}

	/// <summary>
	/// Each array lists one element group across the eight presets; entry i of every array together
	/// forms preset i.
	/// </summary>
	private void initPredefinedColors()
	{
		// background
		Color32[] bg = new Color32[8]
		{
			new Color32(160, 225, 127, 255),
			new Color32(98, 201, 255, 255),
			new Color32(171, 95, 95, 255),
			new Color32(80, 110, 127, 255),
			new Color32(49, 53, 70, 255),
			new Color32(66, 66, 66, 255),
			new Color32(88, 88, 88, 255),
			new Color32(0, 0, 0, 255)
		};
		// shape
		Color32[] shapes = new Color32[8]
		{
			new Color32(255, 255, 255, 255),
			new Color32(0, 159, 255, 255),
			new Color32(255, 122, 122, 255),
			new Color32(124, 202, 255, 255),
			new Color32(255, 255, 255, 255),
			new Color32(255, 228, 88, 255),
			new Color32(190, 190, 190, 255),
			new Color32(255, 255, 255, 255)
		};
		// hit 
		Color32[] hits = new Color32[8]
		{
			new Color32(77, 150, 114, 255),
			new Color32(51, 114, 153, 255),
			new Color32(147, 63, 63, 255),
			new Color32(20, 76, 114, 255),
			new Color32(45, 202, 255, 255),
			new Color32(255, 138, 0, 255),
			new Color32(60, 60, 60, 255),
			new Color32(103, 103, 103, 255)
		};
		// sight
		Color32[] sights = new Color32[8]
		{
			new Color32(255, 134, 30, 255),
			new Color32(255, 255, 255, 255),
			new Color32(255, 255, 255, 255),
			new Color32(255, 102, 102, 255),
			new Color32(255, 158, 70, 255),
			new Color32(255, 255, 255, 255),
			new Color32(255, 76, 76, 255),
			new Color32(255, 0, 0, 255)
		};
		// icons
		Color32[] icons = new Color32[8]
		{
			new Color32(121, 121, 121, 255),
			new Color32(51, 114, 153, 255),
			new Color32(147, 63, 63, 255),
			new Color32(255, 255, 255, 255),
			new Color32(45, 202, 255, 255),
			new Color32(255, 255, 255, 255),
			new Color32(255, 255, 255, 255),
			new Color32(103, 103, 103, 255)
		};
		// texts
		Color32[] texts = new Color32[8]
		{
			new Color32(255, 255, 255, 255),
			new Color32(255, 255, 255, 255),
			new Color32(255, 255, 255, 255),
			new Color32(20, 76, 114, 255),
			new Color32(255, 255, 255, 255),
			new Color32(255, 138, 0, 255),
			new Color32(60, 60, 60, 255),
			new Color32(255, 255, 255, 255)
		};
		// levelApla
		Color32[] levelAplas = new Color32[8]
		{
			new Color32(255, 255, 255, 255),
			new Color32(0, 159, 255, 255),
			new Color32(255, 122, 122, 255),
			new Color32(124, 202, 255, 255),
			new Color32(255, 255, 255, 255),
			new Color32(255, 228, 88, 255),
			new Color32(190, 190, 190, 255),
			new Color32(255, 255, 255, 255)
		};
		// levelNumber
		Color32[] levelNumbers = new Color32[8]
		{
			new Color32(77, 150, 114, 255),
			new Color32(255, 255, 255, 255),
			new Color32(255, 255, 255, 255),
			new Color32(255, 255, 255, 255),
			new Color32(49, 53, 70, 255),
			new Color32(66, 66, 66, 255),
			new Color32(88, 88, 88, 255),
			new Color32(0, 0, 0, 255)
		};

		for (int i = 0; i < 8; i++)
		{
			ColorsPack actPack = new ColorsPack();
			// Color32 converts implicitly to Color, scaling each 0–255 channel to 0–1.
			actPack.Background = bg[i];
			actPack.Shapes = shapes[i];
			actPack.Hits = hits[i];
			actPack.Sights = sights[i];
			actPack.Icons = icons[i];
			actPack.Texts = texts[i];
			actPack.LevelApla = levelAplas[i];
			actPack.LevelNumber = levelNumbers[i];
			predefinedColors[i] = actPack;
		}
	}
}
