#pragma warning disable
namespace TelviVia.Views.Lobby {
	using System;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	
	
	[global::Xamarin.Forms.Xaml.XamlFilePathAttribute("D:\\Xamarin\\TELVIVIA\\TelviVia\\TelviVia\\Views\\Lobby\\NewTourneyLobby.xaml")]
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class NewTourneyLobby : global::Xamarin.Forms.ContentPage, global::System.IDisposable {
	}
}
