// Stand-ins for the ProCamera2D camera plug-in and the device's vibration: they report what they are
// asked to do (there is no screen to shake and no motor).
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
	public class ProCamera2D : MonoBehaviour { }

	public class ProCamera2DShake : MonoBehaviour
	{
		static ProCamera2DShake instance;

		public static ProCamera2DShake Instance
		{
			get
			{
				if (!instance) instance = Camera.main.gameObject.AddComponent<ProCamera2DShake>();
				return instance;
			}
		}

		void Awake() => instance = this;

		public void Shake(float duration, Vector2 strength, int vibrato = 10, float randomness = 0.1f, float initialAngle = -1f,
			Vector3 rotation = default, float smoothness = 0.1f) =>
			EventLog.Report($"camera shake {duration}s");
	}
}

public static class Vibration
{
	public static void Vibrate(long milliseconds) => EventLog.Report($"vibrate {milliseconds} ms");
}
