/*
 * Holds one achievement: its category, description, shield name, completion range, progress
 * counter and completion flags. The constructor starts it incomplete with counter 0, then derives
 * a lower-case, underscore-joined name from the category name. checkFunc holds the per-category
 * check and is set from outside the constructor.
 */
using UnityEngine;
using System.Text.RegularExpressions;

/// <summary>
/// Signature for a per-category check: takes the range needed to complete it and returns an int.
/// </summary>
public delegate int AchievCheckFunction(int range);
public class Achievment {

	private bool completed;
	private int categoryID;
	private string categoryName;
	private string desc;
	private string shield;
    private string achievNameGP;
    private int shieldValue;
    private int counter;
    private bool freshCompleted;
    private int rangeForComplete;
    //pointer to the function to check category
	public AchievCheckFunction checkFunc;

	public Achievment(int catID, string catName, string desc, string shieldName, int range, string achievName)
	{
		this.completed = false;
        this.counter = 0;
        this.freshCompleted = false;
		this.categoryID = catID;
        this.categoryName = catName;
		this.desc = desc;
		this.shield = shieldName;
		this.rangeForComplete = range;
        // Needs categoryName to be set first; a null category name makes ToLower throw.
        prepareAchievNameForGooglePlay();
	}

    private void prepareAchievNameForGooglePlay()
    {
        string achievName = categoryName.ToLower();
        // For example, "Sharp Shooter's" becomes "sharp shooter's", then "sharp shooter" once the
        // apostrophe and the s after it are removed, and finally "sharp_shooter".
        achievName = RemoveSpecialCharacters(achievName);
        achievName = achievName.Replace(" ", "_"); 
        achievNameGP = achievName;
    }

    private static string RemoveSpecialCharacters(string input)
    {
        // The first alternative removes every character that is not a letter, digit or space. The
        // second removes an s that directly follows a quote or apostrophe, because the lookbehind
        // checks the input before any removal.
        Regex r = new Regex("(?:[^a-zA-Z0-9 ]|(?<=['\"])s)", 
                    RegexOptions.IgnoreCase);
        return r.Replace(input, string.Empty);
    }

	public bool Completed
	{
		get
		{
			return completed;
		}
		set
		{
			completed = value;
            // Assigning Completed either way forces the counter to 100.
            counter = 100;
		}
	}
    public int Counter
    {
        get
        {
            return counter;
        }
        set
        {
            counter = value;
        }
    }
    public bool FreshCompleted
	{
		get
		{
			return freshCompleted;
		}
		set
		{
			freshCompleted = value;
		}
	}

    /// <summary>
    /// Set only by the constructor.
    /// </summary>
    public int RangeForComplete
    {
        get 
        {
            return rangeForComplete;
        }
    }

	public int CategoryID
	{
		get
		{
			return categoryID;
		}
	}
	public string CategoryName
	{
		get
		{
			return categoryName;
		}
	}
	public string Description
	{
		get
		{
			return desc;
		}
	}
	public string Shield
	{
		get
		{
			return shield;
		}
	}
    public string AchievNameGP
    {
        get
        {
            return achievNameGP;
        }
    }
    public int ShieldValue
    {
        get
        {
            return shieldValue;
        }
        set
        {
            shieldValue = value;
        }
    }
}
