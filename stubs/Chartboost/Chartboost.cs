// Stands in for the Chartboost SDK's "more apps" page: caching, showing and its callbacks.
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation();
	}

	public static class Chartboost
	{
		public static Action<CBLocation> didDisplayMoreApps, didDismissMoreApps, didCloseMoreApps;

		static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();

		public static void cacheMoreApps(CBLocation location) { cached.Add(location); }

		public static bool hasMoreApps(CBLocation location) { return cached.Contains(location); }

		/// <summary>
		/// Only prints and fires the display callback; dismiss and close never fire here.
		/// </summary>
		public static void showMoreApps(CBLocation location)
		{
			Console.WriteLine("[ads] chartboost more apps");
			if (didDisplayMoreApps != null)
				didDisplayMoreApps(location);
		}
	}
}
