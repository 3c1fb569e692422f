/*
 * A confirmation panel: pressing OK raises PopupCommand with the single argument "CLOSETABLE",
 * then hides the panel through a one-millisecond animation whose callback sets IsVisible to false.
 */
using System;
using TelviVia.UtilityClasses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.GameTables.SubViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CloseGameTableView : ContentView
    {
        public event CocossharpGameTable.POPUPPAGES.PopupCommandDelegate PopupCommand;

        public CloseGameTableView()
        {
            InitializeComponent();
        }

        void OnBtnOK(Object sender, EventArgs args)
        {
            try
            {
                // Subscribers run before the panel hides; if one throws, ClosePopup is skipped and
                // the exception is only logged.
                this.PopupCommand?.Invoke(new string[] { "CLOSETABLE" });

                this.ClosePopup();

            }
            catch (Exception e)
            {

                ModCommon.TraceLog("Error CloseGameTableView OnBtnClosePopup " + e.Message + e.StackTrace);
            }
        }



        public void ClosePopup()
        {
            try
            {
                // Errors from starting the animation are caught and logged, so a failed hide
                // leaves the panel visible.
                this.Animate("HIDECLOSEGAMETABLEVIEW", new Animation(v =>
                {
                    this.IsVisible = false;
                }, 0, 1), length: 1, rate: 1, easing: Easing.Linear);
               
            }
            catch (Exception ex)
            {

                ModCommon.TraceLog("Error CloseGameTableView-ClosePopup " + ex.Message);
            }

        }
    }
}
