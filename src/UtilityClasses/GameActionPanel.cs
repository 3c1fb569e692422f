namespace TelviVia.UtilityClasses
{
    /// <summary>
    /// Values start at 1, so a default zero matches no panel.
    /// </summary>
    public enum GameActionPanel
    {
        HIDEPANEL = 1,
        IAMBACKPANEL = 2,
        WININGPANEL = 3,
        /// <summary>
        /// RIT panels pair with the RIT game states and action types.
        /// </summary>
        RITPANEL = 4,
        SHOWMUCKPANEL = 5,
        POSTSBBLINDPANEL = 6,
        POSTBBBLINDPANEL = 7,
        POSTMISSBLINDPANEL = 8,
        POSTMISBBLINDPANEL = 9,
        JOINWAITLISTPANEL = 10,
        INVITEFRIENDPANEL = 11,
        REUBUYPANEL = 12,
        ADDONPANEL = 13,
        BREAKTIMEPANEL = 14,
        WAITRANKPANEL = 15,
        SITBACKPANEL = 16,
        /// <summary>
        /// Back to the game: the seat panel shows no buttons.
        /// </summary>
        GAMEACTION = 17
    }
}
