// Stand-in for the ad service (UnityEngine.Advertisements): prints and counts the ads shown.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static int shownCount;

		public static void Show()
		{
			shownCount++;
			System.Console.Out.WriteLine("[Ad] shown");
		}

		/// <summary>Called by Engine.Reset.</summary>
		internal static void Reset()
		{
			shownCount = 0;
		}
	}
}
