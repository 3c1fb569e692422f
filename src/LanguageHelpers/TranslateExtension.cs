using System;
using Plugin.Multilingual;
using TelviVia.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.LanguageHelpers
{
    /// <summary>
    /// {i18n:Translate Text=key}: the string of the key in the chosen language, or the key
    /// itself where the resources have none.
    /// </summary>
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
                return string.Empty;
            return AppResources.ResourceManager.GetString(Text, CrossMultilingual.Current.CurrentCultureInfo) ?? Text;
        }
    }
}
