/*
 * Menu callbacks: game type selection by name and id, career and lobby filter menus by name,
 * pre-flop and post-flop commands with an object, and a global menu click flag.
 */
namespace TelviVia.Views.Menu
{
    public delegate void SelectedGameTypeDelegate(string GameName, string GameId);
    public delegate void CareerMenuDelegate(string CareerMenuName);  
    public delegate void PreFlopCommandDelegate(object objCommandParameter);
    public delegate void PostFlopCommandDelegate(object objCommandParameter);
    public delegate void MainLobbyFiltersDelegate(string CareerMenuName);
	public delegate void GlobalMenunDelegate(bool IsClick);
}
