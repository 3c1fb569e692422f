using System.ComponentModel;
using Xamarin.Forms;

namespace TelviVia.Views.GameTables
{
    /// <summary>
    /// The table's social side that no other piece starts: the own avatar changed at the table
    /// (SetPlayerAvatarPopup keeps it as the main user's picture) is announced to the seat
    /// (MYAVATAR through ChangePlayerProfile), and the emoji movers are shown, so an emoji thrown
    /// by PlayOtherPlayerEmoji (which fades them in) can be seen flying to its seat.
    /// </summary>
    public partial class GameTable
    {
        public void SubscribeTableSocial()
        {
            App.objMainUserViewModel.PropertyChanged += MainUser_PropertyChanged;
            foreach (Image mover in new[] { EmojiMover1, EmojiMover2, EmojiMover3, EmojiMover4, EmojiMover5, EmojiMover6, EmojiMover7, EmojiMover8, EmojiMover9, EmojiMover10 })
                mover.IsVisible = true;
        }

        void MainUser_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ProfileImageSource")
                ChangePlayerProfile((App.objMainUserViewModel.ProfileImageSource as UriImageSource)?.Uri?.ToString());
        }
    }
}
