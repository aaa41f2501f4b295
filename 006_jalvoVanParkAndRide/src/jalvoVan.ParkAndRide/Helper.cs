namespace jalvoVan.ParkAndRide
{
    /// <summary>
    /// State shared by the Park &amp; Ride pages: the signed-in user's name (set by the app at sign-in) and
    /// whether the carpool and commute home screens show their main view (the user has a home location).
    /// </summary>
    public static class Helper
    {
        public static string UserName { get; set; }

        public static bool CarpoolMainView { get; set; }

        public static bool CommuteMainView { get; set; }
    }
}
