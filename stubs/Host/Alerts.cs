// Host stand-in for the Android head, written for this project: the alert and action-sheet
// dialogs that pages open with DisplayAlert and DisplayActionSheet. The open dialog is the top
// of the screen; 'tap <button text>' answers it.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TelviVia.Host
{
    public static class HostAlerts
    {
        static readonly List<object> s_open = new List<object>();

        public static void Register()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(HostAlerts), Page.AlertSignalName, (page, args) => s_open.Add(args));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(typeof(HostAlerts), Page.ActionSheetSignalName, (page, args) => s_open.Add(args));
        }

        /// <summary>The open dialog as printed, or null when none is open.</summary>
        public static string Render()
        {
            object top = s_open.LastOrDefault();
            if (top == null) return null;
            var sb = new StringBuilder("== Alert ==\n");
            if (top is AlertArguments alert)
            {
                sb.Append("Label \"").Append(alert.Title).Append("\"\n");
                sb.Append("Label \"").Append(alert.Message).Append("\"\n");
                foreach (string button in new[] { alert.Accept, alert.Cancel }.Where(b => b != null))
                    sb.Append("Button \"").Append(button).Append("\"\n");
            }
            else if (top is ActionSheetArguments sheet)
            {
                sb.Append("Label \"").Append(sheet.Title).Append("\"\n");
                foreach (string button in sheet.Buttons.Concat(new[] { sheet.Destruction, sheet.Cancel }).Where(b => b != null))
                    sb.Append("Button \"").Append(button).Append("\"\n");
            }
            return sb.ToString();
        }

        /// <summary>Answers the open dialog with the button of that text; false when none matches.</summary>
        public static bool Answer(string text)
        {
            object top = s_open.LastOrDefault();
            if (top is AlertArguments alert && (text == alert.Accept || text == alert.Cancel))
            {
                s_open.Remove(top);
                alert.SetResult(text == alert.Accept && alert.Accept != null);
                return true;
            }
            if (top is ActionSheetArguments sheet && (sheet.Buttons.Contains(text) || text == sheet.Destruction || text == sheet.Cancel))
            {
                s_open.Remove(top);
                sheet.SetResult(text);
                return true;
            }
            return false;
        }
    }
}
