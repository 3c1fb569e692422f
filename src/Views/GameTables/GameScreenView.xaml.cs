/*
 * Lets a game table send commands aimed at a player seat. BaseGameTable keeps the table's id and
 * name, and raises UpdatePlayerControl with a CmdEventArgs that bundles the seat number, the
 * command string and its detail strings for any subscribed handlers.
 */
using Rg.Plugins.Popup.Pages;
using TelviVia.Models;
using TelviVia.ViewModels;
using TelviVia.ViewModels.GameTables;
using TelviVia.Views.GameTables.SubViews;
using Plugin.Multilingual;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Plugin.Toast;
using Lottie.Forms;
using Newtonsoft.Json;
using SkiaSharp;
using System;
using TouchEffect.Effects;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;
using Application = Xamarin.Forms.Application;
using PopupNavigation = Rg.Plugins.Popup.Services.PopupNavigation;
using Color = Xamarin.Forms.Color;
using Point = Xamarin.Forms.Point;
using System.Runtime.CompilerServices;

namespace TelviVia.Views.GameTables
{
    public partial class GameTable : ContentPage
    {
    }

    public class BaseGameTable
    {
        public int tableId;
        public string tableName = "";
        public BaseGameTable(int id, string name)
        {
            tableId = id;
            tableName = name;
        }

        /// <summary>
        /// Does nothing when no handler is subscribed. When called with only a seat and a command,
        /// the params array arrives empty rather than null, so handlers get a zero-length
        /// objCommandDetails.
        /// </summary>
        public void NotifyPlayerControl(int seatNo, string Command, params string[] objCommandDetails)
        {
            if (UpdatePlayerControl != null)
            {
                UpdatePlayerControl?.Invoke(new CmdEventArgs(seatNo, Command, objCommandDetails));
            }
        }

        public event NotifyChildDelegate UpdatePlayerControl;

    }


    public class CmdEventArgs : EventArgs
    {
        public string command;
        public string[] objCommandDetails { get; set; }
        public int playerSeatNo { get; set; }
        /// <summary>
        /// Stores the array reference as passed, so later changes the caller makes to that array
        /// show through objCommandDetails.
        /// </summary>
        public CmdEventArgs(int seatNo, string cmd, string[] cmdDtls)
        {
            playerSeatNo = seatNo;
            command = cmd;
            objCommandDetails = cmdDtls;
        }
    }
}
