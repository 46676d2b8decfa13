using UnityEngine;

/// <summary>
/// Mantiene el estado del elemento movil, y su tratamiento (solo hasta que destruya, o se borra el sprite)
/// </summary>
public class ElemStatus : MonoBehaviour
{
	[SerializeField]
	public ShapeType shape = ShapeType.OTHER;
	[SerializeField]
	private bool delAfterHit;
	[SerializeField]
	private Color selColor = new Color(0, 0, 1, 1);

	private bool selected;
	private SpriteRenderer renderer;

	void Awake()
	{
		renderer = gameObject.GetComponent<SpriteRenderer>();
	}

	public bool alreadyHit()
	{
		return selected;
	}

	/// <summary>
	/// Returns true only on the first hit; later calls do nothing until resetSelected is called.
	/// </summary>
	public bool trySelectElem()
	{
		if (selected)
			return false;
		selected = true;
		if (!delAfterHit)
			setSelectedColor();
		else
			removeSprite();
		return true;
	}

	/// <summary>
	/// Resets the selected param, so you can hit this object again.
	/// </summary>
	public void resetSelected()
	{
		selected = false;
	}

	private void removeSprite()
	{
		if (renderer != null)
		{
			// Only the image is cleared; the object and its collider stay in the scene.
			renderer.sprite = null;
		}
	}

	public void setColorForHit(Color myColor)
	{
		selColor = myColor;
	}

	private void setSelectedColor()
	{
		if (renderer != null)
		{
			renderer.color = selColor;
		}
	}

}
