using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using Xamarin.Forms;
using TelviVia.UtilityClasses;

namespace TelviVia.Views.GameTables.SubViews
{
    /// <summary>
    /// Derives from StackLayout so the slider and the button column sit side by side without a
    /// separate layout. It implements IDisposable with the pattern in the Dispose region; disposal
    /// only touches the private handle field.
    /// </summary>
    internal class CSTGameTableBetBarControl : StackLayout, IDisposable
    {

        #region Event

        /// <summary>
        /// Raised from three places with the current action string and the slider's lower value:
        /// after a preset tap in CalculateBetAmount, after the top-row tap in
        /// CalculateBetAmountForAllIn, and on every lower-thumb change. It is invoked directly, so
        /// a subscriber must be attached before the slider or the buttons are used.
        /// </summary>
        public event OnBetbarValueChangeDelegate OnBetbarValueChange;

        #endregion

        #region Bindable Property

        /// <summary>
        /// Selects which button grid ToggleItemTapped shows and which branch CalculateBetAmount
        /// takes: pre-flop amounts are multiples of the big blind, while post-flop amounts are
        /// fractions of the pot. ChangeBetBarValues writes it on every call.
        /// </summary>
        public bool Betbar_IsPreFlop
        {
            get
            {
                return (bool)GetValue(Betbar_IsPreFlopProperty);
            }
            set
            {
                SetValue(Betbar_IsPreFlopProperty, value);
            }
        }

        /// <summary>
        /// Defaults to false, so a control that has not yet received ChangeBetBarValues treats
        /// itself as post-flop. The binding is two-way, so a bound source also sees the value that
        /// ChangeBetBarValues writes.
        /// </summary>
        public static readonly BindableProperty Betbar_IsPreFlopProperty = BindableProperty.Create(nameof(Betbar_IsPreFlop), typeof(bool), typeof(CSTGameTableBetBarControl), default(bool), BindingMode.TwoWay);

        #endregion

        #region Local Variable
        /// <summary>
        /// Attached to imgToggle rather than to this StackLayout, so the GestureRecognizers.Clear()
        /// call in ResetBetbar does not remove it and the toggle keeps working after a reset.
        /// </summary>
        private TapGestureRecognizer ToggleIconRecognizer = new TapGestureRecognizer();
        /// <summary>
        /// The range slider whose lower thumb holds the bet amount. Its MinimumValue and
        /// MaximumValue are the bounds every computed amount is clamped to, and its LowerValue is
        /// the value sent through OnBetbarValueChange.
        /// </summary>
        CSTRangeSliderCommon betbar;
        StackLayout ChildStackLayout;
        /// <summary>
        /// Each grid's Opacity doubles as its open or closed state: 0 means closed and 1 means
        /// open, and ToggleItemTapped reads it to decide which way to flip.
        /// </summary>
        Grid GrdPostFlopButtons, GrdPreFlopButtons;
        /// <summary>
        /// In both grids the first button sits in the top row and always jumps to the slider
        /// maximum. Buttons 2 to 5 carry settings slots 4, 3, 2 and 1 in that order, so the slot
        /// number written into each button's ButtonType is the reverse of the number in its field
        /// name.
        /// </summary>
        CSTButtonBetBar btnPost1, btnPost2, btnPost3, btnPost4, btnPost5, btnPre1, btnPre2, btnPre3, btnPre4, btnPre5;
        Image imgToggle;
        /// <summary>
        /// Built in the constructor from the pre-flop and post-flop settings in slot order 4, 3, 2,
        /// 1, the same top-to-bottom order in which buttons 2 to 5 sit in the grids.
        /// </summary>
        List<string> listpreflopactions, listpostflopactions;
        /// <summary>
        /// The action-type string from the last ChangeBetBarValues call. It is passed unchanged as
        /// the first argument of every OnBetbarValueChange raise.
        /// </summary>
        string action = string.Empty;
        /// <summary>
        /// minValue and maxValue cache the slider bounds after ChangeBetBarValues has set them, for
        /// the enable and dim checks on each preset. PotVal is the pot size used for post-flop
        /// fractions. All four are reset to 0 at the start of each ChangeBetBarValues call.
        /// </summary>
        private float minValue, maxValue, playerCredit, PotVal;
        /// <summary>
        /// The big blind from the last ChangeBetBarValues call. It is used as the slider step and
        /// as the unit for pre-flop "Big Blind" presets.
        /// </summary>
        double BB;
        /// <summary>
        /// Set once Dispose(bool) has run, so later calls return at once and the handle is disposed
        /// no more than once.
        /// </summary>
        private bool disposed;
        private SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);

        #endregion
        #region Construction method
        /// <summary>
        /// The settings lists are read once here, but the button labels and types are read again
        /// from SettingsImplementationChanges on every ChangeBetBarValues call, so changes to the
        /// settings reach the buttons on the next turn.
        /// </summary>
        public CSTGameTableBetBarControl()
        {
            listpreflopactions = new List<string> { SettingsImplementationChanges.PreFlopBtn4, SettingsImplementationChanges.PreFlopBtn3, SettingsImplementationChanges.PreFlopBtn2, SettingsImplementationChanges.PreFlopBtn1 };
            listpostflopactions = new List<string> { SettingsImplementationChanges.PostFlopBtn4, SettingsImplementationChanges.PostFlopBtn3, SettingsImplementationChanges.PostFlopBtn2, SettingsImplementationChanges.PostFlopBtn1 };
            AddBetBar();
            // Children inherit this binding context, so bindings inside the control resolve
            // against the control's own properties such as Betbar_IsPreFlop.
            BindingContext = this;
            Orientation = StackOrientation.Horizontal;
            Spacing = 0;
            // Matches the slider's height request of 250, so the strip is as tall as the slider
            // and the shorter button column is aligned to its bottom.
            HeightRequest = 250;
            HorizontalOptions = LayoutOptions.Start;
            VerticalOptions = LayoutOptions.End;
            Padding = new Thickness(0);
        }
        #endregion

        /// <summary>
        /// Builds the whole visual tree: the slider first, then a vertical stack holding the
        /// post-flop grid, the pre-flop grid and the toggle image. It runs from the constructor
        /// before the layout properties are set, and the button fields are null until it has run.
        /// </summary>
        public void AddBetBar()
        {
            // Rotation 180 turns the slider over on screen. Thumbs and their text are all shown,
            // and stepping is continuous, with the step size set later from the big blind in
            // ChangeBetBarValues.
            betbar = new CSTRangeSliderCommon()
            {
                Rotation = 180,
                HeightRequest = 250,
                WidthRequest = 70,
                BarHeight = 13,
                MaxThumbHidden = false,
                MinThumbHidden = false,
                MaxThumbTextHidden = false,
                MinThumbTextHidden = false,
                ShowTextAboveThumbs = true,
                StepValueContinuously = true
            };
            // Every change of the lower thumb, whether from a drag or from code that sets
            // LowerValue, goes through this handler and is forwarded as OnBetbarValueChange.
            betbar.LowerValueChanged += CSTRangeSliderCommon_LowerValueChanged;
            // Added before ChildStackLayout, so in this horizontal stack the slider is the
            // leftmost child.
            Children.Add(betbar);
            // The negative left margin of 15 pulls the button column over the slider's right edge.
            // A height of 220 against the slider's 250 together with End alignment keeps the
            // column level with the lower part of the slider.
            ChildStackLayout = new StackLayout
            {
                WidthRequest = 60,
                HeightRequest = 220,
                VerticalOptions = LayoutOptions.End,
                Spacing = 20,
                Margin = new Thickness(-15, 0, 0, 0)
            };
            // The post-flop grid is added first and the pre-flop grid below it, with the toggle
            // image at the bottom. Both grids keep their places in the stack, and ToggleItemTapped
            // switches IsVisible so that only one of them takes up space.
            AddPostFlopView();
            AddPreFlopView();
            // The tap only calls ToggleItemTapped; the event arguments are not used.
            ToggleIconRecognizer.Tapped += (s, e) => { ToggleItemTapped(); };
            // The image starts at rotation 0. Opening a grid rotates it from 0 to 180, and closing
            // rotates it from 180 to 360, which looks the same as 0, so the arrow always returns
            // to its starting look.
            imgToggle = new Image
            {
                Source = "toggletdown.png",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.End,
                HeightRequest = 25,
                WidthRequest = 25
            };
            imgToggle.GestureRecognizers.Add(ToggleIconRecognizer);
            ChildStackLayout.Children.Add(imgToggle);
            Children.Add(ChildStackLayout);
        }

        /// <summary>
        /// Builds the five-row pre-flop grid and adds it to ChildStackLayout below the post-flop
        /// grid. It depends on ChildStackLayout already existing, so it must run inside AddBetBar
        /// after that stack is created.
        /// </summary>
        public void AddPreFlopView()
        {
            // Opacity 0 marks the grid as closed until ToggleItemTapped opens it.
            GrdPreFlopButtons = new Grid
            {
                HeightRequest = 175,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Opacity = 0,
                RowSpacing = 1,
                Padding = new Thickness(0, 0, 0, 5),
            };
            // Five rows with equal star weight split the grid's 175-unit height into five equal
            // parts, roughly 35 units each less the one-unit row spacing. The single column with a
            // weight of 100 star takes the full width.
            GrdPreFlopButtons.RowDefinitions.Insert(0, new RowDefinition { Height = new GridLength(20, GridUnitType.Star), });
            GrdPreFlopButtons.RowDefinitions.Insert(1, new RowDefinition { Height = new GridLength(20, GridUnitType.Star), });
            GrdPreFlopButtons.RowDefinitions.Insert(2, new RowDefinition { Height = new GridLength(20, GridUnitType.Star), });
            GrdPreFlopButtons.RowDefinitions.Insert(3, new RowDefinition { Height = new GridLength(20, GridUnitType.Star), });
            GrdPreFlopButtons.RowDefinitions.Insert(4, new RowDefinition { Height = new GridLength(20, GridUnitType.Star), });
            GrdPreFlopButtons.ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star), });

            //PreFlopBtn 5
            btnPre1 = new CSTButtonBetBar
            {
                ImageSource = "commonbgdown.png",
                ActionFontSize = 12,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Fill,
            };
            // The top-row button always moves the thumb to the slider maximum, whatever its label;
            // ChangeBetBarValues only changes the label between "MAX" and "All In".
            btnPre1.OnButtonClickClicked += (obj1, obj2) =>
            {
                CalculateBetAmountForAllIn(obj1, obj2);
            };
            // Row and column are attached before the button is added, so the grid places it
            // straight into row 0.
            Grid.SetRow(btnPre1, 0); Grid.SetColumn(btnPre1, 0);
            GrdPreFlopButtons.Children.Add(btnPre1);

            //PreFlopBtn 4
            btnPre2 = new CSTButtonBetBar
            {
                ImageSource = "commonbgdown.png",
                ActionFontSize = 12,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Fill,
            };
            // Holds pre-flop settings slot 4; ChangeBetBarValues sets its ButtonType to "4,BB" or
            // "4,Min", which CalculateBetAmount splits to find the slot and the kind of amount.
            btnPre2.OnButtonClickClicked += (obj1, obj2) =>
            {
                CalculateBetAmount(obj1, obj2);
            };
            Grid.SetRow(btnPre2, 1); Grid.SetColumn(btnPre2, 0);
            GrdPreFlopButtons.Children.Add(btnPre2);

            //PreFlopBtn 3
            btnPre3 = new CSTButtonBetBar
            {
                ImageSource = "commonbgdown.png",
                ActionFontSize = 12,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Fill,
            };
            // Holds pre-flop settings slot 3, with ButtonType "3,BB" or "3,Min" assigned by
            // ChangeBetBarValues.
            btnPre3.OnButtonClickClicked += (obj1, obj2) =>
            {
                CalculateBetAmount(obj1, obj2);
            };
            Grid.SetRow(btnPre3, 2); Grid.SetColumn(btnPre3, 0);
            GrdPreFlopButtons.Children.Add(btnPre3);

            //PreFlopBtn 2
            btnPre4 = new CSTButtonBetBar
            {
                ImageSource = "commonbgdown.png",
                ActionFontSize = 12,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Fill,
            };
            // Holds pre-flop settings slot 2, with ButtonType "2,BB" or "2,Min" assigned by
            // ChangeBetBarValues.
            btnPre4.OnButtonClickClicked += (obj1, obj2) =>
            {
                CalculateBetAmount(obj1, obj2);
            };
            Grid.SetRow(btnPre4, 3); Grid.SetColumn(btnPre4, 0);
            GrdPreFlopButtons.Children.Add(btnPre4);

            //PreFlopBtn1
            btnPre5 = new CSTButtonBetBar
            {
                ImageSource = "commonbgdown.png",
                ActionFontSize = 12,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Fill,
                ButtonText = "All In",
                ButtonType="AllIn",
            };
            // The "All In" text and "AllIn" type set above are only initial values: in a pre-flop
            // turn ChangeBetBarValues replaces them from settings slot 1, and the tap goes to
            // CalculateBetAmount, not to the all-in handler.
            btnPre5.OnButtonClickClicked += (obj1, obj2) =>
            {
                CalculateBetAmount(obj1, obj2);
            };
            Grid.SetRow(btnPre5, 4); Grid.SetColumn(btnPre5, 0);
            GrdPreFlopButtons.Children.Add(btnPre5);

            // Added after the post-flop grid, so it sits between that grid and the toggle image.
            ChildStackLayout.Children.Add(GrdPreFlopButtons);
        }

        /// <summary>
        /// Builds the post-flop grid with the same five-row layout as the pre-flop one, except that
        /// the buttons are centred vertically instead of filling their rows. It must also run after
        /// ChildStackLayout exists, and before AddPreFlopView so that it appears above that grid.
        /// </summary>
        public void AddPostFlopView()
        {
            GrdPostFlopButtons = new Grid
            {
                HeightRequest = 175,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Opacity = 0,
                RowSpacing = 1,
                Padding = new Thickness(0, 0, 0, 5),
            };
            GrdPostFlopButtons.RowDefinitions.Insert(0, new RowDefinition { Height = new GridLength(20, GridUnitType.Star), });
            GrdPostFlopButtons.RowDefinitions.Insert(1, new RowDefinition { Height = new GridLength(20, GridUnitType.Star), });
            GrdPostFlopButtons.RowDefinitions.Insert(2, new RowDefinition { Height = new GridLength(20, GridUnitType.Star), });
            GrdPostFlopButtons.RowDefinitions.Insert(3, new RowDefinition { Height = new GridLength(20, GridUnitType.Star), });
            GrdPostFlopButtons.RowDefinitions.Insert(4, new RowDefinition { Height = new GridLength(20, GridUnitType.Star), });
            GrdPostFlopButtons.ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star), });

            //PostFlopBtn 5
            btnPost1 = new CSTButtonBetBar
            {
                ImageSource = "commonbgdown.png",
                ActionFontSize = 12,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
            };
            // The post-flop top-row button also moves the thumb straight to the slider maximum.
            btnPost1.OnButtonClickClicked += (obj1, obj2) =>
            {
                CalculateBetAmountForAllIn(obj1, obj2);
            };
            Grid.SetRow(btnPost1, 0); Grid.SetColumn(btnPost1, 0);
            GrdPostFlopButtons.Children.Add(btnPost1);

            //PostFlopBtn 4
            btnPost2 = new CSTButtonBetBar
            {
                ImageSource = "commonbgdown.png",
                ActionFontSize = 12,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
            };
            // Holds post-flop settings slot 4; its ButtonType becomes "4,Min", "4,1/2", "4,2/3",
            // "4,3/4" or "4,%" from ChangeBetBarValues.
            btnPost2.OnButtonClickClicked += (obj1, obj2) =>
            {
                CalculateBetAmount(obj1, obj2);
            };
            Grid.SetRow(btnPost2, 1); Grid.SetColumn(btnPost2, 0);
            GrdPostFlopButtons.Children.Add(btnPost2);

            //PostFlopBtn 3
            btnPost3 = new CSTButtonBetBar
            {
                ImageSource = "commonbgdown.png",
                ActionFontSize = 12,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
            };
            // Holds post-flop settings slot 3, with its ButtonType built the same way using the
            // prefix 3.
            btnPost3.OnButtonClickClicked += (obj1, obj2) =>
            {
                CalculateBetAmount(obj1, obj2);
            };
            Grid.SetRow(btnPost3, 2); Grid.SetColumn(btnPost3, 0);
            GrdPostFlopButtons.Children.Add(btnPost3);

            //PostFlopBtn 2
            btnPost4 = new CSTButtonBetBar
            {
                ImageSource = "commonbgdown.png",
                ActionFontSize = 12,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
            };
            // Holds post-flop settings slot 2, with its ButtonType built the same way using the
            // prefix 2.
            btnPost4.OnButtonClickClicked += (obj1, obj2) =>
            {
                CalculateBetAmount(obj1, obj2);
            };
            Grid.SetRow(btnPost4, 3); Grid.SetColumn(btnPost4, 0);
            GrdPostFlopButtons.Children.Add(btnPost4);

            //PostFlopBtn 1
            btnPost5 = new CSTButtonBetBar
            {
                ImageSource = "commonbgdown.png",
                ActionFontSize = 12,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                ButtonText = "All In",
                ButtonType="AllIn",
            };
            // The initial "All In" label and "AllIn" type are replaced from post-flop settings
            // slot 1 in a post-flop turn; the tap goes to CalculateBetAmount.
            btnPost5.OnButtonClickClicked += (obj1, obj2) =>
            {
                CalculateBetAmount(obj1, obj2);
            };
            Grid.SetRow(btnPost5, 4); Grid.SetColumn(btnPost5, 0);
            GrdPostFlopButtons.Children.Add(btnPost5);

            // Added first to ChildStackLayout, so it sits above the pre-flop grid.
            ChildStackLayout.Children.Add(GrdPostFlopButtons);
        }

        #region Reset BatBar on ScreenTap
        /// <summary>
        /// Flips the grid for the current street between open and closed, shows the slider when
        /// opening and hides it when closing, and rotates the toggle arrow to match. The other grid
        /// is always made invisible, so a street change followed by a call always shows the right
        /// grid. It is called on a tap of the toggle image and at the end of ChangeBetBarValues.
        /// </summary>
        private void ToggleItemTapped()
        {
            try
            {
                // When Betbar_IsPreFlop is false, the post-flop grid is the one being toggled.
                if (Betbar_IsPreFlop == false)
                {
                    GrdPreFlopButtons.IsVisible = false;
                    GrdPostFlopButtons.IsVisible = true;
                    // Opacity 0 means the grid is closed, so this branch opens it. After
                    // ResetBetbar both grids are at 0, so the next call always opens.
                    if (GrdPostFlopButtons.Opacity == 0)
                    {
                        betbar.Opacity = 1;
                        // The animation callback ignores its value and always sets the opacity to
                        // 1, with a rate and length of 1 ms, so the grid appears at once. The
                        // start and end values of 1 and 0 only feed the ignored parameter.
                        GrdPostFlopButtons.Animate("PostFlop", new Animation((d) => GrdPostFlopButtons.Opacity = 1, 1, 0, Easing.Linear), 1, 1);
                        // Turns the arrow from 0 to 180 degrees over 250 ms with a 16 ms frame
                        // rate, marking the grid as open.
                        imgToggle.Animate("ToggleAnimate", new Animation((v) => imgToggle.Rotation = v, 0, 180, Easing.Linear), 16, 250);

                    }
                    else
                    {
                        // Closing hides the slider as well as the grid, so with both hidden only
                        // the toggle arrow stays visible.
                        betbar.Opacity = 0;
                        GrdPostFlopButtons.Animate("PostFlop", new Animation((d) => GrdPostFlopButtons.Opacity = 0, 1, 0, Easing.Linear), 1, 1);
                        // Turns the arrow from 180 to 360 degrees, which ends at the same look as
                        // the closed state at 0.
                        imgToggle.Animate("ToggleAnimate1", new Animation((v) => imgToggle.Rotation = v, 180, 360, Easing.Linear), 16, 250);
                    }
                }
                else
                {
                    // The pre-flop branch mirrors the post-flop one, with the grids swapped.
                    GrdPostFlopButtons.IsVisible = false;
                    GrdPreFlopButtons.IsVisible = true;
                    if (GrdPreFlopButtons.Opacity == 0)
                    {
                        betbar.Opacity = 1;
                        GrdPreFlopButtons.Animate("PreFlop", new Animation((d) => GrdPreFlopButtons.Opacity = 1, 1, 0, Easing.Linear), 1, 1);
                        imgToggle.Animate("ToggleAnimate", new Animation((v) => imgToggle.Rotation = v, 0, 180, Easing.Linear), 16, 250);
                    }
                    else
                    {
                        betbar.Opacity = 0;
                        GrdPreFlopButtons.Animate("PostFlop", new Animation((d) => GrdPreFlopButtons.Opacity = 0, 1, 0, Easing.Linear), 1, 1);
                        imgToggle.Animate("ToggleAnimate1", new Animation((v) => imgToggle.Rotation = v, 180, 360, Easing.Linear), 16, 250);

                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged with message and stack trace, so the grids can be left
                // in a half-switched state with no error reaching the caller.
                ModCommon.TraceLog("Error CSTBetBarControl TapGestureRecognizer_Tapped " + ex.Message.ToString() + ex.StackTrace);
            }

        }

        #endregion

        /// <summary>
        /// Sets the slider back to 0 through NormalizedValue and closes both grids by setting their
        /// opacity to 0, so the next ToggleItemTapped, including the one at the end of
        /// ChangeBetBarValues, opens the grid for the new street. The slider's own opacity is left
        /// as it was.
        /// </summary>
        public void ResetBetbar()
        {
            try
            {
                // Clears recognizers on this StackLayout only; the toggle recognizer sits on
                // imgToggle and stays attached.
                GestureRecognizers.Clear();
                betbar.NormalizedValue = 0;
                GrdPreFlopButtons.Animate("PreFlop", new Animation((d) => GrdPreFlopButtons.Opacity = 0, 1, 0, Easing.Linear), 1, 1);
                GrdPostFlopButtons.Animate("PostFlop", new Animation((d) => GrdPostFlopButtons.Opacity = 0, 1, 0, Easing.Linear), 1, 1);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(" Error Betbarcontrol ResetBetbar" + ex.Message);
            }
        }

        #region Change BetBar Min and Max Values
        /// <summary>
        /// Prepares the control for one turn. ActionType picks how the slider minimum is chosen,
        /// objActionValues is a comma-separated list whose last entry is the maximum, potValue and
        /// PlayerCredit are parsed as floats, and stakeType decides visibility and the top button's
        /// label. Parsing happens on the calling thread, and all view changes are queued to the
        /// main thread.
        /// </summary>
        public void ChangeBetBarValues(string ActionType, string objActionValues, string potValue, bool ispreflop, double BigBlind, string stakeType, string PlayerCredit)
        {
            try
            {
                // These fields are zeroed first, so a parse failure below leaves them at 0 rather
                // than at the last turn's values. minValue and maxValue stay 0 until the queued
                // block runs.
                minValue = 0;
                playerCredit = 0;
                PotVal = 0;
                maxValue = 0;
                Betbar_IsPreFlop = ispreflop;
                action = ActionType;
                // Convert.ToSingle parses with the current culture; a null string gives 0, and a
                // non-numeric one throws FormatException, which the outer catch logs before any UI
                // work has been queued.
                PotVal = Convert.ToSingle(potValue);
                BB = BigBlind;
                playerCredit = Convert.ToSingle(PlayerCredit);
                // The block runs later on the main thread, so this method returns before the
                // slider and buttons change. Exceptions inside are caught by the inner catch, not
                // the outer one.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        // A stake type of "BL" hides the whole control and skips the range, preset
                        // and toggle work.
                        if (stakeType == "BL")
                        {
                            IsVisible = false;
                        }
                        else
                        {
                            // Only the label of the top button changes here: "MAX" for "PL" and
                            // "All In" otherwise. Both labels lead to the same jump to the slider
                            // maximum.
                            if (stakeType == "PL")
                            {
                                btnPre1.ButtonText = "MAX";
                                btnPost1.ButtonText = "MAX";

                            }
                            else
                            {
                                btnPre1.ButtonText = "All In";
                                btnPost1.ButtonText = "All In";

                            }
                            IsVisible = true;
                            // The last comma-separated entry becomes both the slider maximum and
                            // the upper value; for "40,2000" both become 2000. A null list leaves
                            // the previous maximum in place.
                            if (objActionValues != null)
                            {
                                betbar.MaximumValue = Convert.ToSingle(objActionValues.Split(',').Last());
                                betbar.UpperValue = Convert.ToSingle(objActionValues.Split(',').Last());
                            }
                            // A null list becomes an empty array, so the length checks in the
                            // switch skip setting the minimum instead of failing.
                            string[] stringActionValues = objActionValues != null ? objActionValues.Split(',') : new string[0];


                            // Only the four listed action types are handled. Any other string
                            // leaves the slider minimum and lower value from the previous turn.
                            switch (ActionType)
                            {
                                // Uses the first entry as the minimum: for "40,2000" the range
                                // becomes 40 to 2000 and the thumb starts at 40.
                                case ("F,K,R"):
                                    if (stringActionValues.Length > 0)
                                    {
                                        betbar.MinimumValue = Convert.ToSingle(stringActionValues[0]);
                                        betbar.LowerValue = Convert.ToSingle(stringActionValues[0]);

                                    }
                                    break;
                                // Uses the second entry as the minimum and needs at least two
                                // entries: for "20,40,2000" the range becomes 40 to 2000. With two
                                // entries the second is also the maximum, so minimum and maximum
                                // are equal.
                                case ("F,L,R"):
                                    if (stringActionValues.Length > 1)
                                    {
                                        betbar.MinimumValue = Convert.ToSingle(stringActionValues[1]);
                                        betbar.LowerValue = Convert.ToSingle(stringActionValues[1]);
                                    }
                                    break;
                                // Hides the control, but the step, the presets and the final
                                // ToggleItemTapped still run on the hidden control.
                                case ("F,L"):
                                    IsVisible = false;
                                    break;
                                // Same handling as "F,K,R": the first entry becomes the minimum
                                // and the starting lower value.
                                case ("F,K,B"):
                                    if (stringActionValues.Length > 0)
                                    {
                                        betbar.MinimumValue = Convert.ToSingle(stringActionValues[0]);
                                        betbar.LowerValue = Convert.ToSingle(stringActionValues[0]);
                                    }
                                    break;
                            }
                            // The big blind becomes the slider step; with BB 20 the thumb moves in
                            // steps of 20.
                            betbar.StepValue = Convert.ToSingle(BB);
                            // The bounds are read back from the slider after the switch, so they
                            // hold the values just set or, for unhandled action types, the
                            // slider's earlier bounds. The preset checks below compare against
                            // these cached values.
                            minValue = betbar.MinimumValue;
                            maxValue = betbar.MaximumValue;

                            // Pre-flop settings slot n goes to the button named with 6 minus n:
                            // slot 1 to btnPre5 in the bottom row up to slot 4 to btnPre2 in row
                            // 1. A setting value that matches no case leaves that button
                            // untouched.
                            if (Betbar_IsPreFlop)
                            {
                                double valueOfPreFlop1;
                                // For "Big Blind", the button is reset to visible, opaque and
                                // enabled before the range check, so a button dimmed on an earlier
                                // turn is restored when its amount fits again.
                                switch (SettingsImplementationChanges.PreFlopBtn1)
                                {
                                    case "Big Blind":
                                        btnPre5.ButtonText = SettingsImplementationChanges.PreRange1 + " BB";
                                        btnPre5.IsVisible = true;
                                        btnPre5.ButtonType = "1,BB";
                                        btnPre5.Opacity = 1;
                                        btnPre5.IsEnabled = true;
                                        // The amount is the big blind times the slot's range: with
                                        // BB 20 and PreRange1 "3" it is 60, which is enabled for a
                                        // range of 40 to 2000 but dimmed to 0.5 and disabled if
                                        // the maximum is 50 or the minimum is 80.
                                        valueOfPreFlop1 = Convert.ToDouble((BB) * Convert.ToSingle(SettingsImplementationChanges.PreRange1));
                                        if (valueOfPreFlop1 < minValue)
                                        {
                                            btnPre5.Opacity = 0.5;
                                            btnPre5.IsEnabled = false;
                                        }
                                        else
                                        {
                                            if (valueOfPreFlop1 > maxValue)
                                            {
                                                btnPre5.Opacity = 0.5;
                                                btnPre5.IsEnabled = false;
                                            }
                                        }
                                        break;
                                    // A disabled slot is hidden, and its type "Disable" has no
                                    // comma part, so it is never parsed by CalculateBetAmount
                                    // while the button stays hidden.
                                    case "Disable":
                                        btnPre5.ButtonText = SettingsImplementationChanges.PreRange1 + " BB";
                                        btnPre5.ButtonType = "Disable";
                                        btnPre5.IsVisible = false;
                                        break;
                                    // "Min" sets only the label, the type and visibility; a tap
                                    // moves the thumb to the slider minimum.
                                    case "Min":
                                        btnPre5.ButtonText = "Min";
                                        btnPre5.ButtonType = "1,Min";
                                        btnPre5.IsVisible = true;
                                        break;
                                }
                                double valueOfPreFlop2;
                                // Slot 2 goes to btnPre4 with the same three cases; its "Big
                                // Blind" amount is BB times PreRange2.
                                switch (SettingsImplementationChanges.PreFlopBtn2)
                                {
                                    case "Big Blind":
                                        btnPre4.ButtonText = SettingsImplementationChanges.PreRange2 + " BB";
                                        btnPre4.IsVisible = true;
                                        btnPre4.ButtonType = "2,BB";
                                        btnPre4.Opacity = 1;
                                        btnPre4.IsEnabled = true;
                                        valueOfPreFlop2 = Convert.ToDouble((BB) * Convert.ToSingle(SettingsImplementationChanges.PreRange2));
                                        if (valueOfPreFlop2 < minValue)
                                        {
                                            btnPre4.Opacity = 0.5;
                                            btnPre4.IsEnabled = false;
                                        }
                                        else
                                        {
                                            if (valueOfPreFlop2 > maxValue)
                                            {
                                                btnPre4.Opacity = 0.5;
                                                btnPre4.IsEnabled = false;
                                            }
                                        }
                                        break;
                                    case "Disable":
                                        btnPre4.ButtonText = SettingsImplementationChanges.PreRange2 + " BB";
                                        btnPre4.ButtonType = "Disable";
                                        btnPre4.IsVisible = false;
                                        break;
                                    case "Min":
                                        btnPre4.ButtonText = "Min";
                                        btnPre4.ButtonType = "2,Min";
                                        btnPre4.IsVisible = true;
                                        break;
                                }
                                double valueOfPreFlop3;
                                // Slot 3 goes to btnPre3; its "Big Blind" amount is BB times
                                // PreRange3.
                                switch (SettingsImplementationChanges.PreFlopBtn3)
                                {
                                    case "Big Blind":
                                        btnPre3.ButtonText = SettingsImplementationChanges.PreRange3 + " BB";
                                        btnPre3.IsVisible = true;
                                        btnPre3.ButtonType = "3,BB";
                                        btnPre3.Opacity = 1;
                                        btnPre3.IsEnabled = true;
                                        valueOfPreFlop3 = Convert.ToDouble((BB) * Convert.ToSingle(SettingsImplementationChanges.PreRange3));
                                        if (valueOfPreFlop3 < minValue)
                                        {
                                            btnPre3.Opacity = 0.5;
                                            btnPre3.IsEnabled = false;
                                        }
                                        else
                                        {
                                            if (valueOfPreFlop3 > maxValue)
                                            {
                                                btnPre3.Opacity = 0.5;
                                                btnPre3.IsEnabled = false;
                                            }
                                        }
                                        break;
                                    case "Disable":
                                        btnPre3.ButtonText = SettingsImplementationChanges.PreRange3 + " BB";
                                        btnPre3.ButtonType = "Disable";
                                        btnPre3.IsVisible = false;
                                        break;
                                    case "Min":
                                        btnPre3.ButtonText = "Min";
                                        btnPre3.ButtonType = "3,Min";
                                        btnPre3.IsVisible = true;
                                        break;
                                }
                                double valueOfPreFlop4;
                                // Slot 4 goes to btnPre2 in row 1, just below the top button; its
                                // "Big Blind" amount is BB times PreRange4.
                                switch (SettingsImplementationChanges.PreFlopBtn4)
                                {
                                    case "Big Blind":
                                        btnPre2.ButtonText = SettingsImplementationChanges.PreRange4 + " BB";
                                        btnPre2.IsVisible = true;
                                        btnPre2.ButtonType = "4,BB";
                                        btnPre2.Opacity = 1;
                                        btnPre2.IsEnabled = true;
                                        valueOfPreFlop4 = Convert.ToDouble((BB) * Convert.ToSingle(SettingsImplementationChanges.PreRange4));
                                        if (valueOfPreFlop4 < minValue)
                                        {
                                            btnPre2.Opacity = 0.5;
                                            btnPre2.IsEnabled = false;
                                        }
                                        else
                                        {
                                            if (valueOfPreFlop4 > maxValue)
                                            {
                                                btnPre2.Opacity = 0.5;
                                                btnPre2.IsEnabled = false;
                                            }
                                        }
                                        break;
                                    case "Disable":
                                        btnPre2.ButtonText = SettingsImplementationChanges.PreRange4 + " BB";
                                        btnPre2.ButtonType = "Disable";
                                        btnPre2.IsVisible = false;
                                        break;
                                    case "Min":
                                        btnPre2.ButtonText = "Min";
                                        btnPre2.ButtonType = "4,Min";
                                        btnPre2.IsVisible = true;
                                        break;
                                }
                            }
                            else
                            {
                                // Post-flop slots map the same way, slot 1 to btnPost5 up to slot
                                // 4 to btnPost2. The one value variable is overwritten by
                                // whichever case runs for each slot.
                                double value = 0;
                                switch (SettingsImplementationChanges.PostFlopBtn1)
                                {
                                    // A disabled post-flop slot is hidden and keeps its label
                                    // suffix " Pt"; its ButtonType is not changed here.
                                    case "Disable":
                                        btnPost5.ButtonText = SettingsImplementationChanges.PostRange1 + " Pt";
                                        btnPost5.IsVisible = false;
                                        break;
                                    case "Min":
                                        btnPost5.ButtonText = "Min";
                                        btnPost5.ButtonType = "1,Min";
                                        btnPost5.IsVisible = true;
                                        break;
                                    // Half the pot: with a pot of 300 the amount is 150, which is
                                    // then checked against the cached slider bounds.
                                    case "1/2 Pot":

                                        btnPost5.ButtonText = "1/2 Pt";
                                        btnPost5.ButtonType = "1,1/2";
                                        btnPost5.IsVisible = true;
                                        btnPost5.Opacity = 1;
                                        btnPost5.IsEnabled = true;
                                        value = Convert.ToDouble((PotVal) * 0.5);
                                        if (value < minValue)
                                        {
                                            btnPost5.Opacity = 0.5;
                                            btnPost5.IsEnabled = false;
                                        }
                                        else
                                        {
                                            if (value > maxValue)
                                            {
                                                btnPost5.Opacity = 0.5;
                                                btnPost5.IsEnabled = false;
                                            }
                                        }
                                        break;
                                    case "2/3 Pot":
                                        btnPost5.ButtonText = "2/3 Pt";
                                        btnPost5.ButtonType = "1,2/3";
                                        btnPost5.IsVisible = true;
                                        btnPost5.Opacity = 1;
                                        btnPost5.IsEnabled = true;
                                        // The "2/3 Pot" amount uses the factor 0.66, so a pot of
                                        // 300 gives 198 rather than 200.
                                        value = Convert.ToDouble((PotVal) * 0.66);
                                        if (value < minValue)
                                        {
                                            btnPost5.Opacity = 0.5;
                                            btnPost5.IsEnabled = false;
                                        }
                                        else
                                        {
                                            if (value > maxValue)
                                            {
                                                btnPost5.Opacity = 0.5;
                                                btnPost5.IsEnabled = false;
                                            }
                                        }
                                        break;
                                    case "3/4 Pot":
                                        btnPost5.ButtonText = "3/4 Pt";
                                        btnPost5.ButtonType = "1,3/4";
                                        btnPost5.IsVisible = true;
                                        btnPost5.Opacity = 1;
                                        btnPost5.IsEnabled = true;
                                        // Three quarters of the pot: a pot of 300 gives 225.
                                        value = Convert.ToDouble((PotVal) * 0.75);
                                        if (value < minValue)
                                        {
                                            btnPost5.Opacity = 0.5;
                                            btnPost5.IsEnabled = false;
                                        }
                                        else
                                        {
                                            if (value > maxValue)
                                            {
                                                btnPost5.Opacity = 0.5;
                                                btnPost5.IsEnabled = false;
                                            }
                                        }
                                        break;
                                    // The slot's PostRange is read as a percentage: with
                                    // PostRange1 "40" and a pot of 300 the amount is 300 times
                                    // 0.4, which is 120. The division by 100 is done in float, so
                                    // fractional percentages also work.
                                    case "% of Pot":
                                        btnPost5.ButtonText = SettingsImplementationChanges.PostRange1 + "% Pt";
                                        btnPost5.ButtonType = "1,%";
                                        btnPost5.IsVisible = true;
                                        btnPost5.Opacity = 1;
                                        btnPost5.IsEnabled = true;
                                        float postvalue1 = Convert.ToSingle(SettingsImplementationChanges.PostRange1);
                                        value = Convert.ToDouble((PotVal) * (postvalue1 / 100));
                                        if (value < minValue)
                                        {
                                            btnPost5.Opacity = 0.5;
                                            btnPost5.IsEnabled = false;
                                        }
                                        else
                                        {
                                            if (value > maxValue)
                                            {
                                                btnPost5.Opacity = 0.5;
                                                btnPost5.IsEnabled = false;
                                            }
                                        }
                                        break;
                                }
                                // Slot 2 goes to btnPost4, with the same cases and factors as slot
                                // 1 and PostRange2 for the percentage.
                                switch (SettingsImplementationChanges.PostFlopBtn2)
                                {
                                    case "Disable":
                                        btnPost4.ButtonText = SettingsImplementationChanges.PostRange2 + " Pt";
                                        btnPost4.IsVisible = false;
                                        break;
                                    case "Min":
                                        btnPost4.ButtonText = "Min";
                                        btnPost4.ButtonType = "2,Min";
                                        btnPost4.IsVisible = true;
                                        break;
                                    case "1/2 Pot":
                                        btnPost4.ButtonText = "1/2 Pt";
                                        btnPost4.ButtonType = "2,1/2";
                                        btnPost4.IsVisible = true;
                                        btnPost4.Opacity = 1;
                                        btnPost4.IsEnabled = true;
                                        value = Convert.ToDouble((PotVal) * 0.5);
                                        if (value < minValue)
                                        {
                                            btnPost4.Opacity = 0.5;
                                            btnPost4.IsEnabled = false;
                                        }
                                        else
                                        {
                                            if (value > maxValue)
                                            {
                                                btnPost4.Opacity = 0.5;
                                                btnPost4.IsEnabled = false;
                                            }
                                        }
                                        break;
                                    case "2/3 Pot":
                                        btnPost4.ButtonText = "2/3 Pt";
                                        btnPost4.ButtonType = "2,2/3";
                                        btnPost4.IsVisible = true;
                                        btnPost4.Opacity = 1;
                                        btnPost4.IsEnabled = true;
                                        value = Convert.ToDouble((PotVal) * 0.66);
                                        if (value < minValue)
                                        {
                                            btnPost4.Opacity = 0.5;
                                            btnPost4.IsEnabled = false;
                                        }
                                        else
                                        {
                                            if (value > maxValue)
                                            {
                                                btnPost4.Opacity = 0.5;
                                                btnPost4.IsEnabled = false;
                                            }
                                        }
                                        break;
                                    case "3/4 Pot":
                                        btnPost4.ButtonText = "3/4 Pt";
                                        btnPost4.ButtonType = "2,3/4";
                                        btnPost4.IsVisible = true;
                                        btnPost4.Opacity = 1;
                                        btnPost4.IsEnabled = true;
                                        value = Convert.ToDouble((PotVal) * 0.75);
                                        if (value < minValue)
                                        {
                                            btnPost4.Opacity = 0.5;
                                            btnPost4.IsEnabled = false;
                                        }
                                        else
                                        {
                                            if (value > maxValue)
                                            {
                                                btnPost4.Opacity = 0.5;
                                                btnPost4.IsEnabled = false;
                                            }
                                        }
                                        break;
                                    case "% of Pot":
                                        btnPost4.ButtonText = SettingsImplementationChanges.PostRange2 + "% Pt";
                                        btnPost4.ButtonType = "2,%";
                                        btnPost4.IsVisible = true;
                                        btnPost4.Opacity = 1;
                                        btnPost4.IsEnabled = true;
                                        float postvalue2 = Convert.ToSingle(SettingsImplementationChanges.PostRange2);
                                        value = Convert.ToDouble((PotVal) * (postvalue2 / 100));
                                        if (value < minValue)
                                        {
                                            btnPost4.Opacity = 0.5;
                                            btnPost4.IsEnabled = false;
                                        }
                                        else
                                        {
                                            if (value > maxValue)
                                            {
                                                btnPost4.Opacity = 0.5;
                                                btnPost4.IsEnabled = false;
                                            }
                                        }
                                        break;
                                }
                                // Slot 3 goes to btnPost3, using PostRange3 for the percentage.
                                switch (SettingsImplementationChanges.PostFlopBtn3)
                                {
                                    case "Disable":
                                        btnPost3.ButtonText = SettingsImplementationChanges.PostRange3 + " Pt";
                                        btnPost3.IsVisible = false;
                                        break;
                                    case "Min":
                                        btnPost3.ButtonText = "Min";
                                        btnPost3.ButtonType = "3,Min";
                                        btnPost3.IsVisible = true;
                                        break;
                                    case "1/2 Pot":
                                        btnPost3.ButtonText = "1/2 Pt";
                                        btnPost3.ButtonType = "3,1/2";
                                        btnPost3.IsVisible = true;
                                        btnPost3.Opacity = 1;
                                        btnPost3.IsEnabled = true;
                                        value = Convert.ToDouble((PotVal) * 0.5);
                                        if (value < minValue)
                                        {
                                            btnPost3.Opacity = 0.5;
                                            btnPost3.IsEnabled = false;
                                        }
                                        else
                                        {
                                            if (value > maxValue)
                                            {
                                                btnPost3.Opacity = 0.5;
                                                btnPost3.IsEnabled = false;
                                            }
                                        }
                                        break;
                                    case "2/3 Pot":
                                        btnPost3.ButtonText = "2/3 Pt";
                                        btnPost3.ButtonType = "3,2/3";
                                        btnPost3.IsVisible = true;
                                        btnPost3.Opacity = 1;
                                        btnPost3.IsEnabled = true;
                                        value = Convert.ToDouble((PotVal) * 0.66);
                                        if (value < minValue)
                                        {
                                            btnPost3.Opacity = 0.5;
                                            btnPost3.IsEnabled = false;
                                        }
                                        else
                                        {
                                            if (value > maxValue)
                                            {
                                                btnPost3.Opacity = 0.5;
                                                btnPost3.IsEnabled = false;
                                            }
                                        }
                                        break;
                                    case "3/4 Pot":
                                        btnPost3.ButtonText = "3/4 Pt";
                                        btnPost3.ButtonType = "3,3/4";
                                        btnPost3.IsVisible = true;
                                        btnPost3.Opacity = 1;
                                        btnPost3.IsEnabled = true;
                                        value = Convert.ToDouble((PotVal) * 0.75);
                                        if (value < minValue)
                                        {
                                            btnPost3.Opacity = 0.5;
                                            btnPost3.IsEnabled = false;
                                        }
                                        else
                                        {
                                            if (value > maxValue)
                                            {
                                                btnPost3.Opacity = 0.5;
                                                btnPost3.IsEnabled = false;
                                            }
                                        }
                                        break;
                                    case "% of Pot":
                                        btnPost3.ButtonText = SettingsImplementationChanges.PostRange3 + "% Pt";
                                        btnPost3.ButtonType = "3,%";
                                        btnPost3.IsVisible = true;
                                        btnPost3.Opacity = 1;
                                        btnPost3.IsEnabled = true;
                                        float postvalue3 = Convert.ToSingle(SettingsImplementationChanges.PostRange3);
                                        value = Convert.ToDouble((PotVal) * (postvalue3 / 100));
                                        if (value < minValue)
                                        {
                                            btnPost3.Opacity = 0.5;
                                            btnPost3.IsEnabled = false;
                                        }
                                        else
                                        {
                                            if (value > maxValue)
                                            {
                                                btnPost3.Opacity = 0.5;
                                                btnPost3.IsEnabled = false;
                                            }
                                        }
                                        break;
                                }
                                // Slot 4 goes to btnPost2, just below the top button, using
                                // PostRange4 for the percentage.
                                switch (SettingsImplementationChanges.PostFlopBtn4)
                                {
                                    case "Disable":
                                        btnPost2.ButtonText = SettingsImplementationChanges.PostRange4 + " Pt";
                                        btnPost2.IsVisible = false;
                                        break;
                                    case "Min":
                                        btnPost2.ButtonText = "Min";
                                        btnPost2.ButtonType = "4,Min";
                                        btnPost2.IsVisible = true;
                                        break;
                                    case "1/2 Pot":
                                        btnPost2.ButtonText = "1/2 Pt";
                                        btnPost2.ButtonType = "4,1/2";
                                        btnPost2.IsVisible = true;
                                        btnPost2.Opacity = 1;
                                        btnPost2.IsEnabled = true;
                                        value = Convert.ToDouble((PotVal) * 0.5);
                                        if (value < minValue)
                                        {
                                            btnPost2.Opacity = 0.5;
                                            btnPost2.IsEnabled = false;
                                        }
                                        else
                                        {
                                            if (value > maxValue)
                                            {

                                                btnPost2.Opacity = 0.5;
                                                btnPost2.IsEnabled = false;
                                            }
                                        }


                                        break;
                                    case "2/3 Pot":
                                        btnPost2.ButtonText = "2/3 Pt";
                                        btnPost2.ButtonType = "4,2/3";
                                        btnPost2.IsVisible = true;
                                        btnPost2.Opacity = 1;
                                        btnPost2.IsEnabled = true;
                                        value = Convert.ToDouble((PotVal) * 0.66);
                                        if (value < minValue)
                                        {
                                            btnPost2.Opacity = 0.5;
                                            btnPost2.IsEnabled = false;
                                        }
                                        else
                                        {
                                            if (value > maxValue)
                                            {
                                                btnPost2.Opacity = 0.5;
                                                btnPost2.IsEnabled = false;
                                            }
                                        }
                                        break;
                                    case "3/4 Pot":
                                        btnPost2.ButtonText = "3/4 Pt";
                                        btnPost2.ButtonType = "4,3/4";
                                        btnPost2.IsVisible = true;
                                        btnPost2.Opacity = 1;
                                        btnPost2.IsEnabled = true;
                                        value = Convert.ToDouble((PotVal) * 0.75);
                                        if (value < minValue)
                                        {
                                            btnPost2.Opacity = 0.5;
                                            btnPost2.IsEnabled = false;
                                        }
                                        else
                                        {
                                            if (value > maxValue)
                                            {
                                                btnPost2.Opacity = 0.5;
                                                btnPost2.IsEnabled = false;
                                            }
                                        }
                                        break;
                                    case "% of Pot":
                                        btnPost2.ButtonText = SettingsImplementationChanges.PostRange4 + "% Pt";
                                        btnPost2.ButtonType = "4,%";
                                        btnPost2.IsVisible = true;
                                        btnPost2.Opacity = 1;
                                        btnPost2.IsEnabled = true;
                                        float postvalue4 = Convert.ToSingle(SettingsImplementationChanges.PostRange4);
                                        value = Convert.ToDouble((PotVal) * (postvalue4 / 100));
                                        if (value < minValue)
                                        {
                                            btnPost2.Opacity = 0.5;
                                            btnPost2.IsEnabled = false;
                                        }
                                        else
                                        {
                                            if (value > maxValue)
                                            {
                                                btnPost2.Opacity = 0.5;
                                                btnPost2.IsEnabled = false;
                                            }
                                        }
                                        break;
                                }
                            }
                            // Because ToggleItemTapped flips state, this opens the street's grid
                            // after ResetBetbar has closed both, but closes it again if that grid
                            // is still open from an earlier call.
                            ToggleItemTapped();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures inside the main-thread block are logged here, and the rest of
                        // the block is skipped, so later buttons can keep the previous turn's
                        // settings.
                        ModCommon.TraceLog("BetBarControl ChangeBetBarValues[INNER] : " + ex.Message);
                    }
                }
                );
            }
            catch (Exception ex)
            {
                // Catches only failures that happen before the block is queued, mainly from
                // parsing potValue and PlayerCredit.
                ModCommon.TraceLog("BetBarControl ChangeBetBarValues : " + ex.Message);
            }
        }
        #endregion
        #region Calculate BetAmount
        /// <summary>
        /// Turns a preset tap into a slider amount. The first argument is split at its comma into a
        /// slot number and a kind, the same form that ChangeBetBarValues writes into ButtonType,
        /// and the amount is worked out from the big blind or the pot. The amount is then clamped
        /// to the slider bounds, written to the lower thumb, and reported through
        /// OnBetbarValueChange. ButtonValue plays no part in the result.
        /// </summary>
        private void CalculateBetAmount(string ButtonType, double ButtonValue)
        {
            try
            {
                // Cleared so that code reading this flag can tell a button-driven amount from a
                // drag; the drag handler sets it back to true.
                AnimationCLS.ifBetBarThumbScrolled = false;
                // Starts at the cached minimum, so a kind that matches nothing leaves LowerValue
                // unchanged and the final branch reports the thumb's existing value.
                double value = minValue;
                if (Betbar_IsPreFlop)
                {
                    // A type with no comma, such as "AllIn" or "Disable", makes index 1 throw; the
                    // catch logs the error and no event is raised.
                    string[] strBtnArray = ButtonType.Split(',');
                    if (strBtnArray[1] == "BB")
                    {
                        if (strBtnArray[0] == "4")
                        {
                            // Slot 4 uses PreRange4; with BB 20 and PreRange4 "5" the thumb is set
                            // to 100.
                            value = Convert.ToDouble((BB) * Convert.ToSingle(SettingsImplementationChanges.PreRange4));
                            betbar.LowerValue = (float)value;
                        }
                        else if (strBtnArray[0] == "3")
                        {
                            value = Convert.ToDouble((BB) * Convert.ToSingle(SettingsImplementationChanges.PreRange3));
                            betbar.LowerValue = (float)value;
                        }
                        else if (strBtnArray[0] == "2")
                        {
                            value = Convert.ToDouble((BB) * Convert.ToSingle(SettingsImplementationChanges.PreRange2));
                            betbar.LowerValue = (float)value;
                        }
                        else if (strBtnArray[0] == "1")
                        {
                            value = Convert.ToDouble((BB) * Convert.ToSingle(SettingsImplementationChanges.PreRange1));
                            betbar.LowerValue = (float)value;
                        }

                    }
                    else if (strBtnArray[1] == "Min")
                    {
                        // "Min" reads the live slider minimum rather than the cached minValue.
                        value = betbar.MinimumValue;
                        betbar.LowerValue = (float)value;
                    }
                }
                else
                {
                    string[] strBtnArray = ButtonType.Split(',');
                    // These checks are separate ifs rather than else-ifs, but the kinds are
                    // distinct strings, so at most one of them sets the value.
                    if (strBtnArray[1] == "1/2")
                    {
                        value = Convert.ToDouble(PotVal * 0.5);
                        betbar.LowerValue = (float)value;
                    }
                    if (strBtnArray[1] == "2/3")
                    {
                        value = Convert.ToDouble(PotVal * 0.66);
                        betbar.LowerValue = (float)value;
                    }
                    if (strBtnArray[1] == "3/4")
                    {
                        value = Convert.ToDouble(PotVal * 0.75);
                        betbar.LowerValue = (float)value;
                    }
                    // The slot number picks the PostRange to use; an unknown slot leaves the
                    // percentage at 0, giving an amount of 0 that the clamp below raises to the
                    // minimum.
                    if (strBtnArray[1] == "%")
                    {
                        float postvalue = 0;
                        if (strBtnArray[0] == "4")
                        {
                            postvalue = Convert.ToSingle(SettingsImplementationChanges.PostRange4);
                        }
                        else if (strBtnArray[0] == "3")
                        {
                            postvalue = Convert.ToSingle(SettingsImplementationChanges.PostRange3);
                        }
                        else if (strBtnArray[0] == "2")
                        {
                            postvalue = Convert.ToSingle(SettingsImplementationChanges.PostRange2);
                        }
                        else if (strBtnArray[0] == "1")
                        {
                            postvalue = Convert.ToSingle(SettingsImplementationChanges.PostRange1);
                        }
                        // With PostRange3 "40" and a pot of 300 the thumb is set to 120.
                        value = Convert.ToDouble((PotVal) * (postvalue / 100));
                        betbar.LowerValue = (float)value;
                    }
                    if (strBtnArray[1] == "Min")
                    {
                        value = betbar.MinimumValue;
                        betbar.LowerValue = (float)value;
                    }
                }
                // Amounts outside the slider range are pulled back to the nearest bound before
                // reporting: with a range of 40 to 200, a "3/4" tap on a pot of 300 gives 225,
                // which is set to 200 and reported as 200.
                if (value < betbar.MinimumValue)
                {
                    value = Convert.ToDouble(betbar.MinimumValue);
                    betbar.LowerValue = (float)value;
                    OnBetbarValueChange(action, betbar.LowerValue);
                }
                else if (value > betbar.MaximumValue)
                {
                    value = Convert.ToDouble(betbar.MaximumValue);
                    betbar.LowerValue = (float)value;
                    OnBetbarValueChange(action, betbar.LowerValue);
                }
                else
                {
                    OnBetbarValueChange(action, betbar.LowerValue);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("BetBarControl CalculateBetAmount : " + ex.Message);
            }
        }

        /// <summary>
        /// Handles the top-row button in both grids: it moves the lower thumb to the slider maximum
        /// and reports it, with no clamping needed. The arguments play no part in the result.
        /// </summary>
        private void CalculateBetAmountForAllIn(string ButtonType, double ButtonValue)
        {
            try
            {
                AnimationCLS.ifBetBarThumbScrolled = false;
                // Uses the live slider maximum, which ChangeBetBarValues set from the last entry
                // of the action values.
                betbar.LowerValue = betbar.MaximumValue;

                OnBetbarValueChange(action, betbar.LowerValue);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("BetBarControl CalculateBetAmountForAllIn : " + ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// Forwards every lower-thumb change to OnBetbarValueChange with the current action string;
        /// the sender is cast to the slider type, which holds because the handler is only
        /// subscribed on betbar.
        /// </summary>
        private void CSTRangeSliderCommon_LowerValueChanged(object sender, EventArgs e)
        {
            try
            {
                CSTRangeSliderCommon range = (CSTRangeSliderCommon)sender;
                // Marks the change as thumb-driven, the opposite of the false value written by the
                // two tap handlers.
                AnimationCLS.ifBetBarThumbScrolled = true;
                OnBetbarValueChange(action, range.LowerValue);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("betbar CSTRangeSliderCommon_LowerValueChanged : " + ex.Message);
            }
        }

        #region Dispose
        /// <summary>
        /// The finalizer goes through the public Dispose, so the same disposed flag guards both
        /// paths.
        /// </summary>
        ~CSTGameTableBetBarControl()
        {
            Dispose();
        }

        /// <summary>
        /// Runs the dispose logic, then tells the garbage collector not to run the finalizer for
        /// this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Overridable so a subclass can add its own cleanup; the disposed flag makes any second
        /// call return at once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }
            if (disposing)
            {
                // Only the handle field is released; the child views and event subscriptions are
                // left as they are.
                handle.Dispose();
            }
            disposed = true;
        }
        #endregion

    }
}
