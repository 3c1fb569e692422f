/*
 * Drives a career statistics page with a Data view and a Report view, where the report covers
 * today, the month to date or the last seven days. Picking a report period, or a game type from
 * the club menu, writes the report type, date strings and game filters onto the view model and
 * awaits GetCareerTabData. It then fills the game list, counts six progress bars and percentage
 * labels up from zero over one second, and passes the graph data to ChartData.GetGraphData for the
 * chart of the active period. StartDate and EndDate are both today and anchor every range.
 * StartDay and EndDay, which the chart builder receives, are set by the day and seven-day tabs and
 * reused when a game type is picked. Tapping a report row opens hand history by inserting that
 * page into the navigation stack and popping the top page.
 */
using Newtonsoft.Json;
using TelviVia.Services;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels;
using TelviVia.ViewModels.MicochartModel;
using Microcharts;
using Rg.Plugins.Popup.Services;
using TelviVia.Views.Lobby;
using System;
using System.Globalization;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.Career
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Career : ContentPage
    {
        /// <summary>
        /// View model bound as the page's BindingContext. The page writes the report type, date
        /// strings and game filters onto it before each GetCareerTabData call, and reads the
        /// percentage figures back from it for the animations.
        /// </summary>
        private CareerViewModel vm;
        /// <summary>
        /// Result of the most recent fetch, replaced by each period change or game-type pick. Its
        /// club game list feeds the report list and its graph data list feeds the chart.
        /// </summary>
        private CareerTabData ObjCarrerTabData;
        // The report day (StartDate) and the last day of the report (EndDate); StartDay and EndDay
        // bound the chart.
        private DateTime StartDate, EndDate, StartDay, EndDay;

        public Career()
        {
            // Named elements such as LobbyGameHandList, CareerMenu and the tab images exist only
            // after this call, so it has to come before anything below touches them.
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Created before the initial SetReoprtTab call, which writes onto it and fetches
            // through it.
            vm = new CareerViewModel();
            BindingContext = vm;
            // Both ends start as today and no shown code moves them, so every range is counted
            // back from the current date.
            StartDate = DateTime.Today;
            EndDate = DateTime.Today;
            // Each row gets a fresh ReportRowTemplate carrying this page in parentValues. The
            // template is in place before the first fetch assigns ItemsSource.
            LobbyGameHandList.ItemTemplate = new DataTemplate(() => new ReportRowTemplate { parentValues = new object[] { this } }.LoadDataTemplate());
            // Club menu choices arrive as a menu name string and are routed through
            // OnClubItemClicked to OnClubTap.
            CareerMenu.ClubItemClicked += OnClubItemClicked;
            SetTab("Data");
            // SetReoprtTab is async void, so the constructor returns before the first fetch
            // finishes; the page opens on the Data tab while the day report loads.
            SetReoprtTab("DAY");
        }

        #region Tab handlers
        private void OnDataTabTap(object sender, EventArgs args)
        {
            SetTab("Data");
        }

        private void OnReportTabTap(object sender, EventArgs args)
        {
            SetTab("Report");
        }

        private void OnDayTabTap(object sender, EventArgs args)
        {
            SetReoprtTab("DAY");
        }

        private void OnMonthTabTap(object sender, EventArgs args)
        {
            SetReoprtTab("MONTH");
        }

        private void OnWeekTabTap(object sender, EventArgs args)
        {
            SetReoprtTab("LAST 7 DAYS");
        }

        /// <summary>
        /// Opens the explanation of the figures.
        /// </summary>
        private async void OnInfoTap(object sender, EventArgs args)
        {
            try
            {
                // Shows CareerNotice as a popup over this page; a failure to open it is only
                // written to the trace log.
                await PopupNavigation.Instance.PushAsync(new CareerNotice());
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Career-OnInfoTap " + ex.Message);
            }
        }

        private async void OnBackTap(object sender, EventArgs args)
        {
            try
            {
                // Leaves the page by popping the modal stack; a failure is logged rather than
                // thrown.
                await Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Career-OnBackTap " + ex.Message);
            }
        }
        #endregion

        private sealed partial class ReportRowTemplate
        {
            /// <summary>
            /// Holds this page, handed in by the row template factory set up in the constructor.
            /// </summary>
            internal object[] parentValues;
        }

        /// <summary>
        /// Selects one of the three report periods: it highlights that tab, shows its chart frame,
        /// writes the period code and MM/dd/yyyy range onto vm, then fetches and redraws. The
        /// string must equal DAY, MONTH or LAST 7 DAYS exactly. Any other value leaves the tabs and
        /// range as they were but still refetches with whatever vm already holds.
        /// </summary>
        private async void SetReoprtTab(string v)
        {
            try
            {
                if (v == "DAY")
                {
                    ImgDayTabBG.Opacity = 1;
                    ImgMonthTabBG.Opacity = 0;
                    ImgweekTabBG.Opacity = 0;

                    // Only the active tab label takes the accent colour; the other two turn white.
                    lblDay.TextColor = Color.FromHex("#A71D22");
                    lblMonth.TextColor = Color.White;
                    lblWeek.TextColor = Color.White;

                    FrmDayTab.IsVisible = true;
                    FrmMonthTab.IsVisible = false;
                    FrmWeekTab.IsVisible = false;

                    // D, M and L are the period codes that the chart selection further down
                    // switches on.
                    vm.ReportType = "D";
                    // InvariantCulture keeps the slashes literal; under a culture with another
                    // date separator, the custom format's / would be replaced by it.
                    vm.RptStartDate = StartDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                    vm.RptEndDate = EndDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);

                    // Chart window for the day report runs from one month back to one day ahead.
                    // If today is the 15th, StartDay is the 15th of last month and EndDay the 16th
                    // of this month. On the 31st, AddMonths clamps to the previous month's last
                    // day.
                    StartDay = StartDate.AddMonths(-1);
                    EndDay = StartDate.AddDays(1);
                    // The graph range written to vm starts one day after StartDay, so on the 15th
                    // it runs from the 16th of last month to the 16th of this month.
                    vm.RptGraphStartDate = StartDay.AddDays(1).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                    vm.RptGraphEndDate = EndDay.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                }
                else if (v == "MONTH")
                {
                    ImgDayTabBG.Opacity = 0;
                    ImgMonthTabBG.Opacity = 1;
                    ImgweekTabBG.Opacity = 0;

                    lblMonth.TextColor = Color.FromHex("#A71D22");
                    lblDay.TextColor = Color.White;
                    lblWeek.TextColor = Color.White;

                    FrmDayTab.IsVisible = false;
                    FrmMonthTab.IsVisible = true;
                    FrmWeekTab.IsVisible = false;

                    vm.ReportType = "M";
                    // Month to date runs from the first of the current month to today, for example
                    // the 1st through the 15th; the graph range below is the same span.
                    DateTime MonthStartDate = new DateTime(StartDate.Year, StartDate.Month, 1);
                    vm.RptStartDate = MonthStartDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                    vm.RptEndDate = EndDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                    vm.RptGraphStartDate = vm.RptStartDate;
                    vm.RptGraphEndDate = vm.RptEndDate;



                }
                else if (v == "LAST 7 DAYS")
                {
                    ImgDayTabBG.Opacity = 0;
                    ImgMonthTabBG.Opacity = 0;
                    ImgweekTabBG.Opacity = 1;

                    lblWeek.TextColor = Color.FromHex("#A71D22");
                    lblDay.TextColor = Color.White;
                    lblMonth.TextColor = Color.White;

                    FrmDayTab.IsVisible = false;
                    FrmMonthTab.IsVisible = false;
                    FrmWeekTab.IsVisible = true;

                    vm.ReportType = "L";
                    // Six days back plus today gives seven days: on the 15th the range is the 9th
                    // to the 15th.
                    DateTime WeekFromDate = StartDate.AddDays(-6);
                    vm.RptStartDate = WeekFromDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                    vm.RptEndDate = EndDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);

                    // The chart window pads one day on each side, the 8th to the 16th in that
                    // example, while the graph range written to vm stays the seven days.
                    StartDay = WeekFromDate.AddDays(-1);
                    EndDay = StartDate.AddDays(1);
                    vm.RptGraphStartDate = vm.RptStartDate;
                    vm.RptGraphEndDate = vm.RptEndDate;

                }

                // Awaited only after the type and range are written, so those values are in place
                // when the fetch runs; the UI work below resumes when it completes.
                ObjCarrerTabData = await vm.GetCareerTabData();
                if (ObjCarrerTabData != null)
                {
                    // Replaces the report list rows with the fetched club game list.
                    LobbyGameHandList.ItemsSource = ObjCarrerTabData.CareerClubGameList;


                    // Each bar and its label count up from 0 to the view model's figure over 1000
                    // ms with a 16 ms frame step, eased in and out. Bars take each frame value
                    // truncated to int, and labels show it rounded by the 0 format with a percent
                    // sign. A bar and its label read separate properties, here Career_ProgressVPIP
                    // and Career_VIPI.
                    ProgressBar.Animate("ProgressBarAnimation", new Animation(v1 => ProgressBar.ProgressValue = (int)v1, 0, vm.Career_ProgressVPIP, Easing.CubicInOut), 16, 1000);
                    zero_count.Animate("VIPIAnimation", new Animation(v1 => zero_count.Text = v1.ToString("0") + "%", 0, vm.Career_VIPI, Easing.CubicInOut), 16, 1000);

                    ProgressBar1.Animate("ProgressBa1rAnimation", new Animation(v1 => ProgressBar1.ProgressValue = (int)v1, 0, vm.Career_ProgressPFR, Easing.CubicInOut), 16, 1000);
                    zero_count_one.Animate("PFRAnimation", new Animation(v1 => zero_count_one.Text = v1.ToString("0") + "%", 0, vm.Career_PFR, Easing.CubicInOut), 16, 1000);

                    ProgressBar2.Animate("ProgressBar2Animation", new Animation(v1 => ProgressBar2.ProgressValue = (int)v1, 0, vm.Career_ProgressWTSD, Easing.CubicInOut), 16, 1000);
                    zero.Animate("WTSDAnimation", new Animation(v1 => zero.Text = v1.ToString("0") + "%", 0, vm.Career_WTSD, Easing.CubicInOut), 16, 1000);

                    ProgressBar3.Animate("ProgressBar3Animation", new Animation(v1 => ProgressBar3.ProgressValue = (int)v1, 0, vm.Career_ProgressWSSD, Easing.CubicInOut), 16, 1000);
                    text3.Animate("WSSDAnimation", new Animation(v1 => text3.Text = v1.ToString("0") + "%", 0, vm.Career_WSSD, Easing.CubicInOut), 16, 1000);

                    ProgressBar4.Animate("ProgressBar4Animation", new Animation(v1 => ProgressBar4.ProgressValue = (int)v1, 0, vm.Career_ProgressBET3, Easing.CubicInOut), 16, 1000);
                    text4.Animate("Bet3Animation", new Animation(v1 => text4.Text = v1.ToString("0") + "%", 0, vm.Career_BET3, Easing.CubicInOut), 16, 1000);

                    ProgressBar5.Animate("ProgressBar5Animation", new Animation(v1 => ProgressBar5.ProgressValue = (int)v1, 0, vm.Career_ProgressCBET, Easing.CubicInOut), 16, 1000);
                    text6.Animate("CBETAnimation", new Animation(v1 => text6.Text = v1.ToString("0") + "%", 0, vm.Career_CBET, Easing.CubicInOut), 16, 1000);

                    // Builds chart objects from the graph data for the active period, bounded by
                    // StartDay and EndDay; only the first chart of the returned array is
                    // displayed.
                    Chart[] ObjChartData = ChartData.GetGraphData(ObjCarrerTabData.CareerGraphDataList, vm.ReportType, StartDay, EndDay);
                    if (ObjChartData != null)
                    {
                        // The chart goes only to the view matching the period code, so the other
                        // two views keep whatever chart they last had.
                        if (vm.ReportType == "D")
                        {
                            DayView.Chart = ObjChartData[0];
                        }
                        else if (vm.ReportType == "M")
                        {
                            MonthView.Chart = ObjChartData[0];
                        }
                        else if (vm.ReportType == "L")
                        {
                            WeekView.Chart = ObjChartData[0];
                        }
                    }

                }
                else
                {
                    // With no data the report list is emptied, while the bars, labels and charts
                    // keep what they last showed.
                    LobbyGameHandList.ItemsSource = null;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one thrown by the fetch, is logged here and leaves the
                // view as far as it had been updated.
                ModCommon.TraceLog("Error Career-SetReoprtTab " + ex.Message);
            }
        }

        /// <summary>
        /// Switches between the Data grid and the Report grid by header name and highlights that
        /// tab; both cases hide the user name and URL labels. An unknown header changes nothing. No
        /// fetch happens here, so the report keeps what the last period or game choice loaded.
        /// </summary>
        public void SetTab(string Header)
        {
            try
            {
                if (Header == "Data")
                {
                    ImgDataTabBG.Opacity = 1;
                    ImgReportTabBG.Opacity = 0;

                    DataGrid.IsVisible = true;
                    ReportGrid.IsVisible = false;
                    UserNameLable.IsVisible = false;
                    UrlLable.IsVisible = false;
                }
                else if (Header == "Report")
                {
                    ImgReportTabBG.Opacity = 1;
                    ImgDataTabBG.Opacity = 0;

                    DataGrid.IsVisible = false;
                    ReportGrid.IsVisible = true;
                    UserNameLable.IsVisible = false;
                    UrlLable.IsVisible = false;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Toggles the club menu open or shut; OnGridTap and a menu pick both close it as well.
        /// </summary>
        public void OnCarrerMenuTap(object sender, EventArgs args)
        {
            try
            {
                if (!CareerMenu.IsVisible)
                {
                    CareerMenu.IsVisible = true;
                }
                else
                {
                    CareerMenu.IsVisible = false;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Handler for the club menu's ClubItemClicked event. A null name is ignored, and anything
        /// else goes to OnClubTap, where unknown names fall through to the Texas Holdem default.
        /// </summary>
        public void OnClubItemClicked(string SomeData)
        {

            try
            {
                if (SomeData == null)
                {
                    return;
                }
                OnClubTap(SomeData);

            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Applies a game-type filter from the club menu and reloads data for the current period.
        /// Cash games use main type G with an empty tournament type and label the columns Games,
        /// Winner and Hands. The two tournament kinds use T with S or M, show the tournament ID
        /// column, hide the daily label and relabel the columns Registered, Won and -.
        /// </summary>
        public async void OnClubTap(string strMenuName)
        {
            try
            {
                // The menu name picks the header text and filter sub type; the cash-game cases
                // differ only in those two values.
                switch (strMenuName)
                {
                    case "CashGameTexas":
                        vm.HeaderText = "Texas Holdem";
                        vm.FilterMainType = "G";
                        vm.FilterSubType = "Texas";
                        vm.TournamentType = "";

                        LblTournamentID.IsVisible = false;

                        lblDaily.IsVisible = true;
                        lblTotalGames.Text = "Games";
                        lblWinner.Text = "Winner";
                        lblNoHands.Text = "Hands";

                        break;
                    case "CashGameOmaha":
                        vm.HeaderText = "Omaha";
                        vm.FilterMainType = "G";
                        vm.FilterSubType = "Omaha";
                        vm.TournamentType = "";

                        LblTournamentID.IsVisible = false;

                        lblDaily.IsVisible = true;
                        lblTotalGames.Text = "Games";
                        lblWinner.Text = "Winner";
                        lblNoHands.Text = "Hands";
                        break;
                    case "CashGameOmahaHilo":
                        vm.HeaderText = "Omaha HiLo";
                        vm.FilterMainType = "G";
                        vm.FilterSubType = "OmahaHilo";
                        vm.TournamentType = "";
                        LblTournamentID.IsVisible = false;

                        lblDaily.IsVisible = true;
                        lblTotalGames.Text = "Games";
                        lblWinner.Text = "Winner";
                        lblNoHands.Text = "Hands";

                        break;
                    case "CashGameOmahaHilo5":
                        vm.HeaderText = "Big-O";
                        vm.FilterMainType = "G";
                        vm.FilterSubType = "BIGO";
                        vm.TournamentType = "";
                        LblTournamentID.IsVisible = false;

                        lblDaily.IsVisible = true;
                        lblTotalGames.Text = "Games";
                        lblWinner.Text = "Winner";
                        lblNoHands.Text = "Hands";
                        break;
                    case "CashGameTexasRTI":
                        vm.HeaderText = "Texas RIT";
                        vm.FilterMainType = "G";
                        vm.FilterSubType = "TexasRIT";
                        vm.TournamentType = "";
                        LblTournamentID.IsVisible = false;

                        lblDaily.IsVisible = true;
                        lblTotalGames.Text = "Games";
                        lblWinner.Text = "Winner";
                        lblNoHands.Text = "Hands";
                        break;
                    case "CashGameOmahaRTI":
                        vm.HeaderText = "Omaha RIT";
                        vm.FilterMainType = "G";
                        vm.FilterSubType = "OmahaRIT";
                        vm.TournamentType = "";
                        LblTournamentID.IsVisible = false;

                        lblDaily.IsVisible = true;
                        lblTotalGames.Text = "Games";
                        lblWinner.Text = "Winner";
                        lblNoHands.Text = "Hands";
                        break;
                    case "CashGameOmaha5Card":
                        vm.HeaderText = "PLO5";
                        vm.FilterMainType = "G";
                        vm.FilterSubType = "Omaha5Card";
                        vm.TournamentType = "";

                        LblTournamentID.IsVisible = false;

                        lblDaily.IsVisible = true;
                        lblTotalGames.Text = "Games";
                        lblWinner.Text = "Winner";
                        lblNoHands.Text = "Hands";
                        break;
                    case "CashGameOmahaRIT5Card":
                        vm.HeaderText = "PLO5 RIT";
                        vm.FilterMainType = "G";
                        vm.FilterSubType = "OmahaRIT5Card";
                        vm.TournamentType = "";
                        LblTournamentID.IsVisible = false;

                        lblDaily.IsVisible = true;
                        lblTotalGames.Text = "Games";
                        lblWinner.Text = "Winner";
                        lblNoHands.Text = "Hands";
                        break;
                    case "CashGameOmaha6Card":
                        vm.HeaderText = "PLO6";
                        vm.FilterMainType = "G";
                        vm.FilterSubType = "Omaha6Card";
                        vm.TournamentType = "";
                        LblTournamentID.IsVisible = false;

                        lblDaily.IsVisible = true;
                        lblTotalGames.Text = "Games";
                        lblWinner.Text = "Winner";
                        lblNoHands.Text = "Hands";
                        break;
                    case "GlobalSNG":
                        vm.HeaderText = "Global Tournament SNG";
                        vm.FilterMainType = "T";
                        vm.FilterSubType = "SNG";
                        vm.TournamentType = "S";

                        LblTournamentID.IsVisible = true;

                        lblDaily.IsVisible = false;
                        lblTotalGames.Text = "Registered";
                        lblWinner.Text = "Won";
                        lblNoHands.Text = "-";
                        break;
                    case "GlobalMTT":
                        vm.HeaderText = "Global Tournament MTT";
                        vm.FilterMainType = "T";
                        vm.FilterSubType = "MTT";
                        vm.TournamentType = "M";

                        LblTournamentID.IsVisible = true;

                        lblDaily.IsVisible = false;
                        lblTotalGames.Text = "Registered";
                        lblWinner.Text = "Won";
                        lblNoHands.Text = "-";
                        break;

                    // Unknown names get exactly the settings of CashGameTexas.
                    default:
                        vm.HeaderText = "Texas Holdem";
                        vm.FilterMainType = "G";
                        vm.FilterSubType = "Texas";
                        vm.TournamentType = "";
                        LblTournamentID.IsVisible = false;

                        lblDaily.IsVisible = true;
                        lblTotalGames.Text = "Games";
                        lblWinner.Text = "Winner";
                        lblNoHands.Text = "Hands";
                        break;
                }
                // The menu is closed before the fetch, so it is already gone while the data loads.
                CareerMenu.IsVisible = false;
                // The day tab's report range is StartDate..EndDate; the month and seven-day tabs
                // keep the range their tab set, so the list, the stats and the chart agree.
                if (vm.ReportType == "D")
                {
                    vm.RptStartDate = StartDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                    vm.RptEndDate = EndDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                }
                // Same fetch and redraw as in SetReoprtTab, with the chart bounds StartDay and
                // EndDay left as the last period tab set them.
                ObjCarrerTabData = await vm.GetCareerTabData();
                if (ObjCarrerTabData != null)
                {
                    LobbyGameHandList.ItemsSource = ObjCarrerTabData.CareerClubGameList;

                    ProgressBar.Animate("ProgressBarAnimation", new Animation(v1 => ProgressBar.ProgressValue = (int)v1, 0, vm.Career_ProgressVPIP, Easing.CubicInOut), 16, 1000);
                    zero_count.Animate("VIPIAnimation", new Animation(v1 => zero_count.Text = v1.ToString("0") + "%", 0, vm.Career_VIPI, Easing.CubicInOut), 16, 1000);

                    ProgressBar1.Animate("ProgressBa1rAnimation", new Animation(v1 => ProgressBar1.ProgressValue = (int)v1, 0, vm.Career_ProgressPFR, Easing.CubicInOut), 16, 1000);
                    zero_count_one.Animate("PFRAnimation", new Animation(v1 => zero_count_one.Text = v1.ToString("0") + "%", 0, vm.Career_PFR, Easing.CubicInOut), 16, 1000);

                    ProgressBar2.Animate("ProgressBar2Animation", new Animation(v1 => ProgressBar2.ProgressValue = (int)v1, 0, vm.Career_ProgressWTSD, Easing.CubicInOut), 16, 1000);
                    zero.Animate("WTSDAnimation", new Animation(v1 => zero.Text = v1.ToString("0") + "%", 0, vm.Career_WTSD, Easing.CubicInOut), 16, 1000);

                    ProgressBar3.Animate("ProgressBar3Animation", new Animation(v1 => ProgressBar3.ProgressValue = (int)v1, 0, vm.Career_ProgressWSSD, Easing.CubicInOut), 16, 1000);
                    text3.Animate("WSSDAnimation", new Animation(v1 => text3.Text = v1.ToString("0") + "%", 0, vm.Career_WSSD, Easing.CubicInOut), 16, 1000);

                    ProgressBar4.Animate("ProgressBar4Animation", new Animation(v1 => ProgressBar4.ProgressValue = (int)v1, 0, vm.Career_ProgressBET3, Easing.CubicInOut), 16, 1000);
                    text4.Animate("Bet3Animation", new Animation(v1 => text4.Text = v1.ToString("0") + "%", 0, vm.Career_BET3, Easing.CubicInOut), 16, 1000);

                    ProgressBar5.Animate("ProgressBar5Animation", new Animation(v1 => ProgressBar5.ProgressValue = (int)v1, 0, vm.Career_ProgressCBET, Easing.CubicInOut), 16, 1000);
                    text6.Animate("CBETAnimation", new Animation(v1 => text6.Text = v1.ToString("0") + "%", 0, vm.Career_CBET, Easing.CubicInOut), 16, 1000);

                    Chart[] ObjChartData = ChartData.GetGraphData(ObjCarrerTabData.CareerGraphDataList, vm.ReportType, StartDay, EndDay);
                    if (ObjChartData != null)
                    {
                        if (vm.ReportType == "D")
                        {
                            DayView.Chart = ObjChartData[0];
                        }
                        else if (vm.ReportType == "M")
                        {
                            MonthView.Chart = ObjChartData[0];
                        }
                        else if (vm.ReportType == "L")
                        {
                            WeekView.Chart = ObjChartData[0];
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure here is caught, and the view keeps what it showed up to the failing
                // step.
                string errorMessage = ex.Message.ToString();
            }
        }

        /// <summary>
        /// A tap on the page grid closes the club menu without selecting anything.
        /// </summary>
        private void OnGridTap(object sender, EventArgs args)
        {
            CareerMenu.IsVisible = false;
        }

        /// <summary>
        /// Routes a tapped report row to OnReportListTap; a tap that carries no item does nothing.
        /// </summary>
        public void HandleClubGameList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                {
                    return;
                }
                OnReportListTap(e.Item);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Opens hand history for a tapped report row by inserting a new HandHistoryMenu below an
        /// existing page and popping the top page. The anchor page comes from the saved
        /// LeaveAppData preference when one is stored, otherwise from the new page's
        /// CallingPageFromHandHistoryMenu.
        /// </summary>
        public async void OnReportListTap(object ObjReportData)
        {
            // The cast throws if the item is not a ClubGameList; only a null item returns early.
            if ((ClubGameList)ObjReportData == null)
            {
                return;
            }
            Views.HandHistory.HandHistoryMenu handHistoryPage = new Views.HandHistory.HandHistoryMenu(true, (ClubGameList)ObjReportData);

            // An empty string is the default when no LeaveAppData is stored, and that sends
            // control to the else branch.
            string strLeaveAppData = Preferences.Get(DataConstants.LeaveAppData, "");

            if (!string.IsNullOrEmpty(strLeaveAppData))
            {
                // The stored JSON is turned back into MyAppData to reach the page it recorded as
                // the caller.
                MyAppData ObjLeaveAppData = JsonConvert.DeserializeObject<MyAppData>(strLeaveAppData);
                // The hand history page goes directly beneath that recorded caller page in the
                // navigation stack.
                Navigation.InsertPageBefore(handHistoryPage, ObjLeaveAppData.CallingPageFromAppData.ActivePage);
            }
            else
            {
                Navigation.InsertPageBefore(handHistoryPage, handHistoryPage.CallingPageFromHandHistoryMenu.ActivePage);
            }

            // Popping the top page after the insert leaves the pages beneath it, including the
            // inserted hand history page, in the stack.
            await Navigation.PopAsync();
        }
        /// <summary>
        /// Zeroes the six bars and six percentage labels when the page leaves view. The labels read
        /// 0 with no percent sign until the next animation writes them.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            ProgressBar.ProgressValue = 0;
            ProgressBar1.ProgressValue = 0;
            ProgressBar2.ProgressValue = 0;
            ProgressBar3.ProgressValue = 0;
            ProgressBar4.ProgressValue = 0;
            ProgressBar5.ProgressValue = 0;
            zero_count.Text = "0";
            zero_count_one.Text = "0";
            zero.Text = "0";
            text3.Text = "0";
            text4.Text = "0";
            text6.Text = "0";

        }
    }
}
