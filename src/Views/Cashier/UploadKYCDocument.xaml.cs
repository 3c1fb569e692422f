/*
 * Shows a popup where a player picks two scanned identity images, enters PAN, Aadhaar and name
 * details, and submits them through a CashierViewModel. The layout is built in code by
 * InitializeComponent and bound to that view model, which the constructor creates and sets as the
 * BindingContext. Text-changed handlers trim the bound view-model strings after each edit, and the
 * image pickers write the chosen file path to both the Image control and the view model.
 * Submitting picks an insert or update operation from the incoming KYC status, and the view
 * model's Success event raises PopupClose and pops the popup.
 */
using Plugin.Media;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using TelviVia.LanguageHelpers;
using TelviVia.NativeControls;
using TelviVia.UtilityClasses;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.RegularExpressions;
using TelviVia.ViewModels.Cashier;
using TelviVia.Views.CocossharpGameTable.POPUPPAGES;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UploadKYCDocument : PopupPage
    {
        /// <summary>
        /// Raised only from OnSuccesfullyUpload, before the popup is popped, so subscribers run
        /// while the page is still on the popup stack.
        /// </summary>
        public event PopupCloseDelegate PopupClose;

        /// <summary>
        /// Serves as the BindingContext for every binding in the layout; the handlers below edit
        /// its properties instead of the Entry text.
        /// </summary>
        private CashierViewModel vm = new TelviVia.ViewModels.Cashier. CashierViewModel();
        /// <summary>
        /// Keeps the last size ratio formatted by GetFileSize.
        /// </summary>
        private string size;
        /// <summary>
        /// Matches one or more ASCII letters only, so an empty string does not match.
        /// </summary>
        Regex RegexAcctName = new Regex("^[a-zA-Z]+$");
        /// <summary>
        /// One mebibyte, 1,048,576 bytes, used as the unit for GetFileSize.
        /// </summary>
        double MaxLength = (1024 * 1024) * 1.0;
        /// <summary>
        /// The view-model values are set before InitializeComponent, so the bindings created there
        /// pick them up. Handlers are attached afterwards because the Entry fields are null until
        /// InitializeComponent assigns them.
        /// </summary>
        public UploadKYCDocument(dynamic DocStatus)
        {
            vm.PANCardNumber = "";
            vm.KYCStatus = DocStatus;
            this.BindingContext =  vm ;
            InitializeComponent();
            lblPanNo.TextChanged += PanNumber_TextChanged;
            lblAdharNo.TextChanged += AdharNumber_TextChanged;
            vm.Success += () => {
                OnSuccesfullyUpload();
            };

            txt_FirstName.TextChanged += txtFirstName_TextChanged;
            txt_LastName.TextChanged += txtLastName_TextChanged;
        }


        protected override void OnAppearing()
        {
            // Rebuilds the note on every appearance and hands it to the label through the KYCNote
            // binding.
            base.OnAppearing();
            //Set Rules For KYC
            string note = "Player FirstName and LastName should match with Pan Card details.\n";
            note += "PAN must match the PAN linked to Bank account.\n";
            note += "Please upload valid KYC document(s) to process your withdrawal request.\n";
            note += "1.File1 : Scanned copy of Pan Card.\n";
            note += "2.File2 : Scanned copy of Aadhar Card.\n";
            note += "3.Scanned file valid extensions are .jpg and .png\n";
            note += "4.Scanned file size must be less than 2MB.";
            vm.KYCNote = note;
        }

        private void OnSuccesfullyUpload()
        {
            try
            {
                // The event is raised before popping, and an exception from a subscriber skips the
                // pop and is only logged.
                PopupClose?.Invoke();
                OnClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier UploadKYCDocument -OnClosePopup " + ex.Message.ToString());
            }
        }

        private void OnClosePopup()
        {
            try
            {
                // Pops only when a popup is on the stack; PopAsync is not awaited, so this returns
                // before the close animation ends.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier UploadKYCDocument -OnClosePopup " + ex.Message.ToString());
            }
        }

        public void OnDelete1Click(object sender, EventArgs args)
        {
            try
            {
                // Puts the placeholder image back and clears the stored path. Array.Clear zeroes
                // the bytes but keeps the array and its length.
                KYCDocument1.Source = "AddFiles";
                vm.Doc1Path = "";
                if (vm.ImageArray != null)
                {
                    Array.Clear(vm.ImageArray, 0, vm.ImageArray.Length);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier UploadKYCDocument - OnDelete1Click " + ex.Message.ToString());
            }
        }
        public void OnDelete2Click(object sender, EventArgs args)
        {
            try
            {
                KYCDocument2.Source = "AddFiles";
                vm.Doc2Path = "";
                if (vm.ImageArray1 != null)
                {
                    Array.Clear(vm.ImageArray1, 0, vm.ImageArray1.Length);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier UploadKYCDocument -OnDelete2Click " + ex.Message.ToString());
            }
        }
        private void PanNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Setting the bound property replaces the entry text, so the field is held at 10
                // characters; "ABCDE1234FX" becomes "ABCDE1234F". If PANCardNumber is null, Length
                // throws and the error is only logged.
                if (vm.PANCardNumber.Length > 10)
                {
                    vm.PANCardNumber = vm.PANCardNumber.Remove(10);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier UploadKYCDocument -PanNumber_TextChanged " + ex.Message.ToString());
            }
        }
        private void AdharNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Same trimming to 12 characters; AdharCardNumber is not set in the constructor,
                // so a null value throws here and is logged.
                if (vm.AdharCardNumber.Length > 12)
                {
                    vm.AdharCardNumber = vm.AdharCardNumber.Remove(12);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier UploadKYCDocument -AdharNumber_TextChanged " + ex.Message.ToString());
            }
        }
        async public void OnSubmitButton(object sender, EventArgs args)
        {
            try
            {
                // KYCStatus is dynamic, so these comparisons are resolved at run time; "NS" or an
                // empty status selects Insert and any other value selects Update.
                if (vm.KYCStatus == "NS"|| vm.KYCStatus == "")
                {
                    vm._OperationType = "Insert";
                }
                else
                {
                    vm._OperationType = "Update";
                }
                
                // The method is async void, so any exception from the save must be caught here or
                // it would escape to the UI thread.
                await vm.SaveKycDocument();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier UploadKYCDocument -OnSubmitButton " + ex.Message.ToString());
            }
        }
        public void OnBtnClosePopup(object sender, EventArgs args)
        {
            OnClosePopup();
        }

        public void OnImageClick(object sender, EventArgs args)
        {
            try
            {
                // The callback updates the Image control and the view model, so it is marshalled
                // onto the main thread first.
                new ImageCropper()
                {

                    AspectRatioX = 0,
                    AspectRatioY = 0,

                    Success = (imageFile) =>
                   {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            KYCDocument1.Source = imageFile;
                            vm.Doc1Path = imageFile;
                            LoadKYCDocument1(imageFile);
                        });
                   }
                }.Show(this);

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier UploadKYCDocument -OnImageClick " + ex.Message.ToString());
            }
        }

        public void OnKYCDocument2(object sender, EventArgs args)
        {
            try
            {
                // Same flow as OnImageClick, but it fills the second image slot and Doc2Path.
                new ImageCropper()
                {

                    AspectRatioX = 0,
                    AspectRatioY = 0,

                    Success = (imageFile) =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            KYCDocument2.Source = imageFile;
                            vm.Doc2Path = imageFile;
                            LoadKYCDocument2(imageFile);
                        });
                    }
                }.Show(this);

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier UploadKYCDocument -OnKYCDocument2 " + ex.Message.ToString());
            }
        }
        public bool GetFileSize(double legnth)
        {
            bool status = true;
            try
            {
                // Sizes under MaxLength pass at once. Otherwise the ratio is formatted to two
                // decimals and parsed back: 3,670,016 bytes gives "3.5", which is above 3.0, so a
                // toast is shown and false is returned, while 2.5 MiB passes.
                if (legnth >= MaxLength)
                {
                    size = string.Format("{0:##.##}", (legnth / MaxLength));
                    if (Convert.ToDouble(size) > 3.0)
                    {
                        status = false;
                        CustomToast.ShortMessage("Please Select Document less than 2 MB");
                    }
                }
            }

            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-CheckAddBankValidation " + ex.Message.ToString());
            }
            return status;
        }
        private void txtFirstName_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Past 30 characters the text is cut to 30. Otherwise a non-empty value that fails
                // the letters-only pattern loses its last character: "Ann1" becomes "Ann". The
                // length test stops Remove(-1) on an empty string, which also fails the pattern.
                if (vm.PlayerFirstName.Length > 30)
                {
                    vm.PlayerFirstName = vm.PlayerFirstName.Remove(30);
                }
                else if (!RegexAcctName.IsMatch(vm.PlayerFirstName) && vm.PlayerFirstName.Length-1>=0)
                {
                    vm.PlayerFirstName = vm.PlayerFirstName.Remove(vm.PlayerFirstName.Length - 1);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error UploadKYCDocument-txtFirstName_TextChanged " + ex.Message.ToString());
            }
        }
        private void txtLastName_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Same rules as the first-name handler, applied to PlayerLastName.
                if (vm.PlayerLastName.Length > 30)
                {
                    vm.PlayerLastName = vm.PlayerLastName.Remove(30);
                }
                else if (!RegexAcctName.IsMatch(vm.PlayerLastName) && vm.PlayerLastName.Length-1>=0)
                {
                    vm.PlayerLastName = vm.PlayerLastName.Remove(vm.PlayerLastName.Length - 1);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error UploadKYCDocument-txtLastName_TextChanged " + ex.Message.ToString());
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // Clears the popup's content before returning false.
            this.Content = null;
            //For Prevent Back Button
            return false;
        }

        #region Layout (moved from UploadKYCDocument.DirectUpload.cs)
        /// <summary>
        /// Assigned only in InitializeComponent and null before it runs, which is why the
        /// constructor wires events after that call.
        /// </summary>
        private Grid MainGrid;
        private Label lblKycPopup;
        private Image ImgClosePopup;
        private Image KYCDocument1;
        private Image KYCDocument2;
        private NativeEntry lblPanNo;
        private NativeEntry lblAdharNo;
        private NativeEntry txt_FirstName;
        private NativeEntry txt_LastName;
        private Image SubmitButton;
        private Label LblSubmitButton;
        private Label KycNote1;
        private ActivityIndicator LoginPageLoder;

        /// <summary>
        /// The outer grid uses star rows and columns of 8/84/8 and 2/96/2, so the popup fills the
        /// middle cell. IsEnabled on popupGrid is bound through the inverse converter to
        /// IsShowLoadrPage, which turns the form off while the spinner, in the same row, runs. In
        /// formGrid, row 0 holds the images, row 1 the captions and delete icons, rows 3 to 6 the
        /// entries, row 7 submit, and rows 8 and 9 the note. Both the submit image and its overlaid
        /// label call OnSubmitButton.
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

            Resources = new ResourceDictionary();
            Resources.Add("ObjBoolConvert", new InverseBooleanConverter());

            var mainLayout = new RelativeLayout();

            MainGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(96, GridUnitType.Star) });
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(84, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });

            var popupBackground = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = 5
            };
            Grid.SetRow(popupBackground, 1);
            Grid.SetColumn(popupBackground, 1);
            popupBackground.SetDynamicResource(VisualElement.StyleProperty, "CashierCommonPopupStyle");
            MainGrid.Children.Add(popupBackground);

            var popupGrid = new Grid { RowSpacing = 0, Padding = new Thickness(0) };
            Grid.SetRow(popupGrid, 1);
            Grid.SetColumn(popupGrid, 1);
            popupGrid.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsShowLoadrPage", converter: (IValueConverter)Resources["ObjBoolConvert"]));
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });

            var headerBackground = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromRgb(171, 170, 169),
                BorderColor = Color.FromRgb(171, 170, 169),
                BorderThickness = 2,
                CornerRadius = 0,
                Margin = new Thickness(2, 2, 2, 0)
            };
            Grid.SetRow(headerBackground, 0);
            Grid.SetColumn(headerBackground, 0);
            popupGrid.Children.Add(headerBackground);

            lblKycPopup = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                Text = Translate("lblKycPopup"),
                FontSize = 22
            };
            Grid.SetRow(lblKycPopup, 0);
            Grid.SetColumn(lblKycPopup, 0);
            popupGrid.Children.Add(lblKycPopup);

            ImgClosePopup = new Image
            {
                WidthRequest = 32,
                HeightRequest = 32,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(5)
            };
            Grid.SetRow(ImgClosePopup, 0);
            Grid.SetColumn(ImgClosePopup, 0);
            ImgClosePopup.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.IconCircle_PopupPageClose));
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += OnBtnClosePopup;
            ImgClosePopup.GestureRecognizers.Add(closeTap);
            popupGrid.Children.Add(ImgClosePopup);

            var formGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(5, 5, 5, 10),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent
            };
            Grid.SetRow(formGrid, 1);
            Grid.SetColumn(formGrid, 0);
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(120) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(55) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(55) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(55) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(55) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(110) });
            formGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });
            formGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            formGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });
            formGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });

            KYCDocument1 = new Image
            {
                Aspect = Aspect.Fill,
                Source = "AddFiles",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 120,
                WidthRequest = 120,
                Margin = new Thickness(0, 0, 5, 0)
            };
            Grid.SetRow(KYCDocument1, 0);
            Grid.SetColumn(KYCDocument1, 0);
            Grid.SetColumnSpan(KYCDocument1, 2);
            var document1Tap = new TapGestureRecognizer();
            document1Tap.Tapped += OnImageClick;
            KYCDocument1.GestureRecognizers.Add(document1Tap);
            formGrid.Children.Add(KYCDocument1);

            var document1Label = new Label
            {
                FontSize = 14,
                Text = "Pan Card",
                LineBreakMode = LineBreakMode.NoWrap,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(5)
            };
            Grid.SetRow(document1Label, 1);
            Grid.SetColumn(document1Label, 0);
            Grid.SetColumnSpan(document1Label, 2);
            formGrid.Children.Add(document1Label);

            var delete1Image = new Image
            {
                Source = "delete",
                HeightRequest = 30,
                WidthRequest = 30,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetRow(delete1Image, 1);
            Grid.SetColumn(delete1Image, 1);
            var delete1Tap = new TapGestureRecognizer();
            delete1Tap.Tapped += OnDelete1Click;
            delete1Image.GestureRecognizers.Add(delete1Tap);
            formGrid.Children.Add(delete1Image);

            KYCDocument2 = new Image
            {
                Aspect = Aspect.Fill,
                Source = "AddFiles",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 120,
                WidthRequest = 120,
                Margin = new Thickness(5, 0, 0, 0)
            };
            Grid.SetRow(KYCDocument2, 0);
            Grid.SetColumn(KYCDocument2, 2);
            Grid.SetColumnSpan(KYCDocument2, 2);
            var document2Tap = new TapGestureRecognizer();
            document2Tap.Tapped += OnKYCDocument2;
            KYCDocument2.GestureRecognizers.Add(document2Tap);
            formGrid.Children.Add(KYCDocument2);

            var document2Label = new Label
            {
                FontSize = 14,
                Text = "Aadhar Card",
                LineBreakMode = LineBreakMode.NoWrap,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(5)
            };
            Grid.SetRow(document2Label, 1);
            Grid.SetColumn(document2Label, 2);
            Grid.SetColumnSpan(document2Label, 2);
            formGrid.Children.Add(document2Label);

            var delete2Image = new Image
            {
                Source = "delete",
                HeightRequest = 30,
                WidthRequest = 30,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetRow(delete2Image, 1);
            Grid.SetColumn(delete2Image, 3);
            var delete2Tap = new TapGestureRecognizer();
            delete2Tap.Tapped += OnDelete2Click;
            delete2Image.GestureRecognizers.Add(delete2Tap);
            formGrid.Children.Add(delete2Image);

            lblPanNo = new NativeEntry
            {
                IsShowBGC = true,
                Placeholder = Translate("lblPanNo"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 16,
                TextColor = Color.Black,
                IsBorderless = true,
                Margin = new Thickness(10, 0, 10, 0)
            };
            Grid.SetRow(lblPanNo, 3);
            Grid.SetColumn(lblPanNo, 0);
            Grid.SetColumnSpan(lblPanNo, 4);
            lblPanNo.SetBinding(Entry.TextProperty, new Binding("PANCardNumber"));
            lblPanNo.SetDynamicResource(VisualElement.StyleProperty, "CommonEntryPlaceholder");
            formGrid.Children.Add(lblPanNo);

            lblAdharNo = new NativeEntry
            {
                IsShowBGC = true,
                Placeholder = Translate("lblAdharNo"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 16,
                TextColor = Color.Black,
                IsBorderless = true,
                Margin = new Thickness(10, 0, 10, 0)
            };
            Grid.SetRow(lblAdharNo, 4);
            Grid.SetColumn(lblAdharNo, 0);
            Grid.SetColumnSpan(lblAdharNo, 4);
            lblAdharNo.SetBinding(Entry.TextProperty, new Binding("AdharCardNumber"));
            lblAdharNo.SetDynamicResource(VisualElement.StyleProperty, "CommonEntryPlaceholder");
            lblAdharNo.SetValue(NativeEntry.IsOnlyNumbersProperty, true);
            formGrid.Children.Add(lblAdharNo);

            txt_FirstName = new NativeEntry
            {
                IsShowBGC = true,
                Placeholder = Translate("lblFirstName"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 16,
                TextColor = Color.Black,
                IsBorderless = true,
                Margin = new Thickness(10, 0, 10, 0)
            };
            Grid.SetRow(txt_FirstName, 5);
            Grid.SetColumn(txt_FirstName, 0);
            Grid.SetColumnSpan(txt_FirstName, 4);
            txt_FirstName.SetBinding(Entry.TextProperty, new Binding("PlayerFirstName"));
            txt_FirstName.SetDynamicResource(VisualElement.StyleProperty, "CommonEntryPlaceholder");
            formGrid.Children.Add(txt_FirstName);

            txt_LastName = new NativeEntry
            {
                IsShowBGC = true,
                Placeholder = Translate("lblLastName"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 16,
                TextColor = Color.Black,
                IsBorderless = true,
                Margin = new Thickness(10, 0, 10, 0)
            };
            Grid.SetRow(txt_LastName, 6);
            Grid.SetColumn(txt_LastName, 0);
            Grid.SetColumnSpan(txt_LastName, 4);
            txt_LastName.SetBinding(Entry.TextProperty, new Binding("PlayerLastName"));
            txt_LastName.SetDynamicResource(VisualElement.StyleProperty, "CommonEntryPlaceholder");
            formGrid.Children.Add(txt_LastName);

            SubmitButton = new Image
            {
                Source = "BtnBlankCashier",
                BackgroundColor = Color.Transparent,
                WidthRequest = 164,
                HeightRequest = 40,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(SubmitButton, 7);
            Grid.SetColumn(SubmitButton, 0);
            Grid.SetColumnSpan(SubmitButton, 4);
            var submitImageTap = new TapGestureRecognizer();
            submitImageTap.Tapped += OnSubmitButton;
            SubmitButton.GestureRecognizers.Add(submitImageTap);
            formGrid.Children.Add(SubmitButton);

            LblSubmitButton = new Label
            {
                FontSize = 20,
                TextColor = Color.FromRgb(44, 45, 46),
                Text = Translate("LblSubmitButton"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(LblSubmitButton, 7);
            Grid.SetColumn(LblSubmitButton, 0);
            Grid.SetColumnSpan(LblSubmitButton, 4);
            var submitLabelTap = new TapGestureRecognizer();
            submitLabelTap.Tapped += OnSubmitButton;
            LblSubmitButton.GestureRecognizers.Add(submitLabelTap);
            formGrid.Children.Add(LblSubmitButton);

            var noteLabel = new Label
            {
                TextColor = Color.Black,
                Text = "Note:",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(3, 0, 0, 0)
            };
            if (Device.RuntimePlatform == Device.iOS)
                noteLabel.FontSize = 13;
            Grid.SetRow(noteLabel, 8);
            Grid.SetColumn(noteLabel, 0);
            Grid.SetColumnSpan(noteLabel, 4);
            formGrid.Children.Add(noteLabel);

            var noteScroll = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 0, 5)
            };
            Grid.SetRow(noteScroll, 9);
            Grid.SetColumn(noteScroll, 0);
            Grid.SetColumnSpan(noteScroll, 4);

            KycNote1 = new Label
            {
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(5, 0, 0, 0)
            };
            KycNote1.SetBinding(Label.TextProperty, new Binding("KYCNote"));
            if (Device.RuntimePlatform == Device.iOS)
                KycNote1.FontSize = 12;
            noteScroll.Content = KycNote1;
            formGrid.Children.Add(noteScroll);

            popupGrid.Children.Add(formGrid);

            LoginPageLoder = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Color = Color.FromRgb(23, 119, 206)
            };
            Grid.SetRow(LoginPageLoder, 1);
            Grid.SetColumn(LoginPageLoder, 0);
            LoginPageLoder.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsShowLoadrPage"));
            LoginPageLoder.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsShowLoadrPage"));
            popupGrid.Children.Add(LoginPageLoder);

            MainGrid.Children.Add(popupGrid);

            mainLayout.Children.Add(MainGrid,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height));

            Content = mainLayout;
        }

        /// <summary>
        /// Resolves a localized string through TranslateExtension, passing a null service provider
        /// to ProvideValue.
        /// </summary>
        private static string Translate(string key)
        {
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }
        #endregion
    }
}
