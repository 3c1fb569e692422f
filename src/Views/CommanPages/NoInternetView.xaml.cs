/*
 * Code-behind for a XAML-compiled content view whose constructor only builds its declared markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.CommanPages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NoInternetView : ContentView
	{
		public NoInternetView()
		{
			InitializeComponent();
		}
	}
}
