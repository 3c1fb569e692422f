/*
 * Shows a tappable list of winning-text colors and reports the tapped color to subscribers of
 * WinningColorCommand. The constructor binds its own ProfilePageViewModel and starts loading the
 * list without awaiting it. A tap marks only the tapped item as selected, then reads that item's
 * BackColor back into the view model.
 */
using System;
using System.Linq;

using TelviVia.UtilityClasses;
using TelviVia.ViewModels.Profile;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WinningTextColorPicker : ContentView
    {
        
        public event WinningTextColorCommandDelegate WinningColorCommand;
        ProfilePageViewModel vm = new ProfilePageViewModel();
        public WinningTextColorPicker()
        {
            BindingContext = vm;
            InitializeComponent();
          GetWTColorList();
        }

        /// <summary>
        /// The constructor cannot await this, so the list stays empty until
        /// ShowWinningTextColorList completes.
        /// </summary>
        public async void GetWTColorList()
        {
            await vm.ShowWinningTextColorList();
            ColorItemList.FlowItemsSource= vm._ChooseWinningTextColor;
        }

        void ColorItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                {
                    return;
                }

               ColorTapped(e.Item);
            }
            catch (Exception ex) { ModCommon.TraceLog("Error WinningTextColorPicker-ItemTapped " + ex.Message.ToString()); }
        }

        void ColorTapped(object ObjTemp)
        {
            try
            {
                // Clearing every marker first keeps at most one item at opacity 1.
                foreach (var p in vm._ChooseWinningTextColor)
                {
                    p.ImageOpacity2 = 0;
                }
                ((dynamic)ObjTemp).ImageOpacity2 = 1;

                var selectedColorIds = vm._ChooseWinningTextColor.Where(x => x.ImageOpacity2 == 1).Select(x => x.SoundID).ToList();
                var selectedColors = vm._ChooseWinningTextColor.Where(x => x.ImageOpacity2 == 1).Select(x => x.BackColor).ToList();

                // If the tapped item is not in the list, nothing is marked and no event fires.
                if (selectedColorIds.Count > 0)
                {
                    var selectedColorId = selectedColorIds[0];
                    vm.SelectedThemeColor = selectedColors[0];

                    WinningColorCommand?.Invoke(vm.SelectedThemeColor);
                }
            }
            catch (Exception ex) { ModCommon.TraceLog("Error WinningTextColorPicker-BankListItemTapped " + ex.Message.ToString()); }
        }
    }
}
