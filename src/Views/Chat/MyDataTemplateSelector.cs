using TelviVia.Models;
using Xamarin.Forms;

namespace RedPoker.CustomCells
{
    /// <summary>
    /// Chooses the chat row of a Message: an incoming line (avatar, time and sender, text on the
    /// left) or an outgoing one (time, text on the right). The two templates are made once, as a
    /// ListView with RecycleElement needs.
    /// </summary>
    public class MyDataTemplateSelector : DataTemplateSelector
    {
        readonly DataTemplate incomingDataTemplate = new DataTemplate(() => MessageCell(true));
        readonly DataTemplate outgoingDataTemplate = new DataTemplate(() => MessageCell(false));

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var message = item as Message;
            if (message == null)
                return null;
            return message.IsIncoming ? incomingDataTemplate : outgoingDataTemplate;
        }

        static ViewCell MessageCell(bool incoming)
        {
            var time = new Label { FontSize = 10, TextColor = Color.FromHex("#9E9E9E"), HorizontalOptions = incoming ? LayoutOptions.Start : LayoutOptions.End };
            time.SetBinding(Label.TextProperty, "TimeNPlayerName");
            var text = new Label { LineBreakMode = LineBreakMode.WordWrap, HorizontalOptions = incoming ? LayoutOptions.Start : LayoutOptions.End };
            text.SetBinding(Label.TextProperty, "Text");
            text.SetBinding(Label.FontSizeProperty, "ChatFontSize");
            text.SetBinding(Label.TextColorProperty, "PlayerChatColor");
            var lines = new StackLayout { Spacing = 0, HorizontalOptions = LayoutOptions.FillAndExpand, Children = { time, text } };
            var row = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(8, 2) };
            if (incoming)
            {
                var avatar = new Image { WidthRequest = 30, HeightRequest = 30, VerticalOptions = LayoutOptions.Start };
                avatar.SetBinding(Image.SourceProperty, "PlayerAvatar");
                row.Children.Add(avatar);
            }
            row.Children.Add(lines);
            return new ViewCell { View = row };
        }
    }
}
