/*
 * Shows a popup where the user enters a first and last name, uploads a PAN image and an Aadhar
 * image into two slots, and submits both to the KYC endpoint in one request. InitializeComponent
 * builds the whole control tree in code, and SetContent then fills it from persisted settings.
 * Every upload and delete handler ends by calling SetContent again, so settings decide what the
 * form shows. Each slot's state lives in the in-memory server file name (doc1 or doc2) and in
 * settings keys for preview URL, shown file name and server file name. Uploads store the URL and
 * shown name at once, while the server file name is persisted only after a successful submit.
 */
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using TelviVia.UtilityClasses;
using TelviVia.NativeControls;
using TelviVia.LanguageHelpers;
using Newtonsoft.Json;
using Plugin.Media;

namespace TelviVia.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UploadKYCDocument : PopupPage
    {
        /// <summary>
        /// Controls created once in InitializeComponent and kept as fields so SetContent and the
        /// event handlers can read and overwrite them after construction.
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
        /// InitializeComponent must run first, because SetContent writes to controls it creates.
        /// </summary>
        public UploadKYCDocument()
        {
            InitializeComponent();

            // Runs after the tree exists, so the popup opens already showing documents and names
            // saved in earlier sessions.
            SetContent();
        }       

        /// <summary>
        /// Star sizes of 2/96/2 and 8/84/8 center the popup at 96% of the width and 84% of the
        /// height. The form grid is disabled through the inverse converter whenever IsShowLoadrPage
        /// is true.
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
            txt_FirstName.TextChanged += OnEditor2Clicked;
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
            txt_LastName.TextChanged += OnEditor3Clicked;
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
        /// Resolves a translation key outside XAML by calling the markup extension directly with no
        /// service provider.
        /// </summary>
        private static string Translate(string key)
        {
            // The cast expects the extension to yield a string; a null result passes through, but
            // any other type would throw InvalidCastException.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        /// <summary>
        /// Rebuilds the form from persisted settings. Every key defaults to "", and "" means
        /// nothing is stored for that slot. It runs after each upload and delete; settings decide
        /// what the form shows, except that a server file name already held in memory is kept.
        /// </summary>
        private void SetContent()
        {
            // The loader's bindings read IsShowLoadrPage from App.TempVM. The direct
            // IsRunning/IsVisible assignments below set those properties locally and replace the
            // bound values.
            LoginPageLoder.BindingContext = App.TempVM;
            LoginPageLoder.IsRunning = true;
            // settings is first assigned here, and the handlers and TextChanged callbacks use it
            // afterwards, so they depend on the constructor having run SetContent first.
            settings = CrossSettings.Current;
            // The stored value replaces the initial "AddFiles" source on every call, including
            // when nothing has been stored for that slot.
            KYCDocument1.Source = settings.GetValueOrDefault("KYCDocument1_Url", "");
            KYCDocument2.Source = settings.GetValueOrDefault("KYCDocument2_Url", "");
            var lastPanimg = settings.GetValueOrDefault("KYCDocument1_ImgName", "");
            var lastAdharimg = settings.GetValueOrDefault("KYCDocument2_ImgName", "");
            // Example: after OnImageClick uploads a PAN image, doc1 holds the new server name but
            // KYCDocument1_ServerFileName is not written until submit succeeds, so this keeps doc1
            // and the slot's delete button stays visible.
            doc1 = string.IsNullOrEmpty(doc1) ? settings.GetValueOrDefault("KYCDocument1_ServerFileName", "") : doc1;
            doc2 = string.IsNullOrEmpty(doc2) ? settings.GetValueOrDefault("KYCDocument2_ServerFileName", "") : doc2;

            // The delete button for a slot is shown only when a server file name is known for it.
            if(doc1 == "")
            {
                btn1.IsVisible = false;
            }
            else
            {
                btn1.IsVisible = true;
            }
            // When a picked file name is stored, the entry shows that name and is locked.
            // Otherwise it is unlocked and reset to the fixed text "Pan Card". This overwrites
            // whatever the PANCardNumber binding put there.
            if (lastPanimg != "")
            {
                lblPanNo.IsEnabled = false;
                lblPanNo.Text = lastPanimg;
            }
            else
            {
                lblPanNo.IsEnabled = true;
                lblPanNo.Text = "Pan Card";
            }
            if (doc2 == "")
            {
                btn2.IsVisible = false;
            }
            else
            {
                btn2.IsVisible = true;
            }
            // Same rule as the PAN slot, using the Aadhar file name and the fixed text "Aadhar
            // Card".
            if (lastAdharimg != "")
            {
                lblAdharNo.IsEnabled = false;
                lblAdharNo.Text = lastAdharimg;
            }
            else
            {
                lblAdharNo.IsEnabled = true;
                lblAdharNo.Text = "Aadhar Card";
            }
            // If this assignment changes the text, TextChanged runs OnEditor2Clicked, which writes
            // the same value back to settings; an empty stored name causes no write because of
            // that handler's check.
            txt_FirstName.Text = settings.GetValueOrDefault("PlayerFirstName","");
            txt_LastName.Text = settings.GetValueOrDefault("PlayerLastName","");

            // Both flags are cleared together here so the loader ends hidden whichever branch
            // above ran.
            LoginPageLoder.IsRunning = false;
            LoginPageLoder.IsVisible = false;
        }

        /// <summary>
        /// Checks run in order: first name, last name, PAN image, Aadhar image. The first missing
        /// item shows an alert and stops without any network call.
        /// </summary>
        public async void OnSubmitButton(object sender, EventArgs e)
        {
            // Only the exact empty string stops here; a null Text passes this check and is sent as
            // is.
            if (txt_FirstName.Text == "")
            {
                await DisplayAlert("Alert", "Please enter your first name", "OK");
                return;
            }

            if (txt_LastName.Text == "")
            {
                await DisplayAlert("Alert", "Please enter your last name", "OK");
                return;
            }

            // doc1 is non-empty only after an upload in this session or a server name restored
            // from settings by SetContent.
            if (doc1 == "")
            {
                await DisplayAlert("Alert", "Please upload pan card", "OK");
                return;
            }

            if (doc2 == "")
            {
                await DisplayAlert("Alert", "Please upload adhar card", "OK");
                return;
            }

            // The loader stays visible while the request runs; every exit below clears IsRunning.
            LoginPageLoder.IsRunning = true;
            LoginPageLoder.IsVisible = true;

            var firstName = txt_FirstName.Text;
            var lastName = txt_LastName.Text;

            HttpClient client = new HttpClient();
            // DocType is always "PAN", even though both documents are sent in one request.
            var kycRequest = new { id = userd_id, doc1 = doc1, doc2 = doc2, DocType = "PAN", FirstName = firstName, LastName = lastName };
            var requestJson = JsonConvert.SerializeObject(kycRequest);
            // The JSON body has exactly the six properties of the anonymous object, using their C#
            // names as keys.
            HttpContent requestContent = new StringContent(requestJson, Encoding.UTF8, "application/json");
            // The header value is computed from the same anonymous object that is serialized as
            // the body. Any field added to or renamed in the payload changes both together and
            // must stay in step.
            client.DefaultRequestHeaders.Add("AIP-RETIRED", AppUtil.GetCheckSum(kycRequest));
            HttpResponseMessage httpResponse;
            try
            {
                // Only exceptions thrown while sending are caught here; the status code and
                // response body are checked after this block.
                httpResponse = await client.PostAsync(AppUtil.ApiBaseUrl + "/KycDocumentUpload", requestContent);
            }
            catch (Exception)
            {
                LoginPageLoder.IsRunning = false;
                LoginPageLoder.IsVisible = false;
                await DisplayAlert("Alert", "Something went wrong. Please try after few minutes", "OK");
                return;
            }

            // A non-success status skips deserialization and falls through to the generic alert.
            if (httpResponse.IsSuccessStatusCode)
            {
                var response = httpResponse.Content.ReadAsStringAsync().Result;
                // CustomResponse is read for NewToken, Error and, in the upload handlers,
                // ReturnStringData; each handler compares these with the empty string.
                CustomResponse uploadResult = JsonConvert.DeserializeObject<CustomResponse>(response);

                // A non-empty NewToken is applied before Error is checked, so the token is
                // refreshed even when the request reports an error.
                if (uploadResult.NewToken != "")
                    AppUtil.RefreshTokan(uploadResult.NewToken);

                // An empty Error string is the success signal; any other text is shown to the user
                // as-is.
                if (uploadResult.Error == "")
                {
                    // Server file names are persisted only after the server accepts the
                    // submission. They are what SetContent reads back into doc1/doc2 and what
                    // decides delete-button visibility.
                    settings.AddOrUpdateValue("KYCDocument1_ServerFileName", doc1);
                    // After this, a later SetContent restores both server names even if the popup
                    // is rebuilt, which keeps the delete buttons visible and the submit checks
                    // satisfied.
                    settings.AddOrUpdateValue("KYCDocument2_ServerFileName", doc2);

                    LoginPageLoder.IsRunning = false;
                    LoginPageLoder.IsVisible = false;

                    // The popup is closed first, then the payment screen is pushed on the main
                    // page's navigation stack, not the popup's.
                    await Navigation.PopPopupAsync(false);
                    // This runs only after the popup has been removed, so the new screen opens
                    // over the main page rather than behind the popup.
                    await App.Current.MainPage.Navigation.PushAsync(new PaymentMainInnerScreen());
                }
                else
                {
                    await DisplayAlert("Alert", uploadResult.Error, "OK");

                    LoginPageLoder.IsRunning = false;
                    LoginPageLoder.IsVisible = false;
                }
            }

            else
            {
                await DisplayAlert("Alert", "Something went wrong. Please try after few minutes", "OK");
                LoginPageLoder.IsRunning = false;
            }
        }

        /// <summary>
        /// Handles a tap on the Aadhar slot. It picks a photo, uploads it under a randomized name
        /// through SelfyImageUploadAsync, then calls GetSelfyImage to confirm the upload and get
        /// the preview address. On success doc2 and the slot's settings are updated, and SetContent
        /// always refreshes the form at the end.
        /// </summary>
        public async void OnKYCDocument2(object sender, EventArgs e)
        {
            // Checked before any picker opens, so devices without gallery access get an alert and
            // no network call.
            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                await DisplayAlert("Alert", "Photos Not Supported", "OK");
                return;
            }

            // The picker is shown twice. Only the second pick is uploaded; the first only decides
            // whether to continue, and cancelling either one ends the handler with nothing
            // changed.
            var image = await Plugin.Media.CrossMedia.Current.PickPhotoAsync();

            if (image == null)
                return;

            await CrossMedia.Current.Initialize();

            var file = await Plugin.Media.CrossMedia.Current.PickPhotoAsync();

            if (file == null)
                return;

            // The random prefix keeps repeated uploads of the same file name distinct. Next(1,
            // 9999999) yields 1..9999998, and "D6" pads to at least six digits: 42 becomes
            // "000042", 1234567 stays "1234567". The upload name is then something like
            // "000042IMG_1.jpg".
            Random generator = new Random();
            String r = generator.Next(1, 9999999).ToString("D6");

            // The unprefixed name is what the user sees and what is stored as ImgName. The
            // prefixed name is what is sent to the server.
            var filename = System.IO.Path.GetFileName(file.Path);
            // FileUrl is set as soon as a file is picked, before the upload and whether or not it
            // later succeeds.
            FileUrl = filename;
            // Built from the same file path as filename, so the two differ only by the numeric
            // prefix.
            var uploadFileName = r + System.IO.Path.GetFileName(file.Path);

            ImageSource imageSource = ImageSource.FromStream(() => { return file.GetStream(); });

            LoginPageLoder.IsRunning = true;
            LoginPageLoder.IsVisible = true;

            HttpClient client = new System.Net.Http.HttpClient();
            // The server name returned by the upload becomes doc2 only after GetSelfyImage reports
            // no error. On any failure doc2 keeps its previous value.
            var uploadedFileName = await SelfyImageUploadAsync(file.GetStream(), uploadFileName);

            // GetSelfyImage takes no argument, so the response is tied to the upload only by being
            // requested right after it.
            var response = client.GetAsync(AppUtil.ApiBaseUrl + "/GetSelfyImage").Result;
            if (response.IsSuccessStatusCode)
            {
                var Response = response.Content.ReadAsStringAsync().Result;
                CustomResponse customResponse = new CustomResponse();
                customResponse = JsonConvert.DeserializeObject<CustomResponse>(Response);

                if (customResponse.NewToken != "")
                    AppUtil.RefreshTokan(customResponse.NewToken);

                if (customResponse.Error == "")
                {
                    // doc2 changes only when Error is empty, so a failed confirmation leaves the
                    // earlier Aadhar upload, if any, in place.
                    doc2 = uploadedFileName;
                    // SetContent later loads KYCDocument2.Source from this stored value, so the
                    // preview comes from the server address, not the local file.
                    settings.AddOrUpdateValue("KYCDocument2_Url", customResponse.ReturnStringData);
                    // ImgName is the unprefixed name; SetContent shows it in the Aadhar entry and
                    // locks that entry.
                    settings.AddOrUpdateValue("KYCDocument2_ImgName", filename);
                }
                else
                {
                    LoginPageLoder.IsRunning = false;
                    LoginPageLoder.IsVisible = false;
                }
            }

            else
            {
                LoginPageLoder.IsRunning = false;
                LoginPageLoder.IsVisible = false;
            }


            // The loader is hidden on every path before the form is reloaded, so no branch leaves
            // it spinning.
            LoginPageLoder.IsRunning = false;
            LoginPageLoder.IsVisible = false;
            SetContent();
        }

        /// <summary>
        /// Closing clears no state, so reopening the popup shows the same documents and names
        /// through SetContent.
        /// </summary>
        public async void OnBtnClosePopup(object sender, EventArgs e)
        {
            await Navigation.PopPopupAsync();
        }

        /// <summary>
        /// Handles a tap on the PAN slot and follows the same steps as OnKYCDocument2 for doc1 and
        /// the KYCDocument1 keys. Here the GetSelfyImage request is inside a try block, and a
        /// server Error is shown to the user before the form is refreshed.
        /// </summary>
        public async void OnImageClick(object sender, EventArgs e)
        {
            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                await DisplayAlert("Alert", "Photos Not Supported", "OK");
                return;
            }

            var image = await Plugin.Media.CrossMedia.Current.PickPhotoAsync();

            if (image == null)
                return;

            await CrossMedia.Current.Initialize();

            var file = await Plugin.Media.CrossMedia.Current.PickPhotoAsync();

            if (file == null)
                return;

            // Same prefix rule as the Aadhar slot: a value such as 731 becomes "000731", so the
            // sent name is "000731" followed by the picked file name.
            Random generator = new Random();
            String r = generator.Next(1, 9999999).ToString("D6");

            var filename = System.IO.Path.GetFileName(file.Path);
            FileUrl = filename;
            var uploadFileName = r + System.IO.Path.GetFileName(file.Path);

            ImageSource imageSource = ImageSource.FromStream(() => { return file.GetStream(); });

            LoginPageLoder.IsRunning = true;
            LoginPageLoder.IsVisible = true;

            HttpClient client = new System.Net.Http.HttpClient();
            // The returned name is kept in a local and copied to doc1 only after the confirmation
            // call below reports no error.
            var uploadedFileName = await SelfyImageUploadAsync(file.GetStream(), uploadFileName);
            

            HttpResponseMessage response;
            try
            {
                // A thrown exception hides the loader and returns early, skipping the SetContent
                // refresh at the end of the method.
                response = await client.GetAsync(AppUtil.ApiBaseUrl + "/GetSelfyImage");
            }
            catch (Exception)
            {
                LoginPageLoder.IsRunning = false;
                LoginPageLoder.IsVisible = false;
                // The alert is raised on the application's main page rather than on this popup.
                await App.Current.MainPage.DisplayAlert("Alert", "Something went wrong", "OK");
                return;
            }
            if (response.IsSuccessStatusCode)
            {
                var Response = response.Content.ReadAsStringAsync().Result;
                CustomResponse customResponse = new CustomResponse();
                customResponse = JsonConvert.DeserializeObject<CustomResponse>(Response);

                if(customResponse.NewToken != "")
                AppUtil.RefreshTokan(customResponse.NewToken);

                if (customResponse.Error == "")
                {
                    // From here doc1 is what submit sends and what the PAN delete call appends to
                    // its path.
                    doc1 = uploadedFileName;
                    // This local preview is replaced when SetContent runs below and reloads the
                    // source from KYCDocument1_Url.
                    KYCDocument1.Source = imageSource;
                    settings.AddOrUpdateValue("KYCDocument1_Url", customResponse.ReturnStringData);
                    // Written together with the URL so SetContent treats the slot as filled; the
                    // server file name key is still left for submit to write.
                    settings.AddOrUpdateValue("KYCDocument1_ImgName", filename);
                }
                else
                {
                    LoginPageLoder.IsRunning = false;
                    LoginPageLoder.IsVisible = false;
                    await App.Current.MainPage.DisplayAlert("Alert", customResponse.Error, "OK");
                }
            }

            else
            {
                LoginPageLoder.IsRunning = false;
                LoginPageLoder.IsVisible = false;
            }


            LoginPageLoder.IsRunning = false;
            LoginPageLoder.IsVisible = false;
            SetContent();
        }

        /// <summary>
        /// Either document can be removed from here, whichever delete icon was tapped; the action
        /// sheet decides. Local state and settings are cleared only when the server reports
        /// success. Cancel matches neither option and falls through to the refresh.
        /// </summary>
        public async void OnDelete1Click(object sender, EventArgs e)
        {
            // The action sheet returns the tapped option's text, so the comparisons below must
            // match "Pan Card" and "Adhar Card" exactly; Cancel returns neither.
            var action = await DisplayActionSheet("Alert", "Cancel", null, "Pan Card", "Adhar Card");

            if (action == "Pan Card")
            {
                LoginPageLoder.IsRunning = true;
                LoginPageLoder.IsVisible = true;
                HttpClient client = new System.Net.Http.HttpClient();
                // The stored server file name is appended to the path, identifying which upload
                // the server clears.
                var response = client.GetAsync(AppUtil.ApiBaseUrl + "/ClearSelfyImage/" + doc1).Result;

                // A non-success status leaves doc1 and all KYCDocument1 settings untouched and
                // only shows a generic alert.
                if (response.IsSuccessStatusCode)
                {
                    var Response = response.Content.ReadAsStringAsync().Result;
                    CustomResponse customResponse = new CustomResponse();
                    customResponse = JsonConvert.DeserializeObject<CustomResponse>(Response);

                    if (customResponse.NewToken != "")
                        AppUtil.RefreshTokan(customResponse.NewToken);

                    if (customResponse.Error == "")
                    {
                        LoginPageLoder.IsRunning = false;
                        LoginPageLoder.IsVisible = false;
                        // doc1 is cleared in memory as well as in settings; otherwise SetContent
                        // would keep the in-memory name and the delete button would stay visible.
                        doc1 = "";
                        settings.AddOrUpdateValue("KYCDocument1_Url", "");
                        settings.AddOrUpdateValue("KYCDocument1_ServerFileName", "");
                        settings.AddOrUpdateValue("KYCDocument1_ImgName", "");
                        // The only button on this alert is labelled "Cancel", and the form refresh
                        // waits until it is dismissed.
                        await DisplayAlert("Alert", "Pan card image is deleted.", "Cancel");
                        SetContent();
                    }
                    else
                    {
                        LoginPageLoder.IsRunning = false;
                        LoginPageLoder.IsVisible = false;
                        await App.Current.MainPage.DisplayAlert("Alert", customResponse.Error, "OK");
                    }
                }

                else
                {
                    LoginPageLoder.IsRunning = false;
                    LoginPageLoder.IsVisible = false;
                    await App.Current.MainPage.DisplayAlert("Alert", "Something went wrong", "OK");
                }
            }
            else if (action == "Adhar Card")
            {
                LoginPageLoder.IsRunning = true;
                LoginPageLoder.IsVisible = true;
                HttpClient client = new System.Net.Http.HttpClient();
                // doc2 is appended as is; when it is empty the path ends in "/ClearSelfyImage/"
                // with nothing after the slash.
                var response = client.GetAsync(AppUtil.ApiBaseUrl+"/ClearSelfyImage/" + doc2).Result;

                if (response.IsSuccessStatusCode)
                {
                    var Response = response.Content.ReadAsStringAsync().Result;
                    CustomResponse customResponse = new CustomResponse();
                    customResponse = JsonConvert.DeserializeObject<CustomResponse>(Response);

                    if (customResponse.NewToken != "")
                        AppUtil.RefreshTokan(customResponse.NewToken);

                    if (customResponse.Error == "")
                    {
                        // Clearing doc2 before SetContent runs is what lets that method fall back
                        // to the now-empty settings value and hide the Aadhar delete button.
                        doc2 = "";
                        LoginPageLoder.IsRunning = false;
                        LoginPageLoder.IsVisible = false;
                        settings.AddOrUpdateValue("KYCDocument2_Url", "");
                        settings.AddOrUpdateValue("KYCDocument2_ServerFileName", "");
                        settings.AddOrUpdateValue("KYCDocument2_ImgName", "");
                        await DisplayAlert("Alert", "Adhar Card image is deleted", "Cancel");
                        SetContent();
                    }
                    else
                    {

                        LoginPageLoder.IsRunning = false;
                        LoginPageLoder.IsVisible = false;
                        await App.Current.MainPage.DisplayAlert("Alert", customResponse.Error, "OK");
                    }
                }

                else
                {
                    LoginPageLoder.IsRunning = false;
                    LoginPageLoder.IsVisible = false;
                    await App.Current.MainPage.DisplayAlert("Alert", "Something went wrong", "OK");
                }
            }
            // This runs on every path, including after a successful delete that already refreshed
            // the form.
            SetContent();
        }

        /// <summary>
        /// Same behavior as OnDelete1Click; both icons offer both documents.
        /// </summary>
        public async void OnDelete2Click(object sender, EventArgs e)
        {
            var action = await DisplayActionSheet("Alert", "Cancel", null, "Pan Card", "Adhar Card");

            if (action == "Pan Card")
            {
                LoginPageLoder.IsRunning = true;
                LoginPageLoder.IsVisible = true;
                HttpClient client = new System.Net.Http.HttpClient();
                // Same request as OnDelete1Click: the PAN server name in doc1 picks the upload to
                // clear, no matter which icon was tapped.
                var response = client.GetAsync(AppUtil.ApiBaseUrl + "/ClearSelfyImage/" + doc1).Result;
               

                if (response.IsSuccessStatusCode)
                {
                    var Response = response.Content.ReadAsStringAsync().Result;
                    CustomResponse customResponse = new CustomResponse();
                    customResponse = JsonConvert.DeserializeObject<CustomResponse>(Response);

                    if (customResponse.NewToken != "")
                        AppUtil.RefreshTokan(customResponse.NewToken);

                    if (customResponse.Error == "")
                    {
                        LoginPageLoder.IsRunning = false;
                        LoginPageLoder.IsVisible = false;
                        // All three KYCDocument1 keys are cleared together so SetContent shows the
                        // slot as empty and unlocks the PAN entry.
                        doc1 = "";
                        settings.AddOrUpdateValue("KYCDocument1_Url", "");
                        settings.AddOrUpdateValue("KYCDocument1_ServerFileName", "");
                        settings.AddOrUpdateValue("KYCDocument1_ImgName", "");
                        await DisplayAlert("Alert", "Pan Card image is deleted", "Cancel");
                        SetContent();
                    }
                    else
                    {
                        LoginPageLoder.IsRunning = false;
                        LoginPageLoder.IsVisible = false;
                        await App.Current.MainPage.DisplayAlert("Alert", customResponse.Error, "OK");
                    }
                }

                else
                {
                    LoginPageLoder.IsRunning = false;
                    LoginPageLoder.IsVisible = false;
                    await App.Current.MainPage.DisplayAlert("Alert", "Something went wrong", "OK");
                }
            }
            else if (action == "Adhar Card")
            {
                LoginPageLoder.IsRunning = true;
                LoginPageLoder.IsVisible = true;
                HttpClient client = new System.Net.Http.HttpClient();
                // Uses doc2 exactly as OnDelete1Click does, so both icons delete the Aadhar upload
                // the same way.
                var response = client.GetAsync(AppUtil.ApiBaseUrl + "/ClearSelfyImage/" + doc2).Result;

                if (response.IsSuccessStatusCode)
                {
                    var Response = response.Content.ReadAsStringAsync().Result;
                    CustomResponse customResponse = new CustomResponse();
                    customResponse = JsonConvert.DeserializeObject<CustomResponse>(Response);

                    if (customResponse.NewToken != "")
                        AppUtil.RefreshTokan(customResponse.NewToken);

                    if (customResponse.Error == "")
                    {
                        doc2 = "";
                        LoginPageLoder.IsRunning = false;
                        LoginPageLoder.IsVisible = false;
                        settings.AddOrUpdateValue("KYCDocument2_Url", "");
                        settings.AddOrUpdateValue("KYCDocument2_ServerFileName", "");
                        settings.AddOrUpdateValue("KYCDocument2_ImgName", "");
                        await DisplayAlert("Alert", "Adhar Card image is deleted.", "Cancel");
                        SetContent();
                    }
                    else
                    {
                        LoginPageLoder.IsRunning = false;
                        LoginPageLoder.IsVisible = false;
                        await App.Current.MainPage.DisplayAlert("Alert", customResponse.Error, "OK");
                    }
                }
                else
                {
                    LoginPageLoder.IsRunning = false;
                    LoginPageLoder.IsVisible = false;
                    await App.Current.MainPage.DisplayAlert("Alert", "Something went wrong", "OK");
                }
            }
            // Runs after every choice, including Cancel, so the form always shows the current
            // settings once the action sheet closes.
            SetContent();
        }

        public void OnEditor1Clicked(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Only non-empty text is saved, so clearing the field keeps the last non-empty first name
        /// in settings.
        /// </summary>
        public void OnEditor2Clicked(object sender, TextChangedEventArgs e)
        {
            if (txt_FirstName.Text != "")
            {
                // This runs on every text change, so each keystroke that leaves the field
                // non-empty overwrites the stored first name.
                settings.AddOrUpdateValue("PlayerFirstName", txt_FirstName.Text);
            }
        }

        /// <summary>
        /// Same rule as the first name: an empty last name never overwrites the stored one.
        /// </summary>
        public void OnEditor3Clicked(object sender, TextChangedEventArgs e)
        {
            if (txt_LastName.Text != "")
            {
                // Each keystroke that leaves the field non-empty overwrites the stored last name,
                // which SetContent later loads into this entry.
                settings.AddOrUpdateValue("PlayerLastName", txt_LastName.Text);
            }
        }


    }
}
