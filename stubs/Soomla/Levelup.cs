// Replacement for the Soomla levelup library: only the members the game calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using Soomla.Store;

namespace Soomla.Levelup {
	public static class SoomlaLevelUp {
		static World initial;

		public static void Initialize(World initialWorld) {
			initial = initialWorld;
		}

		public static World GetWorld(string id) {
			return initial == null ? null : initial.Find(id);
		}
	}

	public static class LevelUpEvents {
		public static event Action<Gate> OnGateOpened;

		internal static void GateOpened(Gate g) {
			OnGateOpened?.Invoke(g);
		}
	}

	public class Mission {
	}

	public class World {
		public string ID { get; }
		public Gate Gate { get; set; }
		List<World> inner = new List<World>();
		Score score;

		public World(string id) {
			ID = id;
		}

		public void AddInnerWorld(World world) {
			inner.Add(world);
		}

		public World GetInnerWorldAt(int index) {
			return inner[index];
		}

		internal World Find(string id) {
			if (ID == id) {
				return this;
			}
			foreach (World w in inner) {
				World found = w.Find(id);
				if (found != null) {
					return found;
				}
			}
			return null;
		}

		public bool CanStart() {
			return Gate == null || Gate.IsOpen();
		}

		public Score GetSingleScore() {
			return score;
		}

		public void SetSingleScoreValue(double value) {
			score.current = value;
		}

		public void ResetScores(bool save) {
			if (score != null) {
				score.Reset(save);
			}
		}

		/// <summary>
		/// The mission template is ignored, and each score is a plain new Score without the
		/// template's settings, unlike Soomla, which copies both templates into each level.
		/// </summary>
		public void BatchAddLevelsWithTemplates(int count, Gate gateTemplate, Score scoreTemplate, Mission missionTemplate) {
			for (int i = 0; i < count; i++) {
				Level level = new Level(ID + "_level" + (inner.Count + 1));
				if (gateTemplate != null) {
					level.Gate = gateTemplate.Copy(level.ID + "_gate");
				}
				if (scoreTemplate != null) {
					level.score = new Score(level.ID + "_score");
				}
				AddInnerWorld(level);
			}
		}
	}

	public class Level : World {
		public Level(string id) : base(id) {
		}

		/// <summary>
		/// The completed flag is ignored in both methods, so no level is ever marked completed,
		/// unlike Soomla.
		/// </summary>
		public void Restart(bool completed) {
			ResetScores(false);
		}

		public void End(bool completed) {
			ResetScores(true);
		}
	}

	public class Gate {
		public string ID { get; }

		public Gate(string id) {
			ID = id;
		}

		public bool IsOpen() {
			return KeyValueStorage.GetValue("soomla.gate." + ID) == "open";
		}

		public bool Open() {
			if (IsOpen()) {
				return true;
			}
			if (!TryOpen()) {
				return false;
			}
			KeyValueStorage.SetValue("soomla.gate." + ID, "open");
			LevelUpEvents.GateOpened(this);
			return true;
		}

		protected virtual bool TryOpen() {
			return true;
		}

		internal virtual Gate Copy(string id) {
			return new Gate(id);
		}
	}

	public class PurchasableGate : Gate {
		public string AssociatedItemId { get; set; }

		public PurchasableGate(string id, string associatedItemId) : base(id) {
			AssociatedItemId = associatedItemId;
		}

		protected override bool TryOpen() {
			try {
				StoreInventory.BuyItem(AssociatedItemId);
				return true;
			} catch (InsufficientFundsException) {
				return false;
			}
		}

		internal override Gate Copy(string id) {
			return new PurchasableGate(id, AssociatedItemId);
		}
	}

	public class Score {
		public string ID { get; }
		internal double current;

		public Score(string id) {
			ID = id;
		}

		public double Record {
			get {
				string v = KeyValueStorage.GetValue("soomla.score." + ID);
				return string.IsNullOrEmpty(v) ? -1 : double.Parse(v, CultureInfo.InvariantCulture);
			}
		}

		internal void Reset(bool save) {
			// A higher value always counts as better here, while Soomla's scores can also be set
			// so that lower is better.
			if (save && current > Record) {
				KeyValueStorage.SetValue("soomla.score." + ID, current.ToString("R", CultureInfo.InvariantCulture));
			}
			current = 0;
		}
	}
}
