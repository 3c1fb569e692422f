// Stand-in for the Rg.Plugins.Popup package, written for this project.
// The app imports these namespaces without using anything from them; C# needs a type in a
// namespace for `using` to compile, so each gets one internal placeholder.

namespace Rg.Plugins.Popup
{
    internal static class Placeholder { }
}

namespace Rg.Plugins.Popup.Events
{
    internal static class Placeholder { }
}

namespace Rg.Plugins.Popup.Interfaces
{
    internal static class Placeholder { }
}
