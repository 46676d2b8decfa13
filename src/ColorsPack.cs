/*
 * Holds a changeable set of eight named UI colours with built-in defaults. Each colour is exposed
 * through a plain get/set property, so callers can read any entry of the palette or replace it.
 */
using UnityEngine;

public class ColorsPack
{
    /// <summary>
    /// Opaque white, with every component in the 0 to 1 range.
    /// </summary>
    private Color background = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    /// <summary>
    /// The three-argument Color constructor sets alpha to 1, so every default below is opaque, like
    /// background.
    /// </summary>
    private Color shapes = new Color(0.0f, 0.592f, 1.0f);
    private Color hits = new Color(0.0f, 0.0f, 1.0f);
    private Color sights = new Color(0.42f, 0.74f, 0.184f);
    private Color icons = new Color(0.312f, 0.3f, 0.296f);
    private Color texts = new Color(0.2f, 0.2f, 0.2f);
    private Color levelApla = new Color(0.456f, 0.448f, 0.448f);
    private Color levelNumber = new Color(1.0f, 1.0f, 1.0f);
    
    public Color Background
    {
        get { return background; }
        set { background = value; }
    }
    public Color Shapes
    {
        get { return shapes; }
        set { shapes = value; }
    }
    public Color Hits
    {
        get { return hits; }
        set { hits = value; }
    }
    public Color Sights
    {
        get { return sights; }
        set { sights = value; }
    }
    public Color Icons
    {
        get { return icons; }
        set { icons = value; }
    }
    public Color Texts
    {
        get { return texts; }
        set { texts = value; }
    }
    public Color LevelNumber
    {
        get { return levelNumber; }
        set { levelNumber = value; }
    }
    public Color LevelApla
    {
        get { return levelApla; }
        set { levelApla = value; }
    }
}
