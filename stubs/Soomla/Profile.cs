// Stand-in for the Soomla profile library (Facebook sign-in and social service): signs in at once.
using System;

#pragma warning disable 67
namespace Soomla.Profile {
	public enum Provider { FACEBOOK }

	public enum SocialActionType { UPDATE_STORY }

	public static class SoomlaProfile {
		static bool loggedIn;

		public static void Initialize() {
		}

		public static bool IsLoggedIn(Provider provider) {
			return loggedIn;
		}

		/// <summary>
		/// Signs in at once with no dialog and no login events, and the reward is never given,
		/// unlike Soomla.
		/// </summary>
		public static void Login(Provider provider, string payload = "", Reward reward = null) {
			loggedIn = true;
		}

		public static void Logout(Provider provider) {
			loggedIn = false;
		}

		/// <summary>
		/// The reward is never given here either.
		/// </summary>
		public static void UpdateStory(Provider provider, string message, string name, string caption, string description, string link, string picture, string payload = "", Reward reward = null) {
			ProfileEvents.StoryUpdated(provider, loggedIn, message, payload);
		}
	}

	public static class ProfileEvents {
		public static event Action<Provider, SocialActionType, string, string> OnSocialActionFailed;
		public static event Action<Provider, SocialActionType, string> OnSocialActionFinished;
		public static event Action<Provider, SocialActionType, string> OnSocialActionStarted;
		public static event Action<Provider, SocialActionType, string> OnSocialActionCancelled;
		public static event Action<Provider, string, string> OnLoginFailed;
		public static event Action<Provider, string> OnLoginCancelled;

		internal static void StoryUpdated(Provider provider, bool ok, string message, string payload) {
			SocialActionType t = SocialActionType.UPDATE_STORY;
			if (ok) {
				OnSocialActionStarted?.Invoke(provider, t, payload);
				OnSocialActionFinished?.Invoke(provider, t, payload);
			} else {
				OnSocialActionFailed?.Invoke(provider, t, message, payload);
			}
		}
	}
}
