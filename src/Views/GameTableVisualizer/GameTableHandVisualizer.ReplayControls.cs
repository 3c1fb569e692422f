/*
 * Builds the hand visualizer's on-screen controls in code and handles their taps: a menu icon and
 * a close icon at the top of MainGridLayout, and a footer row of playback images for previous,
 * slower, stop, play/pause, replay, faster and next. Each control calls into
 * objGameTablesViewModel, which VisualizerDetails creates on first use and then reuses.
 * VisualizerDetails loads one HandVisualizerDataList entry into the page. It also makes the view
 * model the BindingContext, so the play image follows PlayImageBackground. Next and previous step
 * through ModCommon.ObjHandVisualizerList relative to the entry in objTable, and closing clears
 * that list.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelviVia.ViewModels.GameTableVisualizer;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.Views.GameTables;

namespace TelviVia.Views.GameTableVisualizer
{
    public partial class GameTableHandVisualizer : ContentPage
    {
        /// <summary>
        /// Expected to run once per page instance: each call subscribes the recognizers' Tapped
        /// events again and adds a further set of views to MainGridLayout.
        /// </summary>
        public void AddActionButtons()
        {
            // The same recognizer goes on both the 25x25 icon and the transparent 60x60 box below,
            // so a tap anywhere in the larger square opens the filter, not only a tap on the small
            // image.
            MenuIconRecognizer.Tapped += OnOpenVisualizerFilter;
            BoxView IconFilterBlock = new BoxView
            {
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                TranslationX = 0,
                TranslationY = 0,
                HeightRequest = 60,
                WidthRequest = 60
            };
            // Offsets scale with the display factors and round to one decimal; for example,
            // App.DisplayScaleX of 1.5 gives TranslationX = Math.Round(15.0, 1) = 15.0.
            IconMenu = new Image
            {
                Source = "icon_menu.png",
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                TranslationX = Math.Round(App.DisplayScaleX * 10f, 1),
                TranslationY = Math.Round(App.DisplayScaleY * 8f, 1),
                HeightRequest = 25,
                WidthRequest = 25
            };
            IconMenu.GestureRecognizers.Add(MenuIconRecognizer);
            Grid.SetRow(IconMenu, 0);
            Grid.SetRowSpan(IconMenu, 2);
            Grid.SetColumn(IconMenu, 0);
            MainGridLayout.Children.Add(IconMenu);
            // The box is added after the icon in the same cell, so it is drawn on top. Because it
            // carries the same recognizer, covering the icon does not change what a tap does.
            IconFilterBlock.GestureRecognizers.Add(MenuIconRecognizer);
            Grid.SetRow(IconFilterBlock, 0);
            Grid.SetRowSpan(IconFilterBlock, 2);
            Grid.SetColumn(IconFilterBlock, 0);
            MainGridLayout.Children.Add(IconFilterBlock);

            // Mirrors the menu icon on the opposite edge: LayoutOptions.End with a negative
            // TranslationX pulls the close image inward from the right, and a 60x60 transparent
            // box again widens the tappable area.
            CloseIconRecognizer.Tapped += OnCloseVisualizer;
            BoxView IconCloseBlock = new BoxView
            {
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End,
                TranslationX = 0,
                TranslationY = 0,
                HeightRequest = 60,
                WidthRequest = 60
            };
            IconClose = new Image
            {
                Source = "IconCross_TableTab.png",
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End,
                TranslationX = Math.Round(App.DisplayScaleX * -10f, 1),
                TranslationY = Math.Round(App.DisplayScaleY * 6f, 1),
                HeightRequest = 35,
                WidthRequest = 35
            };
            IconClose.GestureRecognizers.Add(CloseIconRecognizer);
            Grid.SetRow(IconClose, 0);
            Grid.SetRowSpan(IconClose, 2);
            Grid.SetColumn(IconClose, 0);
            MainGridLayout.Children.Add(IconClose);
            IconCloseBlock.GestureRecognizers.Add(CloseIconRecognizer);
            Grid.SetRow(IconCloseBlock, 0);
            Grid.SetRowSpan(IconCloseBlock, 2);
            Grid.SetColumn(IconCloseBlock, 0);
            MainGridLayout.Children.Add(IconCloseBlock);


            // Star weights in each direction add up to 100, so each row and column gets that
            // percentage of the footer. Rows are 10/1/88/1 and columns
            // 5.4/1/11/11/11/21/11/11/11/1/5.6. The seven buttons sit in row 2, the 88% band, in
            // columns 2 to 8, and the wider 21% column 5 holds the 80-wide play image.
            var FooterDetails = new Grid
            {
                ColumnSpacing = 0.0,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(10, GridUnitType.Star) }, //1
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }, //2
                    new RowDefinition { Height = new GridLength(88, GridUnitType.Star) }, //3
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }//4
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(5.4, GridUnitType.Star) },//1 - BLANK SPACE
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },//2
                    new ColumnDefinition { Width = new GridLength(11, GridUnitType.Star) },//3
                    new ColumnDefinition { Width = new GridLength(11, GridUnitType.Star) },//4
                    new ColumnDefinition { Width = new GridLength(11, GridUnitType.Star) },//5
                    new ColumnDefinition { Width = new GridLength(21, GridUnitType.Star) },//6
                    new ColumnDefinition { Width = new GridLength(11, GridUnitType.Star) },//7
                    new ColumnDefinition { Width = new GridLength(11, GridUnitType.Star) },//8
                    new ColumnDefinition { Width = new GridLength(11, GridUnitType.Star) },//9
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },//10
                    new ColumnDefinition { Width = new GridLength(5.6, GridUnitType.Star) },//11 - BLANK SPACE
                },
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = 0.0
            };
            lblVisualizerSpeed = new Label
            {
                BackgroundColor = Color.Red,
                TextColor = Color.Green,
                FontSize = 12,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Text = "0x"
            };
            Image IconBackground = new Image()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Source = "Visualizer_Background.png",
                Aspect = Aspect.Fill,
                Margin = new Thickness(-2, 0, 0, 0)
            };
            // Children.Add takes column then row, so the background starts at column 1, row 1. It
            // spans columns 1 to 9 and rows 1 to 3, leaving the outer blank columns and the top
            // 10% row uncovered.
            FooterDetails.Children.Add(IconBackground, 1, 1);
            Grid.SetColumnSpan(IconBackground, 9);
            Grid.SetRowSpan(IconBackground, 3);

            PreviousRecognizer.Tapped += BtnPrevious_Clicked;
            BtnPrevious = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = "Visualizer_Previous.png",
                Aspect = Aspect.Fill,
                HeightRequest = 40,
                WidthRequest = 40
            };
            BtnPrevious.GestureRecognizers.Add(PreviousRecognizer);
            FooterDetails.Children.Add(BtnPrevious, 2, 2);

            BackwardRecognizer.Tapped += BtnBackward_Clicked;
            BtnBackward = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = "Visualizer_Slow.png",
                Aspect = Aspect.Fill,
                HeightRequest = 40,
                WidthRequest = 40
            };
            BtnBackward.GestureRecognizers.Add(BackwardRecognizer);
            FooterDetails.Children.Add(BtnBackward, 3, 2);

            StopRecognizer.Tapped += BtnStop_Clicked;
            BtnStop = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = "Visualizer_Stop.png",
                Aspect = Aspect.Fill,
                HeightRequest = 40,
                WidthRequest = 40
            };
            BtnStop.GestureRecognizers.Add(StopRecognizer);
            FooterDetails.Children.Add(BtnStop, 4, 2);

            PlayRecognizer.Tapped += BtnPlay_Clicked;
            BtnPlay = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.Fill,
                HeightRequest = 40,
                WidthRequest = 80
            };
            // No fixed Source is set. The image comes from PlayImageBackground on the
            // BindingContext, which VisualizerDetails sets to the view model, so the play, stop
            // and replay handlers swap this icon by assigning that property.
            BtnPlay.SetBinding(Image.SourceProperty, new Binding("PlayImageBackground", mode: BindingMode.Default));
            BtnPlay.GestureRecognizers.Add(PlayRecognizer);
            FooterDetails.Children.Add(BtnPlay, 5, 2);

            ReplayRecognizer.Tapped += BtnReplay_Clicked;
            BtnReplay = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = "Visualizer_Replay.png",
                Aspect = Aspect.Fill,
                HeightRequest = 40,
                WidthRequest = 40
            };
            BtnReplay.GestureRecognizers.Add(ReplayRecognizer);
            FooterDetails.Children.Add(BtnReplay, 6, 2);

            ForwardRecognizer.Tapped += BtnForward_Clicked;
            BtnForward = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = "Visualizer_Fast.png",
                Aspect = Aspect.Fill,
                HeightRequest = 40,
                WidthRequest = 40
            };
            BtnForward.GestureRecognizers.Add(ForwardRecognizer);
            FooterDetails.Children.Add(BtnForward, 7, 2);

            NextRecognizer.Tapped += BtnNext_Clicked;
            BtnNext = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = "Visualizer_Next.png",
                Aspect = Aspect.Fill,
                HeightRequest = 40,
                WidthRequest = 40
            };
            BtnNext.GestureRecognizers.Add(NextRecognizer);
            FooterDetails.Children.Add(BtnNext, 8, 2);
            // The whole footer goes into row 1 of MainGridLayout, while the top icons take rows 0
            // to 1 through their RowSpan of 2.
            Grid.SetRow(FooterDetails, 1);
            Grid.SetColumn(FooterDetails, 0);
            MainGridLayout.Children.Add(FooterDetails);
        }

        /// <summary>
        /// Hands are ordered so that "next" is the list entry before the current one; see
        /// GetNextHandNumber.
        /// </summary>
        private void BtnNext_Clicked(object sender, EventArgs e)
        {
            GetNextHandNumber();
        }

        private void BtnPrevious_Clicked(object sender, EventArgs e)
        {
            GetPreviousHandNumber();
        }

        /// <summary>
        /// Speed moves in steps of 2 and forward is accepted only below 4, so from 0 the sequence
        /// is 2, then 4. Reaching 4 dims this button to 0.5, and any value still below 4 restores
        /// the slower button to full opacity. Example: at 2, a tap gives 4, the label reads "4x",
        /// and this button dims.
        /// </summary>
        private void BtnForward_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (objGameTablesViewModel.VisualizerSpeed < 4)
                {
                    objGameTablesViewModel.VisualizerSpeed = objGameTablesViewModel.VisualizerSpeed + 2;
                    // When the new speed is exactly 0, the label is not rewritten and keeps its
                    // previous text.
                    if (objGameTablesViewModel.VisualizerSpeed != 0)
                    {
                        lblVisualizerSpeed.Text = objGameTablesViewModel.VisualizerSpeed + "x";
                    }
                    if (objGameTablesViewModel.VisualizerSpeed < 4)
                    {
                        BtnBackward.Opacity = 1;
                    }
                    else
                    {
                        BtnForward.Opacity = 0.5;
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Mirror of BtnForward_Clicked toward -4. Example: from 0 a tap gives -2 and the label
        /// reads "-2x". Another tap gives -4, which dims this button. Any result above -4 restores
        /// the faster button's opacity.
        /// </summary>
        private void BtnBackward_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (objGameTablesViewModel.VisualizerSpeed > -4)
                {
                    objGameTablesViewModel.VisualizerSpeed = objGameTablesViewModel.VisualizerSpeed - 2;
                    if (objGameTablesViewModel.VisualizerSpeed != 0)
                    {
                        lblVisualizerSpeed.Text = objGameTablesViewModel.VisualizerSpeed + "x";
                    }
                    if (objGameTablesViewModel.VisualizerSpeed > -4)
                    {
                        BtnForward.Opacity = 1;
                    }
                    else
                    {
                        BtnBackward.Opacity = 0.5;
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Stops playback in the view model, then marks it not running so the next play tap takes
        /// the start branch of BtnPlay_Clicked. The bound icon switches to the play image.
        /// </summary>
        private void BtnStop_Clicked(object sender, EventArgs e)
        {
            try
            {
                objGameTablesViewModel.StopVisualizer();
                objGameTablesViewModel.IsRunning = false;
                objGameTablesViewModel.PlayImageBackground = "Visualizer_Play.png";
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Restarts through the view model and clears IsRunning. It sets the icon to the pause
        /// image regardless.
        /// </summary>
        private void BtnReplay_Clicked(object sender, EventArgs e)
        {
            try
            {
                objGameTablesViewModel.ReplayVisualizer();
                objGameTablesViewModel.IsRunning = false;
                objGameTablesViewModel.PlayImageBackground = "Visualizer_Pause.png";
            }
            catch (Exception) { }
        }

        /// <summary>
        /// IsRunning picks the branch, so one button toggles between starting and pausing. The
        /// button is disabled while the branch runs. CallCommandAsync is called without await, so
        /// re-enabling follows straight after the call returns rather than after playback ends.
        /// </summary>
        private void BtnPlay_Clicked(object sender, EventArgs e)
        {
            try
            {
                BtnPlay.IsEnabled = false;
                if (!objGameTablesViewModel.IsRunning)
                {
                    // IsHandPaused is cleared before CallCommandAsync is called, so playback is
                    // not treated as paused when it starts.
                    objGameTablesViewModel.IsHandPaused = false;
                    objGameTablesViewModel.CallCommandAsync();
                    objGameTablesViewModel.IsRunning = true;
                    objGameTablesViewModel.PlayImageBackground = "Visualizer_Pause.png";
                }
                else
                {
                    objGameTablesViewModel.PauseVisualizer();
                    objGameTablesViewModel.IsRunning = false;
                    objGameTablesViewModel.PlayImageBackground = "Visualizer_Play.png";
                }
                BtnPlay.IsEnabled = true;
            }
            catch (Exception)
            {
            }
        }



        /// <summary>
        /// Sends the CLEARDETAILS command through the current table object with 0 as its first
        /// argument. When objBaseGameTable is still null, the null-conditional call does nothing.
        /// </summary>
        public void ClearSeatControls()
        {
            try
            {
                objBaseGameTable?.NotifyPlayerControl(0, "CLEARDETAILS", new string[] { "CLEARDETAILS" });
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Both branches send the same message from the current App. Only the single payload string
        /// differs: "0" when VisualizerOpenFromTable is false and "2" when it is true.
        /// </summary>
        public void OnOpenVisualizerFilter(object sender, EventArgs e)
        {
            try
            {
                if (!VisualizerOpenFromTable)
                {
                    MessagingCenter.Send((App)Application.Current, "OPENVISUALIZERFILTER", new string[] { "0" });
                }
                else
                {
                    MessagingCenter.Send((App)Application.Current, "OPENVISUALIZERFILTER", new string[] { "2" });
                }
            }
            catch (Exception E)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer-OnOpenVisualizerFilter " + E.Message);
            }
        }

        /// <summary>
        /// Order matters here: the view model resets, then the shared hand list is emptied, then
        /// the modal page is popped without animation. After this, next and previous find no
        /// entries until the list is filled again.
        /// </summary>
        public void OnCloseVisualizer(object sender, EventArgs e)
        {
            try
            {
                objGameTablesViewModel.LoadDefaults();
                ModCommon.ObjHandVisualizerList.Clear();
                Navigation.PopModalAsync(false);
            }
            catch (Exception E)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer-OnCloseVisualizer " + E.Message);
            }
        }

        /// <summary>
        /// Loads one hand entry into the page. Because this is async void, callers such as
        /// GetNextHandNumber do not wait for it. Any exception, including a failed Convert.ToInt32
        /// on tableid, is swallowed by the catch, and the steps after the failing one are skipped.
        /// </summary>
        public async void VisualizerDetails(HandVisualizerDataList TableData)
        {
            try
            {
                objTable = TableData;
                SetGameType();
                SetGameTypeToPlayerControl();
                // Three separate BaseGameTable instances are built from the same table id and name
                // and replace the previous ones on every call, so handlers that use them see the
                // new table.
                objBaseGameTable = new BaseGameTable(Convert.ToInt32(objTable.tableid), Convert.ToString(objTable.TableName));
                objBaseGameTableAllCommandAction = new BaseGameTable(Convert.ToInt32(objTable.tableid), Convert.ToString(objTable.TableName));
                objBaseGamePlayerAllCommandAction = new BaseGameTable(Convert.ToInt32(objTable.tableid), Convert.ToString(objTable.TableName));
                // The view model is created and its four update events subscribed only on the
                // first call. Later calls reuse it, so handlers are not subscribed twice. IsExist
                // records which path was taken for the reload step below.
                if (objGameTablesViewModel == null)
                {
                    IsExist = false;
                    objGameTablesViewModel = new GameTableVisualizerViewModel(objTable);
                    objGameTablesViewModel.UpdateGameTable += async obj => await ObjGameTablesViewModel_UpdateGameTable(obj);
                    objGameTablesViewModel.UpdateGameTableMove += async obj => await ObjGameTablesViewModel_UpdateGameTableMove(obj);
                    objGameTablesViewModel.UpdateGameTableAllCommands += async obj => await ObjBaseGameTableAllCommandAction_UpdatePlayerControl(obj);
                    objGameTablesViewModel.UpdateGameTablePlayerCommands += async obj => await ObjBaseGamePlayerAllCommandAction_UpdatePlayerControl(obj);
                }
                else
                {
                    IsExist = true;
                }
                objGameTablesViewModel.IsRunning = false;
                SetTableTheme();
                PlayersServerActions();
                // Only a reused view model is cleared and reloaded here: seats and table are reset
                // without animation, then LoadViewModel is awaited with the new entry. On first
                // creation no LoadViewModel call is made in this method.
                if (IsExist)
                {
                    objGameTablesViewModel.IsClearTableWithAnimation = false;
                    ClearSeatControls();
                    OnSetClearTableAction();
                    await objGameTablesViewModel.LoadViewModel(objTable);
                }
                objGameTablesViewModel.SetAnimationDuration(false);
                if (IsTourney)
                {
                    objBaseGameTable?.NotifyPlayerControl(0, "TOURNAMENTSTRINGFORMAT", new string[] { "TOURNAMENTSTRINGFORMAT" });
                }
                // Set last, after loading, so bindings such as the play image's Source attach to
                // the prepared view model.
                BindingContext = objGameTablesViewModel;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Moves to the entry one position before objTable in ModCommon.ObjHandVisualizerList. For
        /// example, current at index 3 loads index 2. At index 0 the target is -1 and the toast is
        /// shown. If IndexOf reports -1 for an entry not in the list, the target is -2 and the
        /// toast is shown as well.
        /// </summary>
        public void GetNextHandNumber()
        {
            try
            {
                bool isExit = false;
                if (ModCommon.ObjHandVisualizerList.Count > 0)
                {
                    int index = ModCommon.ObjHandVisualizerList.IndexOf(objTable);
                    index = index - 1;
                    if (index >= 0 && ModCommon.ObjHandVisualizerList.Count > index)
                    {
                        isExit = true;
                        VisualizerDetails(ModCommon.ObjHandVisualizerList[index]);
                    }
                }
                if (!isExit)
                {
                    CustomToast.ShortMessage("No Hand found!!");
                }
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer GetNextHandNumber" + Ex.Message);
            }
        }

        /// <summary>
        /// Moves to the entry one position after objTable. For example, current at index 2 in a
        /// list of 5 loads index 3, and the last entry gives an index equal to Count, so the toast
        /// is shown. If IndexOf reports -1, the target becomes 0 and the first entry loads.
        /// </summary>
        public void GetPreviousHandNumber()
        {
            try
            {
                bool isExit = false;
                if (ModCommon.ObjHandVisualizerList.Count > 0)
                {
                    int index = ModCommon.ObjHandVisualizerList.IndexOf(objTable);
                    index = index + 1;
                    if (index >= 0 && ModCommon.ObjHandVisualizerList.Count > index)
                    {
                        isExit = true;
                        VisualizerDetails(ModCommon.ObjHandVisualizerList[index]);
                    }
                }
                if (!isExit)
                {
                    CustomToast.ShortMessage("No Hand found!!");
                }
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer GetNextHandNumber" + Ex.Message);
            }
        }
        void Gesture_PanUpdated(object sender, PanUpdatedEventArgs e)
        {

        }
    }
}
