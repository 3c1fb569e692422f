namespace TelviVia.UtilityClasses
{
    /// <summary>
    /// Keys of the values the app keeps in Preferences.
    /// </summary>
    public static class DataConstants
    {
        /// <summary>
        /// The app's state saved when the player left the app (MyAppData as JSON); empty when none.
        /// </summary>
        public const string LeaveAppData = "LeaveAppData";
    }
}
