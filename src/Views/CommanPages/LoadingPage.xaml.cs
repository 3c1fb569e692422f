/*
 * A content view with no logic of its own; the constructor loads its layout from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingPage : ContentView
    {
        public LoadingPage()
        {
            InitializeComponent();
        }

    }
}
