/*
 * Shows the dealer colors from a ProfilePageViewModel in a three-column FlowListView and reports
 * the one the user taps. The constructor binds the view model, builds the layout, then starts
 * loading the list into ColorItemList. Each item shows a rounded box in the item's BackColor, with
 * a tick image on top whose opacity is bound to ImageOpacity2. A tap sets ImageOpacity2 to 1 on
 * that item alone and raises DealerColorCommand with its BackColor.
 */
namespace TelviVia.Views.Menu {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using Xamarin.Forms.Xaml.Diagnostics;
    using Xamarin.Forms.Internals;
    using System.Runtime.CompilerServices;
    using TelviVia.UtilityClasses;
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Views\\Menu\\DealerColorPicker.xaml")]
    public partial class DealerColorPicker : global::Xamarin.Forms.ContentView {
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::DLToolkit.Forms.Controls.FlowListView ColorItemList;
        
        /// <summary>
        /// Raised with the chosen item's BackColor; nothing happens when there are no subscribers.
        /// </summary>
        public event DealerColorCommandDelegate DealerColorCommand;

        private TelviVia.ViewModels.Profile.ProfilePageViewModel vm = new TelviVia.ViewModels.Profile.ProfilePageViewModel();

        public DealerColorPicker()
        {
            this.BindingContext = vm;
            InitializeComponent();
            // Must come after InitializeComponent, because ColorItemList is only assigned there.
            GetDColorList();
        }

        /// <summary>
        /// The constructor does not wait for this async void method, so the list fills in after the
        /// view is built.
        /// </summary>
        public async void GetDColorList()
        {
            await vm.ShowDealerColorList();

            ColorItemList.FlowItemsSource = vm._ChooseDealerColor;
        }

        private void ColorItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                    return;

                ColorTapped(e.Item);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error theme-ItemTapped " + ex.Message.ToString());
            }
        }

        private void ColorTapped(object ObjTemp)
        {
            try
            {
                // Every item is cleared first, so only the tapped item is left at opacity 1 and
                // only one tick shows. Example: tapping the second of three items gives one-entry
                // lists holding that item's SoundID and BackColor.
                foreach (var itm in vm._ChooseDealerColor)
                {
                    itm.ImageOpacity2 = 0;
                }
                ((dynamic)ObjTemp).ImageOpacity2 = 1;

                List<string> selectedColorIds = vm._ChooseDealerColor.Where(x => x.ImageOpacity2 == 1).Select(x => x.SoundID).ToList();
                List<string> selectedColors = vm._ChooseDealerColor.Where(x => x.ImageOpacity2 == 1).Select(x => x.BackColor).ToList();

                // Only selectedColorIds is checked for emptiness. Both lists use the same filter,
                // so selectedColors holds exactly as many entries and selectedColors[0] is in
                // range.
                if (selectedColorIds.Count > 0)
                {
                    vm.SelectedDealerColor = selectedColors[0];
                    DealerColorCommand?.Invoke(vm.SelectedDealerColor);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-BankListItemTapped " + ex.Message.ToString());
            }
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent() {
            if (global::Xamarin.Forms.Internals.ResourceLoader.CanProvideContentFor(new global::Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery {
                AssemblyName = typeof(DealerColorPicker).GetTypeInfo().Assembly.GetName(), 
                ResourcePath = "Views/Menu/DealerColorPicker.xaml", 
                Instance = this})) {
                __InitComponentRuntime();
                return;
            }
            if (Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null && Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider(this.GetType()) != null) {
                __InitComponentRuntime();
                return;
            }
            global::Xamarin.Forms.RowDefinition row1;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(row1 = new global::Xamarin.Forms.RowDefinition(), new System.Uri("Views/Menu/DealerColorPicker.xaml;assembly=RedPoker.Android", System.UriKind.RelativeOrAbsolute), 10, 18);
            global::Xamarin.Forms.ColumnDefinition col1;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(col1 = new global::Xamarin.Forms.ColumnDefinition(), new System.Uri("Views/Menu/DealerColorPicker.xaml;assembly=RedPoker.Android", System.UriKind.RelativeOrAbsolute), 13, 18);
            global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView PopUp;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(PopUp = new global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView(), new System.Uri("Views/Menu/DealerColorPicker.xaml;assembly=RedPoker.Android", System.UriKind.RelativeOrAbsolute), 16, 14);
            global::Xamarin.Forms.DataTemplate ColorItem;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(ColorItem = new global::Xamarin.Forms.DataTemplate(), new System.Uri("Views/Menu/DealerColorPicker.xaml;assembly=RedPoker.Android", System.UriKind.RelativeOrAbsolute), 24, 22);
            global::DLToolkit.Forms.Controls.FlowListView __FlowListView1;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__FlowListView1 = new global::DLToolkit.Forms.Controls.FlowListView(), new System.Uri("Views/Menu/DealerColorPicker.xaml;assembly=RedPoker.Android", System.UriKind.RelativeOrAbsolute), 21, 14);
            global::Xamarin.Forms.Grid grid;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(grid = new global::Xamarin.Forms.Grid(), new System.Uri("Views/Menu/DealerColorPicker.xaml;assembly=RedPoker.Android", System.UriKind.RelativeOrAbsolute), 8, 10);
            global::TelviVia.Views.Menu.DealerColorPicker __rootElement;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__rootElement = this, new System.Uri("Views/Menu/DealerColorPicker.xaml;assembly=RedPoker.Android", System.UriKind.RelativeOrAbsolute), 2, 2);
            global::Xamarin.Forms.Internals.INameScope __nameScope = global::Xamarin.Forms.Internals.NameScope.GetNameScope(__rootElement) ?? new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope.SetNameScope(__rootElement, __nameScope);
            __nameScope.RegisterName("ColorItemList", (ColorItemList = __FlowListView1));
            if (__FlowListView1.StyleId == null) {
                __FlowListView1.StyleId = "ColorItemList";
            }
            row1.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("100*"));
            ((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.RowDefinition>)grid.GetValue(global::Xamarin.Forms.Grid.RowDefinitionsProperty)).Add(row1);
            col1.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("100*"));
            ((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.ColumnDefinition>)grid.GetValue(global::Xamarin.Forms.Grid.ColumnDefinitionsProperty)).Add(col1);
            PopUp.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
            PopUp.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 0);
            PopUp.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
            PopUp.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
            PopUp.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, new global::Xamarin.Forms.Color(0.09803921729326248D, 0.09803921729326248D, 0.09803921729326248D, 1D));
            PopUp.SetValue(global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.CornerRadiusProperty, 3D);
            PopUp.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(0D, 2D, 0D, 13D));
            grid.Children.Add(PopUp);
            __FlowListView1.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
            __FlowListView1.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 0);
            __FlowListView1.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, global::Xamarin.Forms.Color.Transparent);
            __FlowListView1.FlowItemTapped += this.ColorItemTapped;
            __FlowListView1.SetValue(global::Xamarin.Forms.ListView.SeparatorVisibilityProperty, global::Xamarin.Forms.SeparatorVisibility.Default);
            __FlowListView1.SetValue(global::Xamarin.Forms.ListView.HasUnevenRowsProperty, true);
            __FlowListView1.SetValue(global::DLToolkit.Forms.Controls.FlowListView.FlowColumnCountProperty, 3);
            __FlowListView1.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
            __FlowListView1.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
            global::Xamarin.Forms.DataTemplate __dataTemplate = ColorItem;
            ((global::Xamarin.Forms.Internals.IDataTemplate)__dataTemplate).LoadTemplate = delegate {
                global::Xamarin.Forms.RowDefinition row5;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(row5 = new global::Xamarin.Forms.RowDefinition(), new System.Uri("Views/Menu/DealerColorPicker.xaml;assembly=RedPoker.Android", System.UriKind.RelativeOrAbsolute), 27, 34);
                global::Xamarin.Forms.RowDefinition row6;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(row6 = new global::Xamarin.Forms.RowDefinition(), new System.Uri("Views/Menu/DealerColorPicker.xaml;assembly=RedPoker.Android", System.UriKind.RelativeOrAbsolute), 28, 34);
                global::Xamarin.Forms.RowDefinition row7;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(row7 = new global::Xamarin.Forms.RowDefinition(), new System.Uri("Views/Menu/DealerColorPicker.xaml;assembly=RedPoker.Android", System.UriKind.RelativeOrAbsolute), 29, 34);
                global::Xamarin.Forms.ColumnDefinition col5;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(col5 = new global::Xamarin.Forms.ColumnDefinition(), new System.Uri("Views/Menu/DealerColorPicker.xaml;assembly=RedPoker.Android", System.UriKind.RelativeOrAbsolute), 32, 34);
                global::Xamarin.Forms.ColumnDefinition col6;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(col6 = new global::Xamarin.Forms.ColumnDefinition(), new System.Uri("Views/Menu/DealerColorPicker.xaml;assembly=RedPoker.Android", System.UriKind.RelativeOrAbsolute), 33, 34);
                global::Xamarin.Forms.ColumnDefinition col7;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(col7 = new global::Xamarin.Forms.ColumnDefinition(), new System.Uri("Views/Menu/DealerColorPicker.xaml;assembly=RedPoker.Android", System.UriKind.RelativeOrAbsolute), 34, 34);
                global::Xamarin.Forms.ColumnDefinition col8;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(col8 = new global::Xamarin.Forms.ColumnDefinition(), new System.Uri("Views/Menu/DealerColorPicker.xaml;assembly=RedPoker.Android", System.UriKind.RelativeOrAbsolute), 35, 34);
                global::Xamarin.Forms.Xaml.BindingExtension __BindingExtension1;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__BindingExtension1 = new global::Xamarin.Forms.Xaml.BindingExtension(), new System.Uri("Views/Menu/DealerColorPicker.xaml;assembly=RedPoker.Android", System.UriKind.RelativeOrAbsolute), 38, 166);
                global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView __RoundedBoxView1;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__RoundedBoxView1 = new global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView(), new System.Uri("Views/Menu/DealerColorPicker.xaml;assembly=RedPoker.Android", System.UriKind.RelativeOrAbsolute), 38, 30);
                global::Xamarin.Forms.Xaml.BindingExtension __BindingExtension2;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__BindingExtension2 = new global::Xamarin.Forms.Xaml.BindingExtension(), new System.Uri("Views/Menu/DealerColorPicker.xaml;assembly=RedPoker.Android", System.UriKind.RelativeOrAbsolute), 39, 104);
                global::Xamarin.Forms.Image __Image1;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Image1 = new global::Xamarin.Forms.Image(), new System.Uri("Views/Menu/DealerColorPicker.xaml;assembly=RedPoker.Android", System.UriKind.RelativeOrAbsolute), 39, 30);
                global::Xamarin.Forms.Grid ColorItemGrid;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(ColorItemGrid = new global::Xamarin.Forms.Grid(), new System.Uri("Views/Menu/DealerColorPicker.xaml;assembly=RedPoker.Android", System.UriKind.RelativeOrAbsolute), 25, 26);
                global::Xamarin.Forms.Internals.INameScope __nameScope4 = new global::Xamarin.Forms.Internals.NameScope();
                global::Xamarin.Forms.Internals.NameScope.SetNameScope(ColorItemGrid, __nameScope4);
                row5.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("2.5"));
                ((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.RowDefinition>)ColorItemGrid.GetValue(global::Xamarin.Forms.Grid.RowDefinitionsProperty)).Add(row5);
                row6.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("35"));
                ((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.RowDefinition>)ColorItemGrid.GetValue(global::Xamarin.Forms.Grid.RowDefinitionsProperty)).Add(row6);
                row7.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("2.5"));
                ((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.RowDefinition>)ColorItemGrid.GetValue(global::Xamarin.Forms.Grid.RowDefinitionsProperty)).Add(row7);
                col5.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("2.5*"));
                ((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.ColumnDefinition>)ColorItemGrid.GetValue(global::Xamarin.Forms.Grid.ColumnDefinitionsProperty)).Add(col5);
                col6.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("50*"));
                ((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.ColumnDefinition>)ColorItemGrid.GetValue(global::Xamarin.Forms.Grid.ColumnDefinitionsProperty)).Add(col6);
                col7.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("20*"));
                ((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.ColumnDefinition>)ColorItemGrid.GetValue(global::Xamarin.Forms.Grid.ColumnDefinitionsProperty)).Add(col7);
                col8.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("2.5*"));
                ((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.ColumnDefinition>)ColorItemGrid.GetValue(global::Xamarin.Forms.Grid.ColumnDefinitionsProperty)).Add(col8);
                __RoundedBoxView1.SetValue(global::Xamarin.Forms.Grid.RowProperty, 1);
                __RoundedBoxView1.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 1);
                __RoundedBoxView1.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
                __RoundedBoxView1.SetValue(global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.BorderColorProperty, new global::Xamarin.Forms.Color(0.34117648005485535D, 0.34117648005485535D, 0.34117648005485535D, 1D));
                __RoundedBoxView1.SetValue(global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.BorderThicknessProperty, 2);
                __RoundedBoxView1.SetValue(global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.CornerRadiusProperty, 2D);
                global::Xamarin.Forms.BindingBase __BindingBase4 = null;
                __BindingExtension1.Path = "BackColor";
                __BindingBase4 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__BindingExtension1).ProvideValue(null);
                __RoundedBoxView1.SetBinding(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, __BindingBase4);
                ColorItemGrid.Children.Add(__RoundedBoxView1);
                global::Xamarin.Forms.BindingBase __BindingBase5 = null;
                __BindingExtension2.Path = "ImageOpacity2";
                __BindingBase5 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__BindingExtension2).ProvideValue(null);
                __Image1.SetValue(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("IconTick3"));
                __Image1.SetValue(global::Xamarin.Forms.Grid.RowProperty, 1);
                __Image1.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 1);
                __Image1.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
                __Image1.SetBinding(global::Xamarin.Forms.VisualElement.OpacityProperty, __BindingBase5);
                __Image1.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
                __Image1.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
                __Image1.SetValue(global::Xamarin.Forms.VisualElement.WidthRequestProperty, 25D);
                __Image1.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 25D);
                ColorItemGrid.Children.Add(__Image1);
                return ColorItemGrid;
            };
            __FlowListView1.SetValue(global::DLToolkit.Forms.Controls.FlowListView.FlowColumnTemplateProperty, ColorItem);
            grid.Children.Add(__FlowListView1);
            __rootElement.SetValue(global::Xamarin.Forms.ContentView.ContentProperty, grid);
        }
        
        /// <summary>
        /// Loads the XAML at runtime and looks up ColorItemList by name; InitializeComponent takes
        /// this path when a resource loader or XAML file provider supplies the content.
        /// </summary>
        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(DealerColorPicker));
            ColorItemList = this.FindByName<global::DLToolkit.Forms.Controls.FlowListView>("ColorItemList");
        }
    }
}
