/*
 * Android page renderer contract with three settable callbacks: element changed, a layout callback
 * taking a bool and four ints, and a size change taking four ints.
 */
using System;
using Xamarin.Forms.Platform.Android;

namespace TelviVia.Droid.Interface
{
    public interface ISlideOverKitPageRendererDroid
    {
        Action<ElementChangedEventArgs<Xamarin.Forms.Page>> OnElementChangedEvent { set; get; }
        Action<bool, int, int, int, int> OnLayoutEvent { set; get; }
        Action<int, int, int, int> OnSizeChangedEvent { set; get; }
    }
}
