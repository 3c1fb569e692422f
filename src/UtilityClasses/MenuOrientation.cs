/*
 * Flags enum whose only member, BottomToTop, has the implicit value zero.
 */
using System;

namespace TelviVia.UtilityClasses
{
    [Flags]
    public enum MenuOrientation
    {
        BottomToTop
    }
}
