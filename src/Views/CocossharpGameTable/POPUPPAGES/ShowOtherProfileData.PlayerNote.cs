/*
 * Loads the saved note for the player whose profile is shown and applies it to the view model, and
 * builds the item template for a list of emoji images. GetPlayerCodeData reads a shared dictionary
 * keyed by the player's id. It sets the IsExists flag, the note colour, the mute state (on the
 * view model and the checkbox) and the tag text. When no note exists, all of these fall back to
 * empty values.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading.Tasks;
using TelviVia.Models;
using TelviVia.NativeControls;
using TelviVia.UtilityClasses;
using TelviVia.Views.GameTables.SubViews;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Color = Xamarin.Forms.Color;
using EventArgs = System.EventArgs;

namespace TelviVia.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class ShowOtherProfileData : PopupPage
    {
        private async Task GetPlayerCodeData()
        {
            try
            {
                // The lookup key is the player id held on the view model, so vm.lblUserId must be
                // set before this runs.
                if (SettingsImplementationChanges.ObjPlayerNote.ContainsKey(vm.lblUserId))
                {
                    IsExists = true;
                    var playerNote = SettingsImplementationChanges.ObjPlayerNote[vm.lblUserId];
                    vm.NoteColorCode = playerNote.PlayerColorCode;
                    // An empty colour code means no colour was chosen, so the marker is shown as
                    // transparent.
                    if (vm.NoteColorCode != "")
                    {
                        vm.PlayerCodeColor = Color.FromHex(vm.NoteColorCode);
                    }
                    else
                    {
                        vm.PlayerCodeColor = Color.Transparent;
                    }

                    // The chained assignment keeps the checkbox and the view model's mute flag
                    // equal to the stored value.
                    vm.IsPlayerMute = chkMutePlayer.IsChecked = playerNote.IsMutePlayer;
                    if (playerNote.PlayerTagText != "")
                    {
                        vm.TagText = playerNote.PlayerTagText;
                    }
                    else
                    {
                        vm.TagText = "";
                    }
                }
                else
                {
                    // With no stored note, every field is reset so that values from a previously
                    // shown player do not remain.
                    IsExists = false;
                    vm.NoteColorCode = "";
                    vm.PlayerCodeColor = Color.Transparent;
                    vm.TagText = "";
                    vm.IsPlayerMute = false;
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, so the view model may be left partly updated.
                ModCommon.TraceLog("Error ShowOtherProfileData GetPlayerCodeData " + ex.Message + ex.StackTrace);
            }
        }

        private static DataTemplate CreateEmojiItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });

                var image = new Xamarin.Forms.Image { Margin = new Thickness(5) };
                Grid.SetRow(image, 0);
                Grid.SetColumn(image, 0);
                // Each item must expose a Value property, which supplies the image source.
                image.SetBinding(Xamarin.Forms.Image.SourceProperty, "Value");
                grid.Children.Add(image);

                return grid;
            });
        }
    }
}
