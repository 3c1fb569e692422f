/*
 * Handles the tournament commands, each passed as its name and its fields, and keeps the table's
 * record of its hands. The level clock is a single System.Timers.Timer that LEVELTIME creates once
 * and TOURNAMENTFINISHED disposes. Popup changes are posted with Device.BeginInvokeOnMainThread.
 * TOURNAMENTPAYOUT has to arrive before TOURNAMENTFINISHED, because the winner panel shows the
 * amount that the payout stored.
 */
using System;
using System.Linq;
using System.Timers;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using Xamarin.Forms;

namespace TelviVia.Views.GameTables
{
    /// <summary>
    /// The tournament table's commands (level time, rebuy and add-on offers, the payout
    /// and the end of the tournament) and the table's record of its hands.
    /// </summary>
    public partial class GameTable
    {
        /// <summary>The player's winnings from TOURNAMENTPAYOUT, shown when the tournament finishes.</summary>
        double TourneyWinningAmount;
        /// <summary>FINALDEAL carries no time: the server holds a deal offer this long.</summary>
        const int DealSeconds = 30;

        #region Tournament table
        /// <summary>
        /// LEVELTIME, ACTIVATEREBUY, ADDONCHIPS, the deal (VISIBLEICM, ICMAGREEDCOUNT, FINALDEAL),
        /// TOURNAMENTPAYOUT and TOURNAMENTFINISHED at a tournament table.
        /// </summary>
        private void OnTourneyTableCommand(string command, string[] cmdArray)
        {
            switch (command)
            {
                case "LEVELTIME"://$LEVELTIME,seconds$
                    // Each LEVELTIME resets the countdown. Only the first one creates and hooks
                    // the timer, so later ones never add a second Elapsed handler. Start on a
                    // timer that is already running leaves it running.
                    levelChangeCounter = int.Parse(cmdArray[1]);
                    objGameTablesViewModel.LevelTime = "Level Time: " + ToLevelTime(levelChangeCounter);
                    if (levelChangeTimer == null)
                    {
                        levelChangeTimer = new Timer(1000);
                        levelChangeTimer.Elapsed += OnLevelTimeElapsed;
                    }
                    levelChangeTimer.Start();
                    break;
                case "ACTIVATEREBUY"://$ACTIVATEREBUY,seconds,balance,cost,chips,taken/allowed$
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        TourneyAddOnRebuy.IsVisible = true;
                        // Every field is passed on as text and is not parsed here. A line with
                        // fewer than six fields throws IndexOutOfRangeException inside the posted
                        // action.
                        TourneyAddOnRebuy.LoadTourneyAddonRebuyInfo(new TournamentRebuyAddOnData
                        {
                            HeaderText = "Rebuy",
                            TotalTime = cmdArray[1],
                            EligibleBalance = cmdArray[2],
                            RubuyCost = cmdArray[3],
                            ChipsToAdded = cmdArray[4],
                            TotalRebuys = cmdArray[5],
                        });
                        PlayerMenuControl.IsActiveThreshold(true);
                    });
                    break;
                case "ADDONCHIPS"://$ADDONCHIPS,seconds,chips,cost$
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        TourneyAddOnRebuy.IsVisible = true;
                        TourneyAddOnRebuy.LoadTourneyAddonRebuyInfo(new TournamentRebuyAddOnData { HeaderText = "Add on", TotalTime = cmdArray[1], AddOnChips = cmdArray[2], AddOnAmount = cmdArray[3] });
                    });
                    break;
                case "VISIBLEICM"://$VISIBLEICM,hand,table$: the slide-up panel offers "Ready to deal"
                    Device.BeginInvokeOnMainThread(() => slideUp.IsDealEnable = true);
                    break;
                case "ICMAGREEDCOUNT"://$ICMAGREEDCOUNT,agree,total,visible,hand,table$
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        TourneyDealView.ReadyToDeal = cmdArray[1] + "/" + cmdArray[2];
                        // The agreed count always updates. An open deal popup closes as soon as
                        // the visible flag is anything other than "1".
                        if (cmdArray[3] != "1" && TourneyDealView.IsVisible)
                            TourneyDealView.ClosePopup();
                    });
                    break;
                case "FINALDEAL"://$FINALDEAL,rank]name-payout|...,table$
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        TourneyDealView.IsVisible = true;
                        TourneyDealView.LoadTourneyDealInfo(cmdArray[1], DealSeconds, 0);
                    });
                    break;
                case "TOURNAMENTPAYOUT"://$TOURNAMENTPAYOUT,name:chips:won:place,...,hand,table$
                    // Entries are split on ',' and each entry on ':'. The first one with at least
                    // four fields whose place matches MyPlace wins. For example,
                    // "ann:1500:250.5:2" with MyRank "Rank 2" stores 250.5. If nothing matches,
                    // the earlier amount is kept.
                    var mine = cmdArray[1].Split(',').Select(x => x.Split(':')).FirstOrDefault(x => x.Length > 3 && x[3] == MyPlace());
                    if (mine != null)
                        TourneyWinningAmount = Convert.ToDouble(mine[2], System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case "TOURNAMENTFINISHED"://$TOURNAMENTFINISHED,winner$
                    objGameTablesViewModel.TourenyWinnerName = cmdArray[1];
                    // After disposal the field is nulled, so a later LEVELTIME builds a new timer
                    // instead of starting a disposed one.
                    if (levelChangeTimer != null)
                    {
                        levelChangeTimer.Stop();
                        levelChangeTimer.Dispose();
                        levelChangeTimer = null;
                    }
                    objGameTablesViewModel.LevelTime = "Tournament finished";
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        TourneyAddOnRebuy.ClosePopup();
                        ObjTourneyWinnerPanel.IsVisible = true;
                        ObjTourneyWinnerPanel.AddMessage(objGameTablesViewModel.TourneyName, TourneyWinningAmount, MyPlace());
                    });
                    // Closing the table is started but not awaited, so the panel shows while it
                    // runs.
                    _ = CloseTableAfterTourneyFinishAsync();
                    break;
            }
        }

        /// <summary>Each second of the level: the time left, then that the level changes at the next hand.</summary>
        private void OnLevelTimeElapsed(object sender, ElapsedEventArgs e)
        {
            // This runs on a thread-pool thread. The counter is decremented before it is shown, so
            // a counter of 2 shows 00:01 and then 00:00, and the next tick shows the change
            // message. The timer keeps ticking at zero until the next LEVELTIME or the finish.
            if (levelChangeCounter <= 0)
                objGameTablesViewModel.LevelTime = "Level will change on next hand";
            else
                objGameTablesViewModel.LevelTime = "Level Time: " + ToLevelTime(--levelChangeCounter);
        }

        /// <summary>The place in MYRANK ("Rank 2"), after the five characters TourneyInfo also drops.</summary>
        string MyPlace()
        {
            string rank = objGameTablesViewModel.MyRank ?? "";
            // "Rank 2" gives "2". A null rank gives "", and a string of five characters or fewer
            // comes back whole.
            return rank.Length > 5 ? rank.Substring(5) : rank;
        }

        static string ToLevelTime(int seconds)
        {
            // 125 gives "02:05" and 3725 gives "01:02:05". The hh field holds only the hours
            // within a day, so 90000 seconds shows "01:00:00".
            return TimeSpan.FromSeconds(seconds).ToString(seconds >= 3600 ? @"hh\:mm\:ss" : @"mm\:ss");
        }
        #endregion

        #region The table's hands
        /// <summary>
        /// At CLEARTABLE the hand that ended (the one the player was dealt into) goes into the
        /// table's record, which the menu's HANDHISTORY shows.
        /// </summary>
        private void StoreEndedHand()
        {
            LastHandDetailsList hand = CurrentHandDeatials;
            // A hand with no number greater than zero is never recorded.
            if (hand == null || hand.HandNumber <= 0)
                return;
            // The field is cleared at once rather than inside the posted action, so a repeated
            // call finds null and stores nothing twice. The local copy keeps the hand for the
            // action.
            CurrentHandDeatials = null;
            Device.BeginInvokeOnMainThread(() =>
            {
                // A hand number already in the list is skipped, which keeps one entry per hand.
                if (!tablePlayerHandList.Any(x => x.HandNumber == hand.HandNumber))
                    tablePlayerHandList.Add(hand);
            });
        }
        #endregion
    }
}
