/*
 * Lists game types and raises OnSelectGameType with the tapped entry's GameName and GameID. The
 * list is filled from a ModCommon cache that is loaded on first use.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using TelviVia.UtilityClasses;
using System.Net.Http;

namespace TelviVia.Views.Menu
{
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class GameTypeList : ContentView
    {
        public event SelectedGameTypeDelegate OnSelectGameType;

        dynamic TapData;
        public GameTypeList()
        {
            InitializeComponent();
            // ShowGameList is not awaited, so the constructor returns before the list is filled.
            // Its errors are logged inside it.
            ShowGameList();
        }

        public async Task ShowGameList()
        {
            try
            {
                if (ModCommon.ObjGameTypeList == null)
                {
                    // This fetch runs only while the shared cache is null, so later views reuse
                    // it.
                    await ModCommon.GetGameList();
                }
                ListGameType.ItemsSource = ModCommon.ObjGameTypeList.ObjGameListDetails;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowSettingList : " + ex.Message);
            }
        }

        private void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                    return;

                TapData = e.Item;
                // TapData is dynamic, so GameName and GameID are bound at run time. A missing
                // member or an event with no subscriber throws here and is logged below.
                OnSelectGameType(TapData.GameName, TapData.GameID);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Visualizer-Handle_ItemTapped " + ex.Message);
            }
        }
    }
}
