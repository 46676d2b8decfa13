/*
 * Holds one level's progress record as plain fields behind get/set properties that do no
 * validation. Only resetValues and AddShot carry logic; every other value is set directly by
 * callers.
 */
using UnityEngine;

public class LevelStatus
{
    bool available;
    bool passed;
    bool skipped;
    bool passedFirstTry;

    int attempt;
    int passedQuantity;
    float bestTime;
    int improveBestTimeQuantity;
    int allShots;


    public LevelStatus()
    {
    }

    /// <summary>
    /// Clears the pass flags and all counters back to zero. The available and skipped flags are
    /// left untouched, so a reset level keeps its unlock and skip state.
    /// </summary>
    public void resetValues()
    {
        passed = false;
        passedFirstTry = false;

        attempt = 0;
        passedQuantity = 0;
        allShots = 0;

        // Zero here matches the value a newly constructed instance starts with.
        bestTime = 0;
        improveBestTimeQuantity = 0;
    }

    public bool IsAvailable
    {
        get { return available; }
        set { this.available = value; }
    }
    public bool IsPassed
    {
        get { return passed; }
        set { this.passed = value; }
    }
    public bool IsPassedFirstTry
    {
        get { return passedFirstTry; }
        set { this.passedFirstTry = value; }
    }
    public bool IsSkipped
    {
        get { return skipped; }
        set { this.skipped = value; }
    }
    
    public int Attempt
    {
        get { return attempt; }
        set { this.attempt = value; }
    }
    public int PassedQuantity
    {
        get { return passedQuantity; }
        set { this.passedQuantity = value; }
    }
    public int ImproveBestTimeQuantity
    {
        get { return improveBestTimeQuantity; }
        set { this.improveBestTimeQuantity = value; }
    }
    public int AllShots
    {
        get { return allShots; }
        set { this.allShots = value; }
    }

    public float BestTime
    {
        get { return bestTime; }
        set { this.bestTime = value; }
    }

    /// <summary>
    /// Counts a shot only while the level is not yet passed, so shots taken when replaying a passed
    /// level leave allShots unchanged.
    /// </summary>
    public void AddShot() 
    {
        if (!passed)
        {
            allShots++;
        }
    }
}
