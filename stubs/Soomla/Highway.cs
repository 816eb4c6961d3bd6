// Stand-in for Soomla's cloud server (Highway): does nothing.
namespace Soomla.Highway {
	public static class SoomlaHighway {
		public static void Initialize() {
		}
	}
}
