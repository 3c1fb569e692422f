/*
 * Game table sub-view callbacks. Radio buttons and action buttons pass an action type and a double
 * value, sliders pass a menu action or value, and bet bars pass an action type with a float
 * minimum. There is also table-tab selection by id, plus parameterless close notifications.
 */
namespace TelviVia.Views.GameTables.SubViews
{
    public delegate void RadioButtonCheckedDelegate(string ActionType, double ActionValue);
    public delegate void SliderControlMenuClickEvent(string ActionType);
    public delegate void SliderControlChangedEvent(double SliderValue);
    public delegate void ButtonClickDelegate(string ActionType, double ActionValue);
    public delegate void SlideUpMenuCloseEvent();
    public delegate void TabCardCommandDelegate(string ObjTableId);
    public delegate void OnBetbarValueChangeDelegate(string ActionType,float minval);
    public delegate void MultiTabBarClose();
}
