using DalraRel;
using UnityEngine;

namespace BrassInternals {
	/// <summary>
	/// The application's services, created first by the host: sound settings, the native mobile
	/// services and the achievements, which follow the game state.
	/// </summary>
	public class World : MonoBehaviour {
		AchievementController achievementController;

		public static World Instance { get; private set; }

		public AudioController AudioController { get; private set; }

		public NativeMobile NativeMobile { get; private set; }

		void Awake() {
			Instance = this;
			this.AudioController = new AudioController();
			this.NativeMobile = new NativeMobile();
			this.achievementController = new AchievementController();
			GameStateEvents.AddObserver(this.achievementController);
		}

		void OnDestroy() {
			GameStateEvents.RemoveObserver(this.achievementController);
			if (Instance == this) {
				Instance = null;
			}
		}
	}
}
