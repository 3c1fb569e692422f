/*
 * Loads the player color list into its own ProfilePageViewModel and shows it in a flow list. On a
 * tap, it marks only the tapped item as selected by setting its ImageOpacity2 to 1. It then saves
 * that item's BackColor as SelectedThemeColor and raises PlayerColorCommand with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelviVia.UtilityClasses;
using ModCommon = TelviVia.UtilityClasses.ModCommon;
using TelviVia.ViewModels.Profile;

namespace TelviVia.Views.Menu
{
    /// <summary>
    /// Shows the player color list
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayerColorPicker : ContentView
    {
        public event PlayerColorCommandDelegate PlayerColorCommand;
        /// <summary>
        /// Each picker makes its own view model and uses it as the binding context, so the
        /// selection state belongs to this instance alone.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();

        #region Constructors
        public PlayerColorPicker()
        {
            BindingContext = vm;
            InitializeComponent();

            // The call is not awaited, so the constructor returns before the list is shown.
            GetPColorList();
        }
        public async void GetPColorList()
        {
            await vm.ShowPlayerColorList();
            // The source is set only after loading finishes.
            ColorItemList.FlowItemsSource = vm._ChoosePlayerColor;
        }
        #endregion
        #region Color Choose Event

        private void ColorItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // A null tap item does nothing.
                if (e.Item == null)
                {
                    return;
                }
                else
                {
                    ColorTapped(e.Item);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PlayerColorPicker-ItemTapped " + ex.Message.ToString());
            }
        }
        private void ColorTapped(object ObjTemp)
        {
            try
            {
                // Every marker is cleared first, so tapping a second color hides the first one's
                // marker and only one item stays at opacity 1.
                foreach (var Item in vm._ChoosePlayerColor)
                {
                    Item.ImageOpacity2 = 0;
                }

                ((dynamic)ObjTemp).ImageOpacity2 = 1;
                List<string> ColorID = vm._ChoosePlayerColor.Where(x => x.ImageOpacity2 == 1).Select(x => x.SoundID).ToList();
                List<string> BackColor = vm._ChoosePlayerColor.Where(x => x.ImageOpacity2 == 1).Select(x => x.BackColor).ToList();
                // The list is empty when the tapped object is not in the collection, and then no
                // event is raised.
                if (ColorID.Count > 0)
                {
                    string id = ColorID[0];
                    vm.SelectedThemeColor = BackColor[0];
                    PlayerColorCommand?.Invoke(vm.SelectedThemeColor);
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged and are not passed on to the caller.
                ModCommon.TraceLog("Error PlayerColorPicker-BankListItemTapped " + ex.Message.ToString());
            }
        }

        #endregion
    }
}
