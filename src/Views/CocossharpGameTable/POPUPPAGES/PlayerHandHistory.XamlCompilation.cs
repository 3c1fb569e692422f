using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelviVia.Views.CocossharpGameTable.AllPopups;
using TelviVia.Models;
using Newtonsoft.Json;
using RedPoker.Helpers;

namespace TelviVia.Views.CocossharpGameTable.POPUPPAGES
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PlayerHandHistory : PopupPage, IDisposable
	{
	}
}
