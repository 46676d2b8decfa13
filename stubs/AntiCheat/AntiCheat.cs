// Stand-in for the anti-cheat plug-in (CodeStage.AntiCheat): ObscuredInt keeps its value encrypted
// with its key, and the speed-hack detector compares the game's clock with the device clock kept by
// the engine stand-in.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredInt
	{
		static int cryptoKey = 444444;
		int currentKey;
		int hiddenValue;
		bool inited;

		ObscuredInt(int value)
		{
			currentKey = cryptoKey;
			hiddenValue = value ^ cryptoKey;
			inited = true;
		}

		int Value => inited ? hiddenValue ^ currentKey : 0;

		public static void SetNewCryptoKey(int newKey) => cryptoKey = newKey;

		/// <summary>Re-encrypts the value with the key now set.</summary>
		public void ApplyNewCryptoKey()
		{
			int v = Value;
			currentKey = cryptoKey;
			hiddenValue = v ^ cryptoKey;
			inited = true;
		}

		public void RandomizeCryptoKey()
		{
			int v = Value;
			currentKey = UnityEngine.Random.Range(100000, 999999);
			hiddenValue = v ^ currentKey;
			inited = true;
		}

		public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);
		public static implicit operator int(ObscuredInt value) => value.Value;
		public static ObscuredInt operator ++(ObscuredInt input)
		{
			int v = input.Value + 1;
			input.hiddenValue = v ^ input.currentKey;
			input.inited = true;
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
				var go = new GameObject("Anti-Cheat Toolkit Detectors");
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
