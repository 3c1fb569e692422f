using System;
using TelviVia.InternetModule;
using TelviVia.Language;
using TelviVia.Model;
using TelviVia.Model.Tournament;
using TelviVia.Themes;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class PlayerHandHistory : PopupPage, IDisposable
    {
    }
}
