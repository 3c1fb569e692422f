using TelviVia.Models;

namespace TelviVia.ViewModels.CommanPages
{
    /// <summary>
    /// View model of the common popup pages.
    /// </summary>
    public class CommonPagesViewModel : ChangePropertyClass
    {
    }
}
