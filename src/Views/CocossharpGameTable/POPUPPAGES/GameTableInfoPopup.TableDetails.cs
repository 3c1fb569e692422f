/*
 * Holds the values the table-info popup shows and the ways it closes. Each property setter stores
 * its field and then raises OnPropertyChanged. The constructor makes the page its own
 * BindingContext, so bindings built by InitializeComponent read these properties by name. The
 * close icon and the OK touch both go to ClosePopup. OnDisappearing clears IsPageOpen, so the
 * owner can tell that the popup has gone.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using Rg.Plugins.Popup.Services;
using TelviVia.UtilityClasses;
using TelviVia.Views.ActionButton;
using Xamarin.Forms;

namespace TelviVia.Views.CocossharpGameTable.POPUPPAGES
{
    /// <summary>
    /// The cash table's info (menu INFO): the table sets its id, name, limits, rake, rake cap,
    /// limit and game before it pushes the popup; the values show through BindingContext = this.
    /// OK and the close icon close it.
    /// </summary>
    public partial class GameTableInfoPopup
    {
        Image ImgClosePopup, ImgFooterBG;
        Label lblTable, lblTableName, lblMinLimit, lblMaxLimit, lblRake, lblRakeCap, lblLimit, lblGameType;
        SubmitImage ImgConfirm;

        /// <summary>
        /// Nothing in this class sets this to true. The page only clears it, on disappearing, so
        /// the owner must set it when it pushes the popup.
        /// </summary>
        public bool IsPageOpen;
        string _tableid, _TableName, _Rake, _ShowGameLimit, _ShowGameType;
        float _Min_Limit, _Max_Limit, _RakeCap;

        /// <summary>
        /// A setter raises a change even when the new value equals the old one, so every assignment
        /// by the table refreshes the bound label.
        /// </summary>
        public string tableid { get { return _tableid; } set { _tableid = value; OnPropertyChanged(); } }
        public string TableName { get { return _TableName; } set { _TableName = value; OnPropertyChanged(); } }
        public float Min_Limit { get { return _Min_Limit; } set { _Min_Limit = value; OnPropertyChanged(); } }
        public float Max_Limit { get { return _Max_Limit; } set { _Max_Limit = value; OnPropertyChanged(); } }
        public string Rake { get { return _Rake; } set { _Rake = value; OnPropertyChanged(); } }
        public float RakeCap { get { return _RakeCap; } set { _RakeCap = value; OnPropertyChanged(); } }
        public string ShowGameLimit { get { return _ShowGameLimit; } set { _ShowGameLimit = value; OnPropertyChanged(); } }
        public string ShowGameType { get { return _ShowGameType; } set { _ShowGameType = value; OnPropertyChanged(); } }

        public GameTableInfoPopup()
        {
            InitializeComponent();
            // With the page as its own context, binding paths are the property names declared
            // above, such as Min_Limit or ShowGameType.
            BindingContext = this;
        }

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            ClosePopup();
        }

        void OnBtnOkPopup(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            ClosePopup();
        }

        void ClosePopup()
        {
            try
            {
                // The pop is skipped when the popup stack is empty. Otherwise it removes whichever
                // popup is on top, not necessarily this one.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged, so a failed close leaves the popup on screen without
                // any message to the user.
                ModCommon.TraceLog("Error GameTableInfoPopup ClosePopup " + ex.Message + ex.StackTrace);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The flag is cleared however the page goes: by OK, by the close icon or by any other
            // pop.
            IsPageOpen = false;
        }

        #region IDisposable Support
        bool disposed = false;
        SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);
        ~GameTableInfoPopup() { Dispose(); }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes second and later calls return at once, so the handle is disposed at
            // most once.
            if (disposed)
            {
                return;
            }
            if (disposing)
            {
                handle.Dispose();
            }
            disposed = true;
        }
        #endregion
    }
}
