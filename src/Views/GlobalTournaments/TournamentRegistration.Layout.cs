using System;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;

using TelviVia.ViewModels;
using TelviVia.LanguageHelpers;
using TelviVia.Resx;
using System.Resources;
using TelviVia.UtilityClasses;
using TelviVia.Views.ActionButton;

namespace TelviVia.Views.GlobalTournaments
{ 
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class TournamentRegistration : Rg.Plugins.Popup.Pages.PopupPage
	{
        // The older registration flow (web API "Topup" calls) that this piece held besides the
        // layout stays out of the build: its constructor, OnAppearing and handlers repeat the
        // ones of TournamentRegistration.xaml.cs, which go with this layout.
#if TOPUP_REGISTRATION
        #region Global Variable
        /// <summary>
        /// Parameterless handler type behind clickOnTourneyTicket, so subscribers receive no
        /// arguments.
        /// </summary>
        public delegate void MyEventHandler();
        public ClsTournament objsnap;
        public event MyEventHandler clickOnTourneyTicket;
        TournamentInfo sender;
        int index;
        int currntchips;
        int currntVipPoint;
        int currnttourneychips;
        int currntuseTicket;
        /// <summary>
        /// Set during OnAppearing to a code for the registration state: 1 when cash payment is
        /// allowed, 3 when it is not. The later branches assign 2, 4 or 5 only while it is still 0.
        /// </summary>
        int regDisabled = 0;
        #endregion Global Variable
#endif
        #region Layout
        Label TournamentFeesLbl;
        Image ImgClosePopup;
        Label lblTbuyIn;
        Label lblTAvailable;
        Image PopupBG;
        Image PayCashBtn1;
        Image PayCashBtn2;
        Label LblPayCash;
        Image TourneyChipsBtn1;
        Image TourneyChipsBtn2;
        Label LblTournyChips;
        Image VIPPointsBtn1;
        Image VIPPointsBtn2;
        Label LblVIPPoints;
        Image UseTicketsBtn1;
        Image UseTicketsBtn2;
        Label LblUseTickets;
        BoxView PicketBtn;
        Label LblTicketName;
        Image IconSort;
        Picker TicketPicker;
        SubmitImage BtnDeposit;
        SubmitImage BtnCancel;
        SubmitImage BtnOk;
        BoxView Bx_Note;
        Label LblAvailableTicket;

        /// <summary>
        /// Builds the popup in code. Each payment option has two stacked radio images in one cell,
        /// and the selection is shown by swapping their opacities rather than their sources.
        /// </summary>
        private void InitializeComponent()
        {
            CloseWhenBackgroundIsClicked = false;
            HasKeyboardOffset = false;
            Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Center,
                PositionOut = MoveAnimationOptions.Center,
                ScaleIn = 1,
                ScaleOut = 1,
                DurationIn = 200,
                DurationOut = 200,
                EasingIn = Easing.CubicIn,
                EasingOut = Easing.SpringOut,
                HasBackgroundAnimation = true
            };

            var content = new Grid { ColumnSpacing = 0, RowSpacing = 0, Padding = new Thickness(0) };
            foreach (var width in new double[] { 2, 46, 20, 30, 2 })
                content.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(width) });
            content.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            foreach (var height in new double[] { 10, 10, 10, 10, 10, 25, 15, 10 })
                content.RowDefinitions.Add(new RowDefinition { Height = Star(height) });

            var background = new Image { Aspect = Aspect.Fill };
            background.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupBackground));
            Place(content, background, 0, 0, 9, 5);

            var header = new Image { Aspect = Aspect.Fill };
            header.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupHeader));
            Place(content, header, 0, 0, 1, 5);

            TournamentFeesLbl = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.FromHex("#B9B9B9"),
                Text = Translate("TournamentFeesLbl"),
                FontSize = 17
            };
            Place(content, TournamentFeesLbl, 0, 1, 1, 3);

            ImgClosePopup = new Image
            {
                WidthRequest = 40,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(5, 5, 5, 9)
            };
            ImgClosePopup.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupPageClose));
            AddTap(ImgClosePopup, OnBtnClosePopup);
            Place(content, ImgClosePopup, 0, 3, 1, 2);

            lblTbuyIn = HeaderLabel("Buy In");
            Place(content, lblTbuyIn, 1, 2);
            lblTAvailable = HeaderLabel("Available");
            Place(content, lblTAvailable, 1, 3);

            PopupBG = new Image
            {
                Source = "TourneyRegistrationBG",
                Aspect = Aspect.Fill,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Place(content, PopupBG, 2, 1, 4, 3);

            PayCashBtn1 = RadioImage("RadioBtn1", 1, OnPayCash);
            Place(content, PayCashBtn1, 2, 1);
            PayCashBtn2 = RadioImage("RadioBtn2", 0, OnPayCash);
            Place(content, PayCashBtn2, 2, 1);
            LblPayCash = OptionLabel("LblPayCash", OnPayCash);
            Place(content, LblPayCash, 2, 1);
            Place(content, AmountLabel(new Binding("BuyIn")), 2, 2);
            Place(content, AmountLabel(new Binding("PlayerChipDisplay", source: App.objMainUserViewModel)), 2, 3);

            TourneyChipsBtn1 = RadioImage("RadioBtn1", 1, OnPayTourneyChips);
            Place(content, TourneyChipsBtn1, 3, 1);
            TourneyChipsBtn2 = RadioImage("RadioBtn2", 0, OnPayTourneyChips);
            Place(content, TourneyChipsBtn2, 3, 1);
            LblTournyChips = OptionLabel("LblTournyChips", OnPayTourneyChips);
            Place(content, LblTournyChips, 3, 1);
            Place(content, AmountLabel(new Binding("TourneyChips")), 3, 2);
            Place(content, AmountLabel(new Binding("PlayerTourneyChips", source: App.objMainUserViewModel)), 3, 3);

            VIPPointsBtn1 = RadioImage("RadioBtn1", 1, OnPayVIPPoints);
            Place(content, VIPPointsBtn1, 4, 1);
            VIPPointsBtn2 = RadioImage("RadioBtn2", 0, OnPayVIPPoints);
            Place(content, VIPPointsBtn2, 4, 1);
            LblVIPPoints = OptionLabel("lblVIPPoints", OnPayVIPPoints);
            Place(content, LblVIPPoints, 4, 1);
            Place(content, AmountLabel(new Binding("VipPoints")), 4, 2);
            Place(content, AmountLabel(new Binding("VIPChips", source: App.objMainUserViewModel)), 4, 3);

            UseTicketsBtn1 = RadioImage("RadioBtn1", 1, OnUseTickets);
            Place(content, UseTicketsBtn1, 5, 1);
            UseTicketsBtn2 = RadioImage("RadioBtn2", 0, OnUseTickets);
            Place(content, UseTicketsBtn2, 5, 1);
            LblUseTickets = OptionLabel("LblUseTickets", OnUseTickets);
            Place(content, LblUseTickets, 5, 1);

            PicketBtn = new BoxView
            {
                IsVisible = false,
                WidthRequest = 200,
                HeightRequest = 28,
                BackgroundColor = Color.FromHex("#171717"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(10, 0, 15, 0)
            };
            AddTap(PicketBtn, OnTapSelectTicket);
            Place(content, PicketBtn, 5, 2, 1, 2);

            LblTicketName = new Label();
            LblTicketName.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            LblTicketName.SetBinding(Label.TextProperty, "TicketName");
            LblTicketName.FontSize = 12;
            LblTicketName.HorizontalOptions = LayoutOptions.StartAndExpand;
            LblTicketName.VerticalOptions = LayoutOptions.Center;
            LblTicketName.Margin = new Thickness(15, 2, 0, 0);
            AddTap(LblTicketName, OnTapSelectTicket);
            Place(content, LblTicketName, 5, 2, 1, 2);

            IconSort = new Image
            {
                Source = "icon_sort",
                IsVisible = false,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 13,
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(-15, 0, 15, 0)
            };
            AddTap(IconSort, OnTapSelectTicket);
            Place(content, IconSort, 5, 3);

            TicketPicker = new Picker
            {
                IsVisible = false,
                TextColor = Color.FromHex("#C1BFBF"),
                Title = "Choose Ticket",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 5, 0)
            };
            TicketPicker.SelectedIndexChanged += TicketPicker_SelectedIndexChanged;
            Place(content, TicketPicker, 3, 2, 3, 2);

            BtnDeposit = ActionButton("Btn_Blank5", "lblDeposit", LayoutOptions.Start);
            BtnDeposit.Completed += OnBtnDepositClick;
            Place(content, BtnDeposit, 6, 1);

            BtnCancel = ActionButton("Btn_Blank6", "LblCancel", LayoutOptions.End);
            BtnCancel.Completed += OnBtnCancel;
            Place(content, BtnCancel, 6, 1, 1, 2);

            BtnOk = ActionButton("Btn_Blank6", "lblOK", LayoutOptions.End);
            BtnOk.Completed += OnOK;
            Place(content, BtnOk, 6, 3);

            Bx_Note = new BoxView
            {
                WidthRequest = 127,
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.FromHex("#171717")
            };
            Place(content, Bx_Note, 7, 1, 1, 3);

            LblAvailableTicket = new Label();
            LblAvailableTicket.SetBinding(Label.TextProperty, "RegisterTicketNote");
            LblAvailableTicket.TextColor = Color.FromHex("#FFCE00");
            LblAvailableTicket.FontSize = 12;
            LblAvailableTicket.HorizontalOptions = LayoutOptions.CenterAndExpand;
            LblAvailableTicket.VerticalOptions = LayoutOptions.CenterAndExpand;
            LblAvailableTicket.Margin = new Thickness(5, 0, 5, 0);
            Place(content, LblAvailableTicket, 7, 1, 1, 3);

            var frame = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            frame.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(3) });
            frame.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(94) });
            frame.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(3) });
            frame.RowDefinitions.Add(new RowDefinition { Height = Star(20) });
            frame.RowDefinitions.Add(new RowDefinition { Height = Star(60) });
            frame.RowDefinitions.Add(new RowDefinition { Height = Star(20) });
            Place(frame, content, 1, 1);

            var mainLayout = new RelativeLayout();
            mainLayout.Children.Add(frame,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height));
            Content = mainLayout;
        }

        static GridLength Star(double value)
        {
            return new GridLength(value, GridUnitType.Star);
        }

        /// <summary>
        /// Resolves a resource key through the same markup extension the XAML uses. It passes no
        /// service provider, so it is usable from static code.
        /// </summary>
        static string Translate(string key)
        {
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        /// <summary>
        /// Spans are set only when greater than 1, because 1 is already the grid default.
        /// </summary>
        static void Place(Grid grid, View view, int row, int column, int rowSpan = 1, int columnSpan = 1)
        {
            Grid.SetRow(view, row);
            Grid.SetColumn(view, column);
            if (rowSpan > 1)
                Grid.SetRowSpan(view, rowSpan);
            if (columnSpan > 1)
                Grid.SetColumnSpan(view, columnSpan);
            grid.Children.Add(view);
        }

        static void AddTap(View view, EventHandler tapped)
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += tapped;
            view.GestureRecognizers.Add(tap);
        }

        static Label HeaderLabel(string text)
        {
            return new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                Text = text,
                FontSize = 12
            };
        }

        /// <summary>
        /// The initial opacity decides which of the pair is visible. 1 means shown and 0 means
        /// hidden, and the handlers later swap these values to mark the selected option.
        /// </summary>
        static Image RadioImage(string source, double opacity, EventHandler tapped)
        {
            var image = new Image
            {
                IsEnabled = false,
                Source = source,
                Opacity = opacity,
                Margin = new Thickness(5, 0, -5, 0),
                WidthRequest = 20,
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start
            };
            AddTap(image, tapped);
            return image;
        }

        static Label OptionLabel(string key, EventHandler tapped)
        {
            var label = new Label
            {
                IsEnabled = false,
                Text = Translate(key),
                TextColor = Color.FromHex("#C1BFBF"),
                FontSize = 14,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(35, 0, 0, 0)
            };
            AddTap(label, tapped);
            return label;
        }

        static Label AmountLabel(BindingBase binding)
        {
            var label = new Label { LineBreakMode = LineBreakMode.NoWrap };
            label.SetBinding(Label.TextProperty, binding);
            label.FontSize = 12;
            label.TextColor = Color.FromHex("#38F5FF");
            label.VerticalOptions = LayoutOptions.Center;
            label.HorizontalOptions = LayoutOptions.Center;
            return label;
        }

        static SubmitImage ActionButton(string source, string key, LayoutOptions horizontalOptions)
        {
            var button = new SubmitImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = horizontalOptions
            };
            button.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile(source));
            button.LabelText = Translate(key);
            button.WidthRequest = 100;
            button.HeightRequest = 45;
            button.SetValue(SubmitImage.RegularScaleProperty, 1d);
            button.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            return button;
        }
        #endregion Layout
#if TOPUP_REGISTRATION
        #region Constructor
        public TournamentRegistration ()
		{
			InitializeComponent ();
        }
        #endregion Constructor
        #region Methods
        /// <summary>
        /// Loads the registration options for the tournament stored under INDEX_KEY and sets each
        /// payment option's initial appearance. If the stored tournament is missing or the request
        /// returns null, only an error toast is shown.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();

            LblTicketName.Text = App.objCurrentLanguage.SelectTicket;
            sender = (TournamentInfo)CommonSettings.GetValue(CommonSettings.INDEX_KEY, typeof(TournamentInfo));
      
            if (sender!=null)
            {                
                TourneyRegistrationAPI objAPI = new TourneyRegistrationAPI();
                TourneyRegistrationResult objResult = await objAPI.Execute(sender);
                // The loading image is hidden once the request has returned, before the result is
                // checked, so it also clears on failure.
                function.loadingImg.Hide();

                if (objResult != null)
                {                   
                    index = 0;

                    currntchips = objResult.ChipsCount;
                    currntVipPoint = objResult.VIPPoints;
                    currnttourneychips = objResult.TourneyChips;

                    // Entry 0 of the picker is the "select ticket" placeholder with the total
                    // ticket count, padded to 18 characters. Real tickets therefore start at index
                    // 1.
                    TicketPicker.Items.Add((String.Format(App.objCurrentLanguage.SelectTicket + "（{0})", objResult.AllTickets.Count).PadRight(18,' ')).ToString());
                    foreach (var item in objResult.AllTickets)
                    {
                        // The fullwidth opening parenthesis '（' is the separator that OnOK splits
                        // on to recover the bare ticket name. If it is changed here, it must also
                        // change there.
                        TicketPicker.Items.Add((String.Format(item.TicketName + "（{0})", item.AvailableTickets).ToString()));
                    }

                    currntuseTicket = objResult.Tickets;

                    if (currntuseTicket > 0)
                    {
                        LblAvailableTicket.Text = objResult.AvailableQty.ToString();
                        // The bottom margin of 9 is applied only when the player already holds
                        // tickets for this tournament.
                        LblAvailableTicket.Margin = new Thickness(5, 0, 5, 9);
                    }
                    else
                    { 
                        LblAvailableTicket.Margin = new Thickness(0, 0, 0, 0);
                        LblAvailableTicket.Text = objResult.AvailableQty.ToString();
                        if (objResult.AvailableQty == 0)
                        {
                            // When no tickets are available, the ticket option is dimmed and its
                            // label changes to the "get tickets" text.
                            UseTicketsBtn1.Opacity = 0.3;
                            LblUseTickets.Text = App.objCurrentLanguage.GetTournamentTickets;
                        }
                    }
                    // This message carries the two ticket radio images in Btn2, Btn1 order, which
                    // is the reverse of the order in the ClickUseTicket messages.
                    MessagingCenter.Send(this, "ClickLblTicketName", new object[] { UseTicketsBtn2, UseTicketsBtn1 });

                    TournamentFeesLbl.Text = sender.BuyIn + " + " +sender.Fees;
                    if (objResult.AllowCashPayment == true)
                    {
                        this.PayCashBtn1.Opacity = 1;
                        this.PayCashBtn2.Opacity = 0;
                        MessagingCenter.Send(this, "ClickPayCash", new object[] { this.PayCashBtn1, this.PayCashBtn2, "PAYCASH" });
                        this.LblPayCash.Opacity = 1;
                        regDisabled = 1;
                    }
                    else
                    {                        
                        this.PayCashBtn1.Opacity = 1;
                        this.PayCashBtn2.Opacity = 0;
                        this.LblPayCash.Opacity = 0.2;
                        regDisabled = 3;
                    }

                    if (objResult.AllowTCPayment)
                    {
                        this.TourneyChipsBtn1.Opacity = 0;
                        this.TourneyChipsBtn2.Opacity = 1;
                        MessagingCenter.Send(this, "ClickPayTCPayment", new object[] { this.TourneyChipsBtn1, this.TourneyChipsBtn2, "PAYMENT" });
                        this.LblTournyChips.Opacity = 1;
                        if (regDisabled == 0)
                            regDisabled = 2;
                    }
                    else
                    {
                        this.TourneyChipsBtn1.Opacity = 0;
                        this.TourneyChipsBtn2.Opacity = 1;
                        MessagingCenter.Send(this, "ClickPayTCPayment", new object[] { this.TourneyChipsBtn1, this.TourneyChipsBtn2, "PAYMENT" });
                        this.LblTournyChips.Opacity = 0.2;
                    }
                    if (objResult.AllowVIPPayment)
                    {
                        this.VIPPointsBtn1.Opacity = 0;
                        this.VIPPointsBtn2.Opacity = 1;
                        MessagingCenter.Send(this, "ClickPayVIPPOINTS", new object[] { this.VIPPointsBtn1, this.VIPPointsBtn2, "POINTS" });
                        this.LblVIPPoints.Opacity = 1;
                        if (regDisabled == 0)
                            regDisabled = 4;
                    }
                    else
                    {
                        this.VIPPointsBtn1.Opacity = 0;
                        this.VIPPointsBtn2.Opacity = 1;
                        MessagingCenter.Send(this, "ClickPayVIPPOINTS", new object[] { this.VIPPointsBtn1, this.VIPPointsBtn2, "POINTS" });
                        this.LblVIPPoints.Opacity = 0.2;
                    }
                    if (objResult.AllowTicketUpdate)
                    {
                        this.UseTicketsBtn1.Opacity = 0;
                        this.UseTicketsBtn2.Opacity = 1;
                        MessagingCenter.Send(this, "ClickUseTicket", new object[] { this.UseTicketsBtn1, this.UseTicketsBtn2, "TICKET" });
                        this.LblUseTickets.Opacity = 1;
                        this.TicketPicker.IsEnabled = true;
                        if (regDisabled == 0)
                            regDisabled = 5;
                    }
                    else
                    {
                        this.UseTicketsBtn1.Opacity = 0;
                        this.UseTicketsBtn2.Opacity = 1;
                        MessagingCenter.Send(this, "ClickUseTicket", new object[] { this.UseTicketsBtn1, this.UseTicketsBtn2, "TICKET" });
                        this.LblUseTickets.Opacity = 0.2;
                        this.TicketPicker.IsEnabled = false;
                    }
                    // Cash is the default payment code until the player taps another option. The
                    // four codes sent to the API are PAYCASH, PAYMENT (tournament chips), POINTS
                    // (VIP points) and TICKET.
                    this.Payment = "PAYCASH";
                    this.TicketName = "" ;
                }
                else
                {
                    Toast_The_Message(App.objCurrentLanguage.TournamentLS_Error);
                    return ;
                }                
            }
            else
            {
                Toast_The_Message(App.objCurrentLanguage.TournamentLS_Error);
                return ;
            }
           
        }
        public string Payment { get; set; }
        public string TicketName { get; set; }
        /// <summary>
        /// Each option handler shows only its own selected image, shows the unselected image of the
        /// other three, records the payment code, and broadcasts the change.
        /// </summary>
        void OnPayCash(object sender, EventArgs e)
        {
            PayCashBtn1.Opacity = 1;
            PayCashBtn2.Opacity = 0;

            TourneyChipsBtn1.Opacity = 0;
            TourneyChipsBtn2.Opacity = 1;

            VIPPointsBtn1.Opacity = 0;
            VIPPointsBtn2.Opacity = 1;

            UseTicketsBtn1.Opacity = 0;
            UseTicketsBtn2.Opacity = 1;

            this.Payment = "PAYCASH";
            MessagingCenter.Send(this, "ClickPayCash", new object[] { PayCashBtn1, PayCashBtn2, this.Payment });
        }

        void OnPayTourneyChips(object sender, EventArgs e)
        {
            PayCashBtn1.Opacity = 0;
            PayCashBtn2.Opacity = 1;

            TourneyChipsBtn1.Opacity = 1;
            TourneyChipsBtn2.Opacity = 0;

            VIPPointsBtn1.Opacity = 0;
            VIPPointsBtn2.Opacity = 1;

            UseTicketsBtn1.Opacity = 0;
            UseTicketsBtn2.Opacity = 1;

            this.Payment = "PAYMENT";
            MessagingCenter.Send(this, "ClickPayTCPayment", new object[] { TourneyChipsBtn1, TourneyChipsBtn2, this.Payment });
        }

        void OnPayVIPPoints(object sender, EventArgs e)
        {
            PayCashBtn1.Opacity = 0;
            PayCashBtn2.Opacity = 1;

            TourneyChipsBtn1.Opacity = 0;
            TourneyChipsBtn2.Opacity = 1;

            VIPPointsBtn1.Opacity = 1;
            VIPPointsBtn2.Opacity = 0;

            UseTicketsBtn1.Opacity = 0;
            UseTicketsBtn2.Opacity = 1;

            this.Payment = "POINTS";
            MessagingCenter.Send(this, "ClickPayVIPPOINTS", new object[] { VIPPointsBtn1, VIPPointsBtn2, this.Payment });
        }

        void OnUseTickets(object sender, EventArgs e)
        {
            PayCashBtn1.Opacity = 0;
            PayCashBtn2.Opacity = 1;

            TourneyChipsBtn1.Opacity = 0;
            TourneyChipsBtn2.Opacity = 1;

            VIPPointsBtn1.Opacity = 0;
            VIPPointsBtn2.Opacity = 1;

            UseTicketsBtn1.Opacity = 1;
            UseTicketsBtn2.Opacity = 0;

            this.Payment = "TICKET";
            MessagingCenter.Send(this, "ClickUseTicket", new object[] { UseTicketsBtn1, UseTicketsBtn2, this.Payment });
        }

        void OnTapSelectTicket(object sender, EventArgs e)
        {
             return;
        }

        private void TicketPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
      

        /// <summary>
        /// Plays the press animation, works out the ticket name, and submits the registration with
        /// the chosen payment code. The popup is refreshed afterwards whatever the result is.
        /// </summary>
        private async void OnOK(SubmitImage sender, EventArgs args)
        {
            UtilityClasses.Animation.Create(sender, AnimationCLS.TouchAnimationScale, AnimationCLS.UIElement_Height);          
            // SelectedIndex -1 means nothing was picked, and 0 is the placeholder row. In those
            // cases the "Choose Ticket" text acts as a sentinel for the check below.
            this.TicketName = TicketPicker.SelectedIndex <= 0 ? "Choose Ticket" : TicketPicker.Items[TicketPicker.SelectedIndex];
            if (!this.TicketName.Equals("Choose Ticket"))
            {
                if (this.Payment.Equals("TICKET"))
                {
                    // This keeps only the text before '（', which drops the count suffix. For
                    // example, "Gold（3)" becomes "Gold".
                    this.TicketName = TicketPicker.SelectedIndex <= 0 ? "" : TicketPicker.Items[TicketPicker.SelectedIndex].Split('（')[0];
                }
                else
                {
                    this.TicketName = "";
                }
            }
            else
            {
                this.TicketName = "";
            }
            TournamentRegistrationAPI objAPI = new TournamentRegistrationAPI();
            // The tournament is read again from settings at the moment of submission, not taken
            // from the copy read in OnAppearing.
            TournamentInfo TInfo = (TournamentInfo)CommonSettings.GetValue(CommonSettings.INDEX_KEY, typeof(TournamentInfo));

            TournamentRegistrationResult objResult = await objAPI.TournamentTryGetResult(TInfo, Payment, TicketName);
            this.Topup_Popup_Refresh_Click();
        }

        private async void OnBtnDepositClick(SubmitImage sender, EventArgs args)
        {
            // Deposit does nothing until objsnap has been assigned from outside this page.
            if (objsnap != null)
            {
                UtilityClasses.Animation.Create(sender, AnimationCLS.TouchAnimationScale, AnimationCLS.UIElement_Height);
                MessagingCenter.Send(this, "SnapScanMessage", objsnap);
                // The deposit modal is pushed before this popup is removed, so there is never a
                // moment with neither page on screen.
                await Navigation.PushModalAsync(new DepositPopup(null), true);
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(this, true);
            }
        }
        private async void OnBtnCancel(SubmitImage sender, EventArgs args)
        {
            UtilityClasses.Animation.Create(sender, AnimationCLS.TouchAnimationScale, AnimationCLS.UIElement_Height);
            this.Topup_Popup_Hide_Click();
        }
        private async void OnBtnClosePopup(object sender, EventArgs e)
        {
            this.Topup_Popup_Hide_Click();
            // The loading image is hidden here as well, in case the popup is closed while a
            // request is still running.
            function.loadingImg.Hide();
        }
        #endregion
        #region Events
        /// <summary>
        /// Resolves the ticket name with the same rules as OnOK, but only broadcasts
        /// TourneyRegistration instead of calling the API.
        /// </summary>
        async void LblOK_Completed(SubmitImage sender, EventArgs args)
        {
            this.TicketName = this.TicketPicker.SelectedIndex <= 0 ? "Choose Ticket" : this.TicketPicker.Items[this.TicketPicker.SelectedIndex];
            if (!this.TicketName.Equals("Choose Ticket"))
            {
                if (this.Payment.Equals("TICKET"))
                {
                    this.TicketName = this.TicketPicker.SelectedIndex <= 0 ? "" : this.TicketPicker.Items[this.TicketPicker.SelectedIndex].Split('（')[0];
                }
                else
                {
                    this.TicketName = "";
                }
            }
            else
            {
                this.TicketName = "";
            }
            MessagingCenter.Send<TournamentRegistration, string>(this, "TourneyRegistration", "TourneyRegistration");
        }
        #endregion
#endif
	}
}
