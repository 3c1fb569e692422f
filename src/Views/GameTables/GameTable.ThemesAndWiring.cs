/*
 * Registers this table in the app-wide player-card list, applies the table and card themes, resets
 * the main pot, and wires the seat controls and view-model callbacks to this page.
 * AddSmallTableTabBar builds a table key, adds the page's card entry to App.PlayerCardsList if no
 * entry with that key exists yet, then broadcasts "ChangeTopHeader". SetTableTheme and
 * SetFaceCardTheme read the shared settings, update the view model or the visible cards, and then
 * tell the player controls through objBaseGameTable. PlayersServerActions gives the seats and
 * buttons their event objects, subscribes handlers to the view model's actions, and loads layout
 * coordinates sized by Maxplayers. Every method logs exceptions through ModCommon.TraceLog and
 * does not rethrow them.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels.GameTables;
using TelviVia.Views.GameTables.SubViews;

namespace TelviVia.Views.GameTables
{
	public partial class GameTable : ContentPage, IDisposable
    {
        #region Add HighLight Of Table

        public void AddSmallTableTabBar()
        {
            try
            {
                if (IsTourney)
                {
                    // Tournament tables are keyed as "Tournamentid-tableid", so tournament 12,
                    // table 5 gives "12-5". RefererID gets the same string, so both values name
                    // the same table.
                    ObjPlayerCards.TableID = Convert.ToString(this.objTable.Tournamentid + "-" + this.objTable.tableid);
                    RefererID = Convert.ToString(this.objTable.Tournamentid + "-" + this.objTable.tableid);
                   
                }
                else
                {
                    // Cash tables are keyed by the table id alone, so table 5 gives "5".
                    ObjPlayerCards.TableID = Convert.ToString(this.objTable.tableid);
                    RefererID = Convert.ToString(this.objTable.tableid);
                  
                }

                ObjPlayerCards.IsHighlight = false;
                ObjPlayerCards.HighLightCard = GameTableCard.HIGHTLIGHT;
                // The match is an exact string comparison, so "5" and "12-5" count as different
                // tables.
                var lstplayercards = App.PlayerCardsList.Where(x => x.TableID == ObjPlayerCards.TableID).ToList();
                // The inner try means a failure while adding to the shared list is logged on its
                // own, and the header message below is still sent.
                try
                {
                    // The entry is added only when no entry for this key exists, so calling this
                    // method again for the same table does not add a duplicate.
                    if (lstplayercards == null || lstplayercards.Count == 0)
                    {
                        App.PlayerCardsList.Add(ObjPlayerCards);

                    }
                }
                catch (Exception ex)
                {
                    
                    ModCommon.TraceLog("GameTable - AddSmallTableTabBar[INNER]" + ex.Message + ex.StackTrace);
                }
                // The message is sent after the list update, so whatever handles "ChangeTopHeader"
                // runs with this table's entry already present.
                MessagingCenter.Send((App)Application.Current, "ChangeTopHeader");

            }
            catch (Exception ex)
            {
                
                ModCommon.TraceLog("GameTable - AddSmallTableTabBar" + ex.Message + ex.StackTrace);
            }
        }

        #endregion

        #region Set Table Theme Of Xamarin Forms
        /// <summary>
        /// This Method is used to set the current game table theme.
        /// </summary>
        public void SetTableTheme()
        {
            try
            {
                // Only an empty string falls back to "GameTable4". A null setting is not equal to
                // "", so it is assigned as it is.
                if (SettingsImplementationChanges.TABLENAME != "")
                    objGameTablesViewModel.TableBackground = SettingsImplementationChanges.TABLENAME;
                else
                    objGameTablesViewModel.TableBackground = "GameTable4";

                if (SettingsImplementationChanges.BACKCARDNAME != "")
                    objGameTablesViewModel.TableDealCard = SettingsImplementationChanges.BACKCARDNAME;
                else
                    objGameTablesViewModel.TableDealCard = "backcard1";

                // If objBaseGameTable has not been set, the view model still takes the new theme,
                // but the player controls are not told about it.
                objBaseGameTable?.NotifyPlayerControl(0, "CHANGETHEME", new string[] { "CHANGETHEME" });
            }
            catch (Exception ex)
            {
                // On any failure both values go back to the defaults, so the table is not left
                // with only half of a new theme.
                objGameTablesViewModel.TableBackground = "GameTable4";
                objGameTablesViewModel.TableDealCard = "backcard1";
                ModCommon.TraceLog("Error GameTableNew -  SetTableTheme " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        #endregion

        #region Set Face Card Theme Of Xamarin Forms
        /// <summary>
        /// This Method is used to set face card theme of xamarin forms.
        /// </summary>
        public void SetFaceCardTheme()
        {
            try
            {
                // Only slots that already show a card are redrawn. Blank slots stay blank, so a
                // theme change does not make undealt cards appear.
                if (TableCard1.CardSource != GameTableCard.BLANKIMAGE)
                {
                    TableCard1.SetCardValue("CHANGETHEME");
                }

                if (TableCard2.CardSource != GameTableCard.BLANKIMAGE)
                {
                    TableCard2.SetCardValue("CHANGETHEME");
                }

                if (TableCard3.CardSource != GameTableCard.BLANKIMAGE)
                {
                    TableCard3.SetCardValue("CHANGETHEME");
                }

                if (TableCard4.CardSource != GameTableCard.BLANKIMAGE)
                {
                    TableCard4.SetCardValue("CHANGETHEME");
                }

                if (TableCard5.CardSource != GameTableCard.BLANKIMAGE)
                {
                    TableCard5.SetCardValue("CHANGETHEME");
                }

                // The second row of community cards is redrawn only on RIT tables.
                if (IsRITTable)
                {
                    if (TableRITCard1.CardSource != GameTableCard.BLANKIMAGE)
                    {
                        TableRITCard1.SetCardValue("CHANGETHEME");
                    }

                    if (TableRITCard2.CardSource != GameTableCard.BLANKIMAGE)
                    {
                        TableRITCard2.SetCardValue("CHANGETHEME");
                    }

                    if (TableRITCard3.CardSource != GameTableCard.BLANKIMAGE)
                    {
                        TableRITCard3.SetCardValue("CHANGETHEME");
                    }

                    if (TableRITCard4.CardSource != GameTableCard.BLANKIMAGE)
                    {
                        TableRITCard4.SetCardValue("CHANGETHEME");
                    }

                    if (TableRITCard5.CardSource != GameTableCard.BLANKIMAGE)
                    {
                        TableRITCard5.SetCardValue("CHANGETHEME");
                    }
                }

                // After the table cards are redrawn, the player controls are told to redraw their
                // own cards in the new face-card theme.
                objBaseGameTable?.NotifyPlayerControl(0, "CHANGEFACECARDTHEME", new string[] { "CHANGEFACECARDTHEME" });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableNew -  SetFaceCardTheme " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        #endregion

        #region Set Main Pot Value
        /// <summary>
        /// This Method is used to reset the main pot value.
        /// </summary>
        public void SetMainPotDefaultPosition()
        {
            try
            {
                // The view model's pot and the MainPot chip display are both set to zero, so the
                // shown value and the bound value agree.
                objGameTablesViewModel.PotValue = 0;
                MainPot.PlayerChipValue = 0;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableNew -  SetMainPotDefaultPosition " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        #endregion

        #region Player Control Event
        /// <summary>
        /// To Implement Player Control Events here
        /// </summary>
        public void PlayersServerActions()
        {
            try
            {
                // All ten seats get the same objBaseGameTable, which is the object the theme
                // methods notify. The action and pre-play buttons each get their own event object.
                Player1.SetBaseTableEvent(objBaseGameTable);
                Player2.SetBaseTableEvent(objBaseGameTable);
                Player3.SetBaseTableEvent(objBaseGameTable);
                Player4.SetBaseTableEvent(objBaseGameTable);
                Player5.SetBaseTableEvent(objBaseGameTable);
                Player6.SetBaseTableEvent(objBaseGameTable);
                Player7.SetBaseTableEvent(objBaseGameTable);
                Player8.SetBaseTableEvent(objBaseGameTable);
                Player9.SetBaseTableEvent(objBaseGameTable);
                Player10.SetBaseTableEvent(objBaseGameTable);
                PlayerActionButton.SetBaseTableEvent(objBaseGameTableAction);
                PlayerPrePlayButton.SetBaseTableEvent(objBaseGameTablePrePlayeAction);

                // These handlers are added with +=, so if this method runs twice, each action gets
                // a second subscription and its handler runs twice.
                objGameTablesViewModel.ReserveAction += (obj, obj2) => { OnReserveAction(obj, obj2); };
                objGameTablesViewModel.OpenPlayerSeatControlAction += () => { OnOpenPlayerSeatControlAction(); };
                objGameTablesViewModel.MarkReserveAction += (obj) => { OnMarkReserveAction(obj); };
                objGameTablesViewModel.SetReserveUnReserveAction += (obj, obj2) => { OnSetReserveUnReserveAction(obj, obj2); };
                objGameTablesViewModel.SetPlayerCardsAnimationAction += (obj) => { OnSetPlayerCardsAnimationAction(obj); };
                objGameTablesViewModel.SetPlayerChipsAction += (obj, obj2) => { OnSetPlayerChipsAction(obj, obj2); };
                // This is the only handler here that moves its work to the main thread. Its
                // try/catch is inside the dispatched lambda because an exception thrown there
                // happens later, on the UI thread, and would not reach the outer catch.
                objGameTablesViewModel.SetPlayerSeatControlAction += () =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            OnSetPlayerSeatControlAction();
                        }
                        catch (Exception ex)
                        {
                            ModCommon.TraceLog("Error GameTableLayer -  SetPlayerSeatControlAction[INNER] " + ex.Message.ToString() + ex.StackTrace);
                        }
                    });
                };
                objGameTablesViewModel.SetClearTableAction += () => { OnSetClearTableAction(); };
                objGameTablesViewModel.SetClearTableActionWithAnimation += () => { OnSetClearTableActionWithAnimation(); };
                objGameTablesViewModel.OpenCustomCreditPopup += async () => { await OnOpenCustomCreditPopup(); };

                // Each handler takes the round and up to three cards and passes them to the
                // matching animation method. The RIT handler below drives the second board.
                objGameTablesViewModel.SetTableRoundAction += async (round, card1, card2, card3) => {
                    await OpenCardAnimation(round, card1, card2, card3);
                };
                objGameTablesViewModel.SetRITTableRoundAction += async (round, card1, card2, card3) => {
                    await OpenRITCardAnimation(round, card1, card2, card3);
                };

                // The second argument is ignored, and only the first is passed on.
                objGameTablesViewModel.SetAllPlayerAction += (obj, obj2) => { OnSetAllPlayerAction(obj); };
                objGameTablesViewModel.SetDrawCommunityCards += async (obj, boj1, boj2, boj3, boj4) => { await DrawCommunityCards1(obj, boj1, boj2, boj3, boj4); };

                // All four coordinate sets are looked up by Maxplayers converted to an int. If
                // that conversion fails, the error is logged and the coordinates stay unset, while
                // the subscriptions made above remain in place.
                PlayerDealerCoordinate = AnimationCLS.GetPlayerDealerCordinateNew(Convert.ToInt32(objGameTablesViewModel.Maxplayers));
                TempPlayerDealerCoordinate = AnimationCLS.GetPlayerDealerCordinateNew(Convert.ToInt32(objGameTablesViewModel.Maxplayers));
                PlayerChipCoordinate = AnimationCLS.GetPlayerChipCoordinateNew(Convert.ToInt32(objGameTablesViewModel.Maxplayers));
                PlayerSeatCoordinate = AnimationCLS.GetPlayerControlCordinateNew(Convert.ToInt32(objGameTablesViewModel.Maxplayers));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableNew -  PlayersServerActions " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        #endregion
    }
}
