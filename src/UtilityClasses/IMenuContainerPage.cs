/*
 * Contract for a page hosting a GTSlideMenuView, with a shown flag and settable show and hide
 * actions.
 */
using System;

namespace TelviVia.UtilityClasses
{
    public interface IMenuContainerPage
    {
        GTSlideMenuView SlideMenu { get; set; }
        bool IsShown { get; set; }
        Action ShowMenuAction { get; set; }
        Action HideMenuAction { get; set; }
    }
}
