/*
 * Profile setting callbacks, each taking one object parameter, for font size, player color, dealer
 * color and winning text color.
 */
namespace TelviVia.Views.Menu
{
    public delegate void  FontSizeCommandDelegate(object objCommandParameter);
    public delegate void PlayerColorCommandDelegate(object objCommandParameter);
    public delegate void DealerColorCommandDelegate(object objCommandParameter);
    public delegate void WinningTextColorCommandDelegate(object objCommandParameter);
 }
