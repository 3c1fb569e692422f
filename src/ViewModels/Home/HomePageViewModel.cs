/*
 * Backs the home page: three commands forward taps to Action fields that must be set from outside,
 * and GetPlayNowData fetches a quick-play table for the current user. The class raises
 * PropertyChanged itself through its own SetProperty and OnPropertyChanged pair.
 */
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.WebCall;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace TelviVia.ViewModels.Home
{
    class HomePageViewModel : INotifyPropertyChanged
    {
        public Action OpenGameLobby;
        public Action OpenCreateClub;
        public Action OpenSearchClub;
        Table ObjPlayNow;

        public ICommand OpenLobby { get; protected set; }
        public ICommand CreateClub { get; protected set; }
        public ICommand SearchClub { get; protected set; }

        bool _IsBackVisible;
        public bool IsBackVisible { get { return _IsBackVisible; } set { _IsBackVisible = value; } }//IsBackVisible

        public HomePageViewModel()
        {
            OpenLobby = new Command(OnOpenLobby);
            IsBackVisible = false;

            CreateClub = new Command(OnCreateClub);
            SearchClub = new Command(OnSearchClub);
        }

        /// <summary>
        /// Invoke is called without a null check, so the command throws NullReferenceException if
        /// OpenGameLobby was never set. The same holds for the other two handlers.
        /// </summary>
        public void OnOpenLobby()
        {
            OpenGameLobby.Invoke();
        }
        public void OnCreateClub()
        {
            OpenCreateClub.Invoke();
        }
        public void OnSearchClub()
        {
            OpenSearchClub.Invoke();
        }

        /// <summary>
        /// Unlike the home-game calls, this filter also carries the player's chip count. A failure
        /// returns the empty Table created first, not null.
        /// </summary>
        public async Task<Table> GetPlayNowData()
        {
            ObjPlayNow = new Table();
            try
            {
                PlayNowFilter objtable = new PlayNowFilter()
                {
                    SkinId = App.objMainUserViewModel.SkinID,
                    PlayerChips = App.objMainUserViewModel.PlayerChip,
                    UserId = App.objMainUserViewModel.UserId
                };
                string filtetedTablesData = await WebServiceCall.GetDataFromAPI("QuickPlayNow", objtable);
                ObjPlayNow = JsonConvert.DeserializeObject<Table>(filtetedTablesData);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Home-GetPlayNowData " + ex.Message.ToString());
            }
            return ObjPlayNow;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Returns false and raises nothing when the new value equals the stored one under the
        /// default comparer. Otherwise it stores the value, runs onChanged, and then notifies with
        /// the caller's property name.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value,
            [CallerMemberName]string propertyName = "",
            Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // Copying the delegate first means that if a handler is removed on another thread
            // between the null check and the call, the call does not run on null.
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
