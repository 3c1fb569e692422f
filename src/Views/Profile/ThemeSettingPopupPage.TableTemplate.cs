/*
 * Builds, in code, the view for one cell of the theme table: a grid holding a theme picture, an
 * overlay marking the chosen theme, and a bold name label. Each child binds to a property of the
 * cell's binding context. The nested template class returns a newly built grid from each
 * LoadDataTemplate call.
 */
namespace TelviVia.Views.Profile
{
    using System.CodeDom.Compiler;

    using Rg.Plugins.Popup.Pages;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using TelviVia.UtilityClasses;
    
    public partial class ThemeSettingPopupPage : PopupPage {

    /// <summary>
    /// Each LoadDataTemplate call builds a new grid, so cells never share view instances.
    /// </summary>
    private sealed class TableItemsCLSDataTemplate
    {
        internal object[] parentValues;
        internal ThemeSettingPopupPage root;
        internal object LoadDataTemplate() { return LoadTableThemeItem(); }
    }

    /// <summary>
    /// Row heights are 2.5, 10, 130, 30 and 2.5 units; the images sit in the 130 row and the label
    /// in the 30 row. Column stars of 2.5:75:20:2.5 give the two spanned middle columns 95 of every
    /// 100 shares.
    /// </summary>
    private static View LoadTableThemeItem() {
        var grid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition { Height = new GridLength(2.5) },
                new RowDefinition { Height = new GridLength(10) },
                new RowDefinition { Height = new GridLength(130) },
                new RowDefinition { Height = new GridLength(30) },
                new RowDefinition { Height = new GridLength(2.5) }
            },
            ColumnDefinitions =
            {
                new ColumnDefinition { Width = new GridLength(2.5, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(75, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(2.5, GridUnitType.Star) }
            }
        };

        var tableImage = new Image
        {
            VerticalOptions = LayoutOptions.Start,
            HorizontalOptions = LayoutOptions.Center,
            Aspect = Aspect.AspectFit,
            Margin = new Thickness(10)
        };
        tableImage.SetBinding(Image.SourceProperty, "TableImage");
        Grid.SetRow(tableImage, 2);
        Grid.SetColumn(tableImage, 1);
        Grid.SetColumnSpan(tableImage, 2);
        grid.Children.Add(tableImage);

        // Shares the picture's row and columns and is added after it, so it draws on top. It is
        // visible only when the bound ImageOpacity2 value is true.
        var selectedImage = new Image
        {
            Source = ImageSource.FromFile("SelectedTableTheme"),
            VerticalOptions = LayoutOptions.Start,
            HorizontalOptions = LayoutOptions.Center,
            Aspect = Aspect.AspectFit
        };
        Grid.SetRow(selectedImage, 2);
        Grid.SetColumn(selectedImage, 1);
        Grid.SetColumnSpan(selectedImage, 2);
        selectedImage.SetBinding(VisualElement.IsVisibleProperty, "ImageOpacity2");
        grid.Children.Add(selectedImage);

        // Spans the same two middle columns as the images, so the centred text lines up under
        // them.
        var nameLabel = new Label
        {
            HorizontalOptions = LayoutOptions.CenterAndExpand,
            VerticalOptions = LayoutOptions.Start,
            TextColor = Color.FromRgb(247, 198, 57),
            FontAttributes = FontAttributes.Bold,
            FontSize = 13,
            Margin = new Thickness(0, 0, 0, 10)
        };
        Grid.SetRow(nameLabel, 3);
        Grid.SetColumn(nameLabel, 1);
        Grid.SetColumnSpan(nameLabel, 2);
        nameLabel.SetBinding(Label.TextProperty, "TableDisplayName");
        grid.Children.Add(nameLabel);

        return grid;
    }
    }
}
