using TelviVia.Models;

namespace TelviVia.ViewModels.GameTables
{
    public partial class GameTablesViewModel : Table
    {
        /// <summary>
        /// A table view model with no connection: the hand replayer feeds it the lines of a
        /// recorded hand (GameTableVisualizerViewModel).
        /// </summary>
        protected GameTablesViewModel()
        {
        }
    }
}
