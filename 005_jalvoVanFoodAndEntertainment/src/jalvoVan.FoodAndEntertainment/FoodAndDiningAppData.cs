/*
 * Holds shared food and dining settings as static properties, so every part of the app reads and
 * writes the same values; the guest labels start out as resource strings.
 */
using System;
using jalvoVan.Core.Resources;

namespace jalvoVan.FoodAndEntertainment
{
	public sealed class FoodAndDiningAppData
	{
		/// <summary>
		/// With no access modifier this constructor is private, so the class cannot be
		/// instantiated.
		/// </summary>
		FoodAndDiningAppData()
		{
		}

		public static bool IsLunchReminderSet { get; set; }

		public static DateTime ReminderTime { get; set; }

		public static bool SetPref { get; set; }

		public static bool IsOrderButtonVisible { get; set; } = false;

		public static string BusinessGuestLabel { get; set; } = AppResources.GMVBusinessGuest;

		public static string PrivateGuestLabel { get; set; } = AppResources.GMVPrivateGuest;

		public static string DefaultGuestLabel { get; set; } = AppResources.GMVDefaultGuest;
		public static bool IsDownloadEnabled { get; set; } = true;
	}
}
