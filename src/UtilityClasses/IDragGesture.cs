/*
 * Drag contract for a sliding menu: begin, move and finish a drag, and lay out or return the show
 * and hide positions as Rectangle values. It also resizes for a GTSlideMenuView and exposes layout
 * and background-visibility callbacks.
 */
using System;

namespace TelviVia.UtilityClasses
{
    public interface IDragGesture
    {       
        void DragBegin(double x, double y);       
        void DragMoving(double x, double y);       
        void DragFinished();

        Action<double, double, double, double, double> RequestLayout { get; set; }
        void LayoutShowStatus();
        void LayoutHideStatus();
        Rectangle GetShowPosition();
        Rectangle GetHidePosition();
        void UpdateLayoutSize(GTSlideMenuView view);

        Action<bool, double> NeedShowBackgroundView { get; set; }
    }
}
