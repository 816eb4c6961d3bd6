// Replacement for the Soomla core library: only the members the game calls.
using UnityEngine;

namespace Soomla {
	public static class KeyValueStorage {
		public static string GetValue(string key) {
			return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : null;
		}

		public static void SetValue(string key, string val) {
			PlayerPrefs.SetString(key, val);
		}
	}

	/// <summary>
	/// Holds only an activation count, while Soomla's schedules can also limit rewards to date
	/// ranges and recurrences.
	/// </summary>
	public class Schedule {
		public int ActivationLimit { get; set; } = 1;
	}

	public abstract class Reward {
		public string ID { get; }
		public string Name { get; }
		public Schedule Schedule { get; set; } = new Schedule();

		protected Reward(string id, string name) {
			ID = id;
			Name = name;
		}

		public bool Give() {
			string key = "soomla.reward." + ID;
			string v = KeyValueStorage.GetValue(key);
			int times = string.IsNullOrEmpty(v) ? 0 : int.Parse(v);
			if (Schedule.ActivationLimit > 0 && times >= Schedule.ActivationLimit) {
				return false;
			}
			GiveReward();
			KeyValueStorage.SetValue(key, (times + 1).ToString());
			return true;
		}

		protected abstract void GiveReward();
	}
}
