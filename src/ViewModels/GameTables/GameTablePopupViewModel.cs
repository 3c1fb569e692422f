using TelviVia.Models;

namespace TelviVia.ViewModels.GameTables
{
    /// <summary>
    /// The view model of the table's popups; the hand history shows the hand on view through it.
    /// </summary>
    public class GameTablePopupViewModel : ChangePropertyClass
    {
        #region Hand history
        string _HHCurentHandNo;
        string _HHCurentHandStartDate;
        string _HHCurentHandBlinds;
        string _HHTourId;

        public string HHCurentHandNo
        {
            get { return _HHCurentHandNo; }
            set { SetProperty(ref _HHCurentHandNo, value); }
        }

        public string HHCurentHandStartDate
        {
            get { return _HHCurentHandStartDate; }
            set { SetProperty(ref _HHCurentHandStartDate, value); }
        }

        public string HHCurentHandBlinds
        {
            get { return _HHCurentHandBlinds; }
            set { SetProperty(ref _HHCurentHandBlinds, value); }
        }

        public string HHTourId
        {
            get { return _HHTourId; }
            set { SetProperty(ref _HHTourId, value); }
        }
        #endregion
    }
}
