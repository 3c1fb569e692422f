using System;
using TelviVia.UtilityClasses;
using Xamarin.Forms;

namespace TelviVia.NativeControls
{
    /// <summary>
    /// Image whose platform renderer reports the colour of the touched pixel as "#RRGGBB".
    /// </summary>
    public class CustomImage : Image
    {
        public static readonly BindableProperty HEXValueProperty = BindableProperty.Create(nameof(HEXValue), typeof(string), typeof(CustomImage), string.Empty);

        /// <summary>
        /// The last colour touched; the renderer hands it back when the touch falls outside the picture.
        /// </summary>
        public string HEXValue { get { return (string)GetValue(HEXValueProperty); } set { SetValue(HEXValueProperty, value); } }

        public void OnPressed(string hexValue)
        {
            try
            {
                HEXValue = hexValue;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CustomImage-OnPressed " + ex.Message);
            }
        }
    }
}
