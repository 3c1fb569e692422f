// Stand-in for the MR.Gestures package, written for this project.
// The app imports this namespace without using anything from it; C# needs a type in a namespace
// for `using` to compile, so it gets one internal placeholder.

namespace MR.Gestures.Plugin
{
    internal static class Placeholder { }
}
