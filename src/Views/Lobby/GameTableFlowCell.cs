using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.Lobby
{
    /// <summary>
    /// A ring table as a card of the lobby's grid view (layout in NewGameLobby.xaml).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GameTableFlowCell : ContentView
    {
        public GameTableFlowCell()
        {
            InitializeComponent();
        }
    }
}
