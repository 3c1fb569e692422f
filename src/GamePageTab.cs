using System;
using System.Linq;
using TelviVia.UtilityClasses;
using TelviVia.Views.GameTables;
using Xamarin.Forms;

namespace TelviVia
{
    /// <summary>
    /// The game area: a tabbed page holding the open game tables, one tab each (the Android
    /// head renders it with its own tab bar). It is the multi-table host: a table row handed to
    /// ModCommon.ImplemultiTable opens as a new GameTable, or brings its open one to the front;
    /// ModCommon.ActiveGameList holds the open tables by key (tableid, "Tournamentid-tableid");
    /// "CardTabInfo" (a tab of the table's tab bar) switches, "CloseTab" closes. The table in
    /// front is the active one (ChangeSetTopTable), the others are not (ChangeHideTopTable).
    /// </summary>
    public class GamePageTab : TabbedPage
    {
        GameTable TopTable;

        public GamePageTab()
        {
            Title = "Tables";
            ModCommon.ImplemultiTable.UpdateMultiTable += OpenGameTable;
            MessagingCenter.Subscribe<App, string>(this, "CardTabInfo", (sender, TableID) => ShowGameTable(TableID));
            MessagingCenter.Subscribe<App, string>(this, "CloseTab", (sender, TableID) => CloseGameTable(TableID));
            CurrentPageChanged += (sender, args) => SetTopTable();
        }

        /// <summary>
        /// The lobby row of a table (ring: tableid; tournament: Tournamentid and tableid).
        /// </summary>
        System.Threading.Tasks.Task OpenGameTable(object TableData)
        {
            try
            {
                string key = TableKey(TableData);
                if (ModCommon.ActiveGameList.TryGetValue(key, out object open))
                {
                    CurrentPage = (Page)open;
                }
                else
                {
                    var table = new GameTable(TableData);
                    ModCommon.ActiveGameList[key] = table;
                    Children.Add(table);
                    CurrentPage = table;
                }
                SetTopTable();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GamePageTab-OpenGameTable " + ex.Message + ex.StackTrace);
            }
            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// The table's key as GameTable makes its RefererID: tournament games (8 to 11) by
        /// "Tournamentid-tableid", ring games by tableid.
        /// </summary>
        static string TableKey(object TableData)
        {
            dynamic row = TableData;
            string game = Convert.ToString(row.GameID);
            if (game == "8" || game == "9" || game == "10" || game == "11")
                return Convert.ToString(row.Tournamentid) + "-" + Convert.ToString(row.tableid);
            return Convert.ToString(row.tableid);
        }

        void ShowGameTable(string TableID)
        {
            if (ModCommon.ActiveGameList.TryGetValue(TableID, out object open) && Children.Contains((Page)open))
                CurrentPage = (Page)open;
        }

        /// <summary>
        /// The table left: its tab goes; the next table comes to the front, or the lobby when
        /// none is left.
        /// </summary>
        void CloseGameTable(string TableID)
        {
            try
            {
                if (!ModCommon.ActiveGameList.TryGetValue(TableID, out object open) || !Children.Contains((Page)open))
                    return;
                ModCommon.ActiveGameList.Remove(TableID);
                var table = (GameTable)open;
                if (TopTable == table)
                    TopTable = null;
                Children.Remove(table);
                table.ReleaseGameTableMemory();
                if (Children.Count == 0)
                    MessagingCenter.Send((App)Application.Current, "ShowTableGameTable", false);
                else
                    SetTopTable();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GamePageTab-CloseGameTable " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// The table in front is active while the game area is shown.
        /// </summary>
        public void SetTopTable()
        {
            var top = ModCommon.IsGameTableOpen ? CurrentPage as GameTable : null;
            if (top == TopTable)
                return;
            TopTable?.ChangeHideTopTable();
            TopTable = top;
            TopTable?.ChangeSetTopTable();
        }
    }
}
