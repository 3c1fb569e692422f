// Stand-ins written for this project: namespaces of outside packages that the app imports
// without using anything from them (Xam.Plugin.SimpleAudioPlayer, Plugin.CurrentActivity,
// Plugin.Badge, Plugin.Toast, Plugin.Share, TouchView, Lottie, Xamarin.FFImageLoading,
// modernhttpclient, ScanbotSDK.Xamarin.Forms, SkiaSharp.Views.Forms). C# needs a type in a
// namespace for `using` to compile, so each gets one internal placeholder.

namespace Plugin.SimpleAudioPlayer { internal static class Placeholder { } }
namespace Plugin.CurrentActivity { internal static class Placeholder { } }
namespace Plugin.Badge.Abstractions { internal static class Placeholder { } }
namespace Plugin.Toast { internal static class Placeholder { } }
namespace Plugin.Toast.Abstractions { internal static class Placeholder { } }
namespace Plugin.Share.Abstractions { internal static class Placeholder { } }
namespace TouchEffect.Forms { internal static class Placeholder { } }
namespace TouchEffect.Effects { internal static class Placeholder { } }
namespace TouchEffect.Effect { internal static class Placeholder { } }
namespace Lottie.Forms { internal static class Placeholder { } }
namespace FFImageLoading { internal static class Placeholder { } }
namespace FFImageLoading.Transformations { internal static class Placeholder { } }
namespace ModernHttpClient { internal static class Placeholder { } }
namespace ScanbotSDK.Xamarin.Forms { internal static class Placeholder { } }
namespace SkiaSharp.Views.Forms { internal static class Placeholder { } }
