/*
 * An Entry that only carries flags and does nothing with them itself. IsOnlyNumbers is the one
 * bindable property, so it alone can be the target of a binding or a style setter. The other flags
 * are plain properties: XAML or code can set them, but they raise no change notice.
 */
using Xamarin.Forms;

namespace TelviVia.NativeControls
{
    /// <summary>
    /// Entry whose flags choose the native keyboard and background in the platform renderer.
    /// </summary>
    public class NativeEntry : Entry
    {
        public bool IsAllLetersCap { get; set; }
        /// <summary>
        /// Registered with a default of false, so the flag stays off unless it is set or bound.
        /// </summary>
        public static readonly BindableProperty IsOnlyNumbersProperty = BindableProperty.Create(nameof(IsOnlyNumbers), typeof(bool), typeof(NativeEntry), false);
        public bool IsOnlyNumbers { get { return (bool)GetValue(IsOnlyNumbersProperty); } set { SetValue(IsOnlyNumbersProperty, value); } }
        public bool IsOnlyDecimal { get; set; }
        public bool IsCustomtPassword { get; set; }
        public bool IsTxtSearchMember { get; set; }
        public bool IsHideBG { get; set; }
        public bool IsShowBG { get; set; }
        public bool IsShowBGC { get; set; }
        public bool IsLoginUserNameBG { get; set; }
        public bool IsLoginPassBG { get; set; }
        public bool IsPlaneTextBG { get; set; }
        public bool IsBorderless { get; set; }
        public bool IsPlayerEntry { get; set; }
    }
}
