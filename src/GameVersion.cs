/*
 * On Awake, writes the bundle version into the label as "Ver. " followed by it, and leaves the
 * label unchanged when the version is null.
 */
using UnityEngine;

public class GameVersion : MonoBehaviour
{
	[SerializeField]
	private UnityEngine.UI.Text versionField;

	void Awake()
	{
		string actVersion = CurrentBundleVersion.version;
		if (actVersion != null)
		{
			versionField.text = "Ver. " + actVersion;
		}
	}
}
