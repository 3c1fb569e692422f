using System;
using System.Reflection;

namespace TelviVia.Views.Menu {
    
    
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Views/Menu/FontSizeSlide.xaml")]
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public class FontSizeSlide : global::Xamarin.Forms.ContentView {
        
        private global::Xamarin.Forms.Image Chk_Small;
        
        private global::Xamarin.Forms.Image Chk_Medium;
        
        private global::Xamarin.Forms.Image Chk_Large;
        
        public event FontSizeCommandDelegate FontSizeCommand;
        
        public FontSizeSlide() {
            this.InitializeComponent();
        }
        
        private void OnItemSmallClick(object sender, EventArgs args) {
            try {
                Chk_Small.Opacity = 1d;
                Chk_Medium.Opacity = 0d;
                Chk_Large.Opacity = 0d;
                FontSizeCommand?.Invoke("Small");
            } catch (Exception ex) {
                global::TelviVia.UtilityClasses.ModCommon.TraceLog("Error Menus-FontSizeSlide-OnItemSmallClick " + ex.Message);
            }
        }
        
        private void OnItemMediumClick(object sender, EventArgs args) {
            try {
                Chk_Small.Opacity = 0d;
                Chk_Medium.Opacity = 1d;
                Chk_Large.Opacity = 0d;
                FontSizeCommand?.Invoke("Medium");
            } catch (Exception ex) {
                global::TelviVia.UtilityClasses.ModCommon.TraceLog("Error Menus-FontSizeSlide-OnItemMediumClick " + ex.Message);
            }
        }
        
        private void OnItemLargeClick(object sender, EventArgs args) {
            try {
                Chk_Small.Opacity = 0d;
                Chk_Medium.Opacity = 0d;
                Chk_Large.Opacity = 1d;
                FontSizeCommand?.Invoke("Large");
            } catch (Exception ex) {
                global::TelviVia.UtilityClasses.ModCommon.TraceLog("Error Menus-FontSizeSlide-OnItemLargeClick " + ex.Message);
            }
        }
        
        public void FontSizeViewLoad(string StrName) {
            try {
                if (StrName == "Small") {
                    Chk_Small.Opacity = 1d;
                    Chk_Medium.Opacity = 0d;
                    Chk_Large.Opacity = 0d;
                } else if (StrName == "Medium") {
                    Chk_Small.Opacity = 0d;
                    Chk_Medium.Opacity = 1d;
                    Chk_Large.Opacity = 0d;
                } else if (StrName == "Large") {
                    Chk_Small.Opacity = 0d;
                    Chk_Medium.Opacity = 0d;
                    Chk_Large.Opacity = 1d;
                }
            } catch (Exception ex) {
                global::TelviVia.UtilityClasses.ModCommon.TraceLog("Error Menus-FontSizeSlide-OnItemLargeClick " + ex.Message);
            }
        }

        private void InitializeComponent() {
            if (global::Xamarin.Forms.Internals.ResourceLoader.CanProvideContentFor(new Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery{AssemblyName = typeof(FontSizeSlide).GetTypeInfo().Assembly.GetName(), ResourcePath = "Views/Menu/FontSizeSlide.xaml", Instance = this}))
            {
                __InitComponentRuntime();
                return;
            }
            if (global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider!= null && global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider(this.GetType()) != null)
            {
                __InitComponentRuntime();
                return;
            }
            global::Xamarin.Forms.RowDefinition __rd1;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__rd1 = new Xamarin.Forms.RowDefinition(), new global::System.Uri("Views/Menu/FontSizeSlide.xaml", UriKind.Relative), 9, 18);
            global::Xamarin.Forms.RowDefinition __rd2;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__rd2 = new Xamarin.Forms.RowDefinition(), new global::System.Uri("Views/Menu/FontSizeSlide.xaml", UriKind.Relative), 10, 18);
            global::Xamarin.Forms.RowDefinition __rd3;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__rd3 = new Xamarin.Forms.RowDefinition(), new global::System.Uri("Views/Menu/FontSizeSlide.xaml", UriKind.Relative), 11, 18);
            global::Xamarin.Forms.ColumnDefinition __cd1;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__cd1 = new Xamarin.Forms.ColumnDefinition(), new global::System.Uri("Views/Menu/FontSizeSlide.xaml", UriKind.Relative), 14, 18);
            global::Xamarin.Forms.ColumnDefinition __cd2;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__cd2 = new Xamarin.Forms.ColumnDefinition(), new global::System.Uri("Views/Menu/FontSizeSlide.xaml", UriKind.Relative), 15, 18);
            global::Xamarin.Forms.ColumnDefinition __cd3;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__cd3 = new Xamarin.Forms.ColumnDefinition(), new global::System.Uri("Views/Menu/FontSizeSlide.xaml", UriKind.Relative), 16, 18);
            global::Xamarin.Forms.ColumnDefinition __cd4;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__cd4 = new Xamarin.Forms.ColumnDefinition(), new global::System.Uri("Views/Menu/FontSizeSlide.xaml", UriKind.Relative), 17, 18);
            global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView __roundedBoxView1;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__roundedBoxView1 = new global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView(), new global::System.Uri("Views/Menu/FontSizeSlide.xaml", UriKind.Relative), 19, 14);
            global::Xamarin.Forms.Label __label1;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__label1 = new global::Xamarin.Forms.Label(), new global::System.Uri("Views/Menu/FontSizeSlide.xaml", UriKind.Relative), 22, 14);
            global::Xamarin.Forms.Image __Chk_Small;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Chk_Small = new global::Xamarin.Forms.Image(), new global::System.Uri("Views/Menu/FontSizeSlide.xaml", UriKind.Relative), 23, 14);
            global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView __roundedBoxView2;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__roundedBoxView2 = new global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView(), new global::System.Uri("Views/Menu/FontSizeSlide.xaml", UriKind.Relative), 24, 14);
            global::Xamarin.Forms.TapGestureRecognizer __tapGestureRecognizer1;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__tapGestureRecognizer1 = new global::Xamarin.Forms.TapGestureRecognizer(), new global::System.Uri("Views/Menu/FontSizeSlide.xaml", UriKind.Relative), 27, 22);
            global::Xamarin.Forms.BoxView __boxView1;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__boxView1 = new global::Xamarin.Forms.BoxView(), new global::System.Uri("Views/Menu/FontSizeSlide.xaml", UriKind.Relative), 25, 14);
            global::Xamarin.Forms.Label __label2;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__label2 = new global::Xamarin.Forms.Label(), new global::System.Uri("Views/Menu/FontSizeSlide.xaml", UriKind.Relative), 33, 14);
            global::Xamarin.Forms.Image __Chk_Medium;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Chk_Medium = new global::Xamarin.Forms.Image(), new global::System.Uri("Views/Menu/FontSizeSlide.xaml", UriKind.Relative), 34, 14);
            global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView __roundedBoxView3;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__roundedBoxView3 = new global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView(), new global::System.Uri("Views/Menu/FontSizeSlide.xaml", UriKind.Relative), 35, 14);
            global::Xamarin.Forms.TapGestureRecognizer __tapGestureRecognizer2;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__tapGestureRecognizer2 = new global::Xamarin.Forms.TapGestureRecognizer(), new global::System.Uri("Views/Menu/FontSizeSlide.xaml", UriKind.Relative), 38, 22);
            global::Xamarin.Forms.BoxView __boxView2;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__boxView2 = new global::Xamarin.Forms.BoxView(), new global::System.Uri("Views/Menu/FontSizeSlide.xaml", UriKind.Relative), 36, 14);
            global::Xamarin.Forms.Label __label3;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__label3 = new global::Xamarin.Forms.Label(), new global::System.Uri("Views/Menu/FontSizeSlide.xaml", UriKind.Relative), 44, 14);
            global::Xamarin.Forms.Image __Chk_Large;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Chk_Large = new global::Xamarin.Forms.Image(), new global::System.Uri("Views/Menu/FontSizeSlide.xaml", UriKind.Relative), 45, 14);
            global::Xamarin.Forms.TapGestureRecognizer __tapGestureRecognizer3;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__tapGestureRecognizer3 = new global::Xamarin.Forms.TapGestureRecognizer(), new global::System.Uri("Views/Menu/FontSizeSlide.xaml", UriKind.Relative), 49, 22);
            global::Xamarin.Forms.BoxView __boxView3;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__boxView3 = new global::Xamarin.Forms.BoxView(), new global::System.Uri("Views/Menu/FontSizeSlide.xaml", UriKind.Relative), 47, 14);
            global::Xamarin.Forms.Grid _cascadegrid;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(_cascadegrid = new global::Xamarin.Forms.Grid(), new global::System.Uri("Views/Menu/FontSizeSlide.xaml", UriKind.Relative), 7, 10);
            FontSizeSlide __hm;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__hm = this, new global::System.Uri("Views/Menu/FontSizeSlide.xaml", UriKind.Relative), 2, 2);
            global::Xamarin.Forms.Internals.INameScope namescope;
            namescope = global::Xamarin.Forms.Internals.NameScope.GetNameScope((global::Xamarin.Forms.BindableObject)__hm) ?? new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope.SetNameScope((global::Xamarin.Forms.BindableObject)__hm, namescope);
            namescope.RegisterName ("Chk_Small",  __Chk_Small);
            if ((__Chk_Small.StyleId == null))
                __Chk_Small.StyleId = "Chk_Small";
            namescope.RegisterName ("Chk_Medium",  __Chk_Medium);
            if ((__Chk_Medium.StyleId == null))
                __Chk_Medium.StyleId = "Chk_Medium";
            namescope.RegisterName ("Chk_Large",  __Chk_Large);
            if ((__Chk_Large.StyleId == null))
                __Chk_Large.StyleId = "Chk_Large";
            this.Chk_Small = __Chk_Small;
            this.Chk_Medium = __Chk_Medium;
            this.Chk_Large = __Chk_Large;
            _cascadegrid.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 150D);
            __rd1.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("50*"));
            ((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.RowDefinition>)_cascadegrid.GetValue(global::Xamarin.Forms.Grid.RowDefinitionsProperty)).Add(__rd1);
            __rd2.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("50*"));
            ((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.RowDefinition>)_cascadegrid.GetValue(global::Xamarin.Forms.Grid.RowDefinitionsProperty)).Add(__rd2);
            __rd3.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("50*"));
            ((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.RowDefinition>)_cascadegrid.GetValue(global::Xamarin.Forms.Grid.RowDefinitionsProperty)).Add(__rd3);
            __cd1.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("5*"));
            ((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.ColumnDefinition>)_cascadegrid.GetValue(global::Xamarin.Forms.Grid.ColumnDefinitionsProperty)).Add(__cd1);
            __cd2.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("67*"));
            ((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.ColumnDefinition>)_cascadegrid.GetValue(global::Xamarin.Forms.Grid.ColumnDefinitionsProperty)).Add(__cd2);
            __cd3.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("25*"));
            ((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.ColumnDefinition>)_cascadegrid.GetValue(global::Xamarin.Forms.Grid.ColumnDefinitionsProperty)).Add(__cd3);
            __cd4.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("3*"));
            ((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.ColumnDefinition>)_cascadegrid.GetValue(global::Xamarin.Forms.Grid.ColumnDefinitionsProperty)).Add(__cd4);
            __roundedBoxView1.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
            __roundedBoxView1.SetValue(global::Xamarin.Forms.Grid.RowSpanProperty, 3);
            __roundedBoxView1.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 0);
            __roundedBoxView1.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 4);
            __roundedBoxView1.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, global::Xamarin.Forms.Color.FromRgba(25, 25, 25, 255));
            __roundedBoxView1.SetValue(global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.BorderColorProperty, global::Xamarin.Forms.Color.FromRgba(48, 48, 48, 255));
            __roundedBoxView1.SetValue(global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.BorderThicknessProperty, 1);
            __roundedBoxView1.SetValue(global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.CornerRadiusProperty, 1D);
            __roundedBoxView1.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(0D, 0D, 0D, 0D));
            _cascadegrid.Children.Add(__roundedBoxView1);
            __label1.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
            __label1.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 1);
            __label1.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
            __label1.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            #pragma warning disable 612, 618
            __label1.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("12"));
            #pragma warning restore 612, 618
            __label1.SetValue(global::Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.White);
            __label1.SetValue(global::Xamarin.Forms.Label.TextProperty, "Small");
            _cascadegrid.Children.Add(__label1);
            __Chk_Small.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
            __Chk_Small.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 2);
            __Chk_Small.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            __Chk_Small.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            __Chk_Small.SetValue(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("IconTick2"));
            __Chk_Small.SetValue(global::Xamarin.Forms.VisualElement.OpacityProperty, 0D);
            __Chk_Small.SetValue(global::Xamarin.Forms.VisualElement.WidthRequestProperty, 25D);
            __Chk_Small.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 25D);
            _cascadegrid.Children.Add(__Chk_Small);
            __roundedBoxView2.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
            __roundedBoxView2.SetValue(global::Xamarin.Forms.Grid.RowSpanProperty, 2);
            __roundedBoxView2.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 0);
            __roundedBoxView2.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 4);
            __roundedBoxView2.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 1D);
            __roundedBoxView2.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            __roundedBoxView2.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(2D, 0D, 2D, 0D));
            __roundedBoxView2.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, global::Xamarin.Forms.Color.FromRgba(48, 48, 48, 255));
            __roundedBoxView2.SetValue(global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.CornerRadiusProperty, 0D);
            _cascadegrid.Children.Add(__roundedBoxView2);
            __tapGestureRecognizer1.Tapped += this.OnItemSmallClick;
            __boxView1.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
            __boxView1.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 0);
            __boxView1.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 4);
            __boxView1.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            __boxView1.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, global::Xamarin.Forms.Color.Transparent);
            __boxView1.SetValue(global::Xamarin.Forms.BoxView.CornerRadiusProperty, new global::Xamarin.Forms.CornerRadiusTypeConverter().ConvertFromInvariantString("0"));
            __boxView1.GestureRecognizers.Add(__tapGestureRecognizer1);
            _cascadegrid.Children.Add(__boxView1);
            __label2.SetValue(global::Xamarin.Forms.Grid.RowProperty, 1);
            __label2.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 1);
            __label2.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
            __label2.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            __label2.SetValue(global::Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.White);
            #pragma warning disable 612, 618
            __label2.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("12"));
            #pragma warning restore 612, 618
            __label2.SetValue(global::Xamarin.Forms.Label.TextProperty, "Medium");
            _cascadegrid.Children.Add(__label2);
            __Chk_Medium.SetValue(global::Xamarin.Forms.Grid.RowProperty, 1);
            __Chk_Medium.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 2);
            __Chk_Medium.SetValue(global::Xamarin.Forms.VisualElement.WidthRequestProperty, 25D);
            __Chk_Medium.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 25D);
            __Chk_Medium.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            __Chk_Medium.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            __Chk_Medium.SetValue(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("IconTick2"));
            __Chk_Medium.SetValue(global::Xamarin.Forms.VisualElement.OpacityProperty, 0D);
            _cascadegrid.Children.Add(__Chk_Medium);
            __roundedBoxView3.SetValue(global::Xamarin.Forms.Grid.RowProperty, 1);
            __roundedBoxView3.SetValue(global::Xamarin.Forms.Grid.RowSpanProperty, 2);
            __roundedBoxView3.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 0);
            __roundedBoxView3.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 4);
            __roundedBoxView3.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 1D);
            __roundedBoxView3.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            __roundedBoxView3.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(2D, 0D, 2D, 0D));
            __roundedBoxView3.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, global::Xamarin.Forms.Color.FromRgba(48, 48, 48, 255));
            __roundedBoxView3.SetValue(global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.CornerRadiusProperty, 0D);
            _cascadegrid.Children.Add(__roundedBoxView3);
            __tapGestureRecognizer2.Tapped += this.OnItemMediumClick;
            __boxView2.SetValue(global::Xamarin.Forms.Grid.RowProperty, 1);
            __boxView2.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 0);
            __boxView2.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 4);
            __boxView2.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            __boxView2.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, global::Xamarin.Forms.Color.Transparent);
            __boxView2.SetValue(global::Xamarin.Forms.BoxView.CornerRadiusProperty, new global::Xamarin.Forms.CornerRadiusTypeConverter().ConvertFromInvariantString("0"));
            __boxView2.GestureRecognizers.Add(__tapGestureRecognizer2);
            _cascadegrid.Children.Add(__boxView2);
            __label3.SetValue(global::Xamarin.Forms.Grid.RowProperty, 2);
            __label3.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 1);
            __label3.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
            __label3.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            __label3.SetValue(global::Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.White);
            #pragma warning disable 612, 618
            __label3.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("12"));
            #pragma warning restore 612, 618
            __label3.SetValue(global::Xamarin.Forms.Label.TextProperty, "Large");
            __label3.SetValue(global::Xamarin.Forms.Label.LineBreakModeProperty, global::Xamarin.Forms.LineBreakMode.NoWrap);
            _cascadegrid.Children.Add(__label3);
            __Chk_Large.SetValue(global::Xamarin.Forms.Grid.RowProperty, 2);
            __Chk_Large.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 2);
            __Chk_Large.SetValue(global::Xamarin.Forms.VisualElement.WidthRequestProperty, 25D);
            __Chk_Large.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 25D);
            __Chk_Large.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            __Chk_Large.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            __Chk_Large.SetValue(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("IconTick2"));
            __Chk_Large.SetValue(global::Xamarin.Forms.VisualElement.OpacityProperty, 0D);
            _cascadegrid.Children.Add(__Chk_Large);
            __tapGestureRecognizer3.Tapped += this.OnItemLargeClick;
            __boxView3.SetValue(global::Xamarin.Forms.Grid.RowProperty, 2);
            __boxView3.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 0);
            __boxView3.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 4);
            __boxView3.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            __boxView3.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, global::Xamarin.Forms.Color.Transparent);
            __boxView3.SetValue(global::Xamarin.Forms.BoxView.CornerRadiusProperty, new global::Xamarin.Forms.CornerRadiusTypeConverter().ConvertFromInvariantString("0"));
            __boxView3.GestureRecognizers.Add(__tapGestureRecognizer3);
            _cascadegrid.Children.Add(__boxView3);
            __hm.SetValue (global::Xamarin.Forms.ContentView.ContentProperty, _cascadegrid);
        }
        
        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(FontSizeSlide));
            Chk_Small = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "Chk_Small");
            Chk_Medium = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "Chk_Medium");
            Chk_Large = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "Chk_Large");
        }
    }
}
