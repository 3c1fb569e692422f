/*
 * A popup page that, each time it appears, fetches details for the tournament in TourneyId from a
 * web API and shows them as header and value rows in a list. Callers set TourneyId and MyRank
 * before the page appears. OnAppearing starts OnSetTourneyData, which awaits GetTourneyInfoData
 * and then rebuilds the bound collection. Errors are written to the trace log rather than shown to
 * the user.
 */
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.WebCall;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TourneyInfo : PopupPage, IDisposable
    {
		/// <summary>
		/// Rows bound to TourneyInfoList. The collection is cleared and refilled on each
		/// appearance, so reopening the page does not duplicate rows.
		/// </summary>
		ObservableCollection<TourneyListClass> TourneyDatalist = new ObservableCollection<TourneyListClass>();
		public bool IsPageOpen = false;
		public string TourneyId;
		public string MyRank;
		private bool disposed;
		private SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);

		public TourneyInfo()
		{
			InitializeComponent();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			this.OnSetTourneyData();
		}

		/// <summary>
		/// Because this method is async void, its catch block is the only place its exceptions are
		/// handled.
		/// </summary>
		public async void OnSetTourneyData()
		{
			try
			{
				TourneyDatalist.Clear();
				var result = await GetTourneyInfoData();
				// The result is null only when the JSON deserializes to null. A failed call
				// returns a default-constructed object instead, so rows are still added.
				if(result != null)
				{
					TourneyDatalist.Add(new TourneyListClass() { HeaderName = "Tournament ID : ", Value = TourneyId });
					TourneyDatalist.Add(new TourneyListClass() { HeaderName = "Type : ", Value = result.Gametype });
					TourneyDatalist.Add(new TourneyListClass() { HeaderName = "Limit : ", Value = result.Limit });
					TourneyDatalist.Add(new TourneyListClass() { HeaderName = "Turn Time : ", Value = result.MoveTime });
					TourneyDatalist.Add(new TourneyListClass() { HeaderName = "Time Bank : ", Value = result.BonusTime });
					// Drops the first five characters of MyRank. A null rank shows "-".
					TourneyDatalist.Add(new TourneyListClass() { HeaderName = "My Position : ", Value = MyRank != null ? MyRank.Substring(5) : "-"});
					TourneyDatalist.Add(new TourneyListClass() { HeaderName = "Current Level : ", Value = result.CurrentLevel });
					TourneyDatalist.Add(new TourneyListClass() { HeaderName = "Next Level : ", Value = result.NextLevel });
					TourneyDatalist.Add(new TourneyListClass() { HeaderName = "Places Paid : ", Value = result.CurrentPlacesPaid });
					TourneyDatalist.Add(new TourneyListClass() { HeaderName = "Prize Pool : ", Value = result.TotalPrize });
					TourneyDatalist.Add(new TourneyListClass() { HeaderName = "Highest Stack : ", Value = result.LargestStack });
					TourneyDatalist.Add(new TourneyListClass() { HeaderName = "Average Stack : ", Value = result.AverageStack });
					TourneyInfoList.ItemsSource = TourneyDatalist;
				}
			}
			catch(Exception e)
			{
				ModCommon.TraceLog(string.Format("Hand TourneyInfo OnSetTourneyData() {0} {1}", e.Message, e.StackTrace));
			}
		}

		private async Task<GetTourneyData> GetTourneyInfoData()
		{ 
			var ObjTourneyInfo = new GetTourneyData();
			try
			{
				var ObjTourneyLobbyFilter = new TourneyLobbyFilter
				{
					TourId = TourneyId
				};
				var tourneyInfoJson = await WebServiceCall.GetDataFromAPI("GetTourneyInfoData", ObjTourneyLobbyFilter);
				// If the call or deserialization throws, the default object created above is
				// returned unchanged.
				ObjTourneyInfo = JsonConvert.DeserializeObject<GetTourneyData>(tourneyInfoJson);
			}
			catch (Exception e)
			{
				ModCommon.TraceLog("Error TourneyInfo-GetTourneyInfoData " + e.Message.ToString());
			}
			return ObjTourneyInfo;
		}

		void OnBtnClosePopup(System.Object sender, System.EventArgs args)
		{
			// Pops only when a popup is on the stack. PopAsync is not awaited.
			if (PopupNavigation.Instance.PopupStack.Count > 0)
			{
				PopupNavigation.Instance.PopAsync();
			}
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			IsPageOpen = false;
		}

		protected override bool OnBackButtonPressed()
		{
			// Returning false leaves back-button handling to the base behaviour.
			return false;
		}

		~TourneyInfo()
		{
			Dispose();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// The disposed flag makes repeated calls no-ops, so the handle is disposed at most
			// once.
			if (disposed)
				return;

			if (disposing)
			{
				handle.Dispose();
			}

			disposed = true;
		}
	}
}
