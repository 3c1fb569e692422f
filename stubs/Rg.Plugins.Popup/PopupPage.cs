// Stand-in for the Rg.Plugins.Popup package, written for this project.
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Interfaces.Animations;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    /// <summary>A page shown above the current page by <see cref="PopupNavigation"/>.</summary>
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty =
            BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);

        public static readonly BindableProperty HasKeyboardOffsetProperty =
            BindableProperty.Create(nameof(HasKeyboardOffset), typeof(bool), typeof(PopupPage), true);

        public static readonly BindableProperty AnimationProperty =
            BindableProperty.Create(nameof(Animation), typeof(IPopupAnimation), typeof(PopupPage));

        public bool CloseWhenBackgroundIsClicked
        {
            get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty);
            set => SetValue(CloseWhenBackgroundIsClickedProperty, value);
        }

        public bool HasKeyboardOffset
        {
            get => (bool)GetValue(HasKeyboardOffsetProperty);
            set => SetValue(HasKeyboardOffsetProperty, value);
        }

        public IPopupAnimation Animation
        {
            get => (IPopupAnimation)GetValue(AnimationProperty);
            set => SetValue(AnimationProperty, value);
        }

        /// <summary>
        /// Host hook: a tap on the background around the popup. Closes the popup when
        /// CloseWhenBackgroundIsClicked is set and the popup is open.
        /// </summary>
        public Task SendBackgroundClick()
        {
            if (!CloseWhenBackgroundIsClicked || !PopupNavigation.Instance.PopupStack.Contains(this))
                return Task.CompletedTask;
            return PopupNavigation.Instance.RemovePageAsync(this);
        }

        /// <summary>
        /// False: the back button is not handled here, so the popup closes
        /// (see <see cref="PopupNavigation.SendBackPressed"/>). Pages return true to stay open.
        /// </summary>
        protected override bool OnBackButtonPressed() => false;
    }
}
