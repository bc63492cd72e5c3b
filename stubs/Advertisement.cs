// A stand-in for Unity's ad service, not the service itself: it shows no ad, it only counts the ads
// that the game asks for once it is initialised.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static bool isInitialized;
		public static int shown;

		public static void Initialize (string gameId, bool testMode)
		{
			isInitialized = true;
		}

		public static bool isReady ()
		{
			return isInitialized;
		}

		public static void Show ()
		{
			shown++;
		}
	}
}
