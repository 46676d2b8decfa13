// Stand-ins for two UI widgets from outside packages: the EnergyBar progress bar and the ColorPicker.
// Each holds the value or colour the scripts set and read.
using UnityEngine;

public class EnergyBar : MonoBehaviour
{
	public int valueCurrent;
}

public class ColorPicker : MonoBehaviour
{
	Color color = Color.white;
	public Color GetColor() => color;
	public void AssignColor(Color newColor) => color = newColor;
}
