// Stand-in for the anti-cheat plug-in (CodeStage.AntiCheat): ObscuredInt keeps its value encrypted
// with its key, and the speed-hack detector compares the game's clock with the device clock kept by
// the engine stand-in.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredInt
	{
		// A default value has key and masked both 0, so it reads as 0.
		static int sharedKey = 0x2F5A13;
		int key;
		int masked;

		ObscuredInt(int value)
		{
			key = sharedKey;
			masked = value ^ key;
		}

		int Value => masked ^ key;

		public static void SetNewCryptoKey(int newKey) => sharedKey = newKey;

		/// <summary>Re-encrypts the value with the key now set.</summary>
		public void ApplyNewCryptoKey() => this = new ObscuredInt(Value);

		public void RandomizeCryptoKey()
		{
			int v = Value;
			key = UnityEngine.Random.Range(100000, 999999);
			masked = v ^ key;
		}

		public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);
		public static implicit operator int(ObscuredInt value) => value.Value;
		public static ObscuredInt operator ++(ObscuredInt input)
		{
			input.masked = (input.Value + 1) ^ input.key;
			return input;
		}
		public override string ToString() => Value.ToString();
	}
}

namespace CodeStage.AntiCheat.Detectors
{
	/// <summary>Every interval (real seconds) it compares how far the game's clock and the device clock moved.</summary>
	public class SpeedHackDetector : MonoBehaviour
	{
		static SpeedHackDetector instance;
		Action callback;
		float interval;
		byte maxFalsePositives;
		int coolDown;
		int falsePositives;
		int cleanChecks;
		double lastDevice;
		float lastGame;
		float nextCheck;

		public static void StartDetection(Action callback, float checkInterval, byte maxFalsePositives, int coolDown)
		{
			if (!instance)
			{
				var go = new GameObject("SpeedHackDetector");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<SpeedHackDetector>();
			}
			instance.callback = callback;
			instance.interval = checkInterval;
			instance.maxFalsePositives = maxFalsePositives;
			instance.coolDown = coolDown;
			instance.falsePositives = 0;
			instance.cleanChecks = 0;
			instance.lastDevice = Engine.DeviceClock;
			instance.lastGame = Time.realtimeSinceStartup;
			instance.nextCheck = Time.realtimeSinceStartup + checkInterval;
		}

		void Update()
		{
			if (callback == null || Time.realtimeSinceStartup < nextCheck) return;
			nextCheck = Time.realtimeSinceStartup + interval;
			double device = Engine.DeviceClock - lastDevice;
			double game = Time.realtimeSinceStartup - lastGame;
			lastDevice = Engine.DeviceClock;
			lastGame = Time.realtimeSinceStartup;
			if (game - device > 1.0)
			{
				cleanChecks = 0;
				if (++falsePositives > maxFalsePositives)
				{
					var cb = callback;
					callback = null;
					cb();
				}
			}
			else if (falsePositives > 0 && coolDown > 0 && ++cleanChecks >= coolDown)
			{
				falsePositives = 0;
				cleanChecks = 0;
			}
		}
	}
}
