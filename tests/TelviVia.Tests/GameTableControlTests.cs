using System.Collections.Generic;
using System.Linq;
using TelviVia.Views.GameTables;
using TelviVia.Views.GameTables.SubViews;
using Xamarin.Forms;
using Xunit;

namespace TelviVia.Tests
{
    public class GameTableControlTests
    {
        /// <summary>
        /// The action buttons show the buttons of the turn's button set with its amounts (the call,
        /// then the least to raise to); the bet bar's amount, held to the most allowed, is what a
        /// raise sends; HIDECONTROL hides them.
        /// </summary>
        [Fact]
        public void ActionButtonsShowTheTurnsButtonSet()
        {
            AppHarness.Start();
            var table = new BaseGameTable(201, "Kyoto");
            var sent = new List<string>();
            CSTActionButtons buttons = AppHarness.OnUi(() => new CSTActionButtons { IsVisible = false });
            buttons.SetBaseTableEvent(table);
            buttons.OnButtonClickEvent += (action, value) => sent.Add(action + " " + value);
            List<Button> Shown() => ((StackLayout)buttons.Content).Children.OfType<Button>().Where(b => b.IsVisible).ToList();

            table.NotifyPlayerControl(0, "ACTION", new[] { "F,L,R", "20,40,1000", "60", "5" });
            AppHarness.WaitFor(() => buttons.IsVisible);
            Assert.Equal(new[] { "Fold", "Call 20", "Raise 40" }, AppHarness.OnUi(() => Shown().Select(b => b.Text).ToArray()));
            buttons.BetBar_UpdateButtonValue("F,L,R", 5000);
            AppHarness.OnUi(() => { Shown().ForEach(b => b.SendClicked()); return true; });
            Assert.Equal(new[] { "FOLD 0", "CALL 20", "RAISE 1000" }, sent);

            table.NotifyPlayerControl(0, "ACTION", new[] { "F,K,B", "20,1000", "60", "5" });
            AppHarness.WaitFor(() => Shown().Select(b => b.Text).SequenceEqual(new[] { "Fold", "Check", "Bet 20" }));
            table.NotifyPlayerControl(0, "HIDECONTROL", new[] { "" });
            AppHarness.WaitFor(() => !buttons.IsVisible);
        }
    }
}
