/*
 * Keeps a single UIPersist across scene loads; later copies destroy themselves, and the first is
 * reachable through Instance.
 */
using UnityEngine;

public class UIPersist : MonoBehaviour {

	private static UIPersist instance = null;

	public static UIPersist Instance
	{
		get { return instance; }
	}

	void Awake() 
	{
		if(instance)
		{
			Destroy(gameObject);
			return;
		}

		instance = this;
		DontDestroyOnLoad(gameObject);
	}

}
