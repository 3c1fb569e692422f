using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Runtime;
using TelviVia.UtilityClasses;
using System.Timers;
using Rg.Plugins.Popup;
using Rg.Plugins.Popup.Services;
using System.Diagnostics;
using Rg.Plugins.Popup.Contracts;
using Plugin.SimpleAudioPlayer;



#if __ANDROID__

using TouchEffect = TelviVia.Droid.Effects.TouchEffect;
using Rg.Plugins.Popup.Droid;

#endif
#if __IOS__
using TouchEffect = TelviVia.iOS.Effects.TouchEffect;
#endif
using TelviVia.Models;
using TelviVia.Views.GameTables;

namespace TelviVia.Views.GameTableVisualizer
{
    public partial class GameTableHandVisualizer : ContentPage, IDisposable
    {

        private void OnSetPlayerChipsAction(int seatNo, double ChipValue)
        {
            try
            {
                switch (seatNo)
                {
                    case 1:
                        PlayerChip1.PlayerChipValue = ChipValue;
                        break;
                    case 2:
                        PlayerChip2.PlayerChipValue = ChipValue;
                        break;
                    case 3:
                        PlayerChip3.PlayerChipValue = ChipValue;
                        break;
                    case 4:
                        PlayerChip4.PlayerChipValue = ChipValue;
                        break;
                    case 5:
                        PlayerChip5.PlayerChipValue = ChipValue;
                        break;
                    case 6:
                        PlayerChip6.PlayerChipValue = ChipValue;
                        break;
                    case 7:
                        PlayerChip7.PlayerChipValue = ChipValue;
                        break;
                    case 8:
                        PlayerChip8.PlayerChipValue = ChipValue;
                        break;
                    case 9:
                        PlayerChip9.PlayerChipValue = ChipValue;
                        break;
                    case 10:
                        PlayerChip10.PlayerChipValue = ChipValue;
                        break;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer -  OnSetPlayerChipsAction " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        private string convertToHHMMSS(double seconds)
        {
            try
            {
                double sec_num = seconds;
                double minutes = Math.Floor(sec_num % 3600d / 60d);
                double seconds1 = sec_num % 3600d % 60d;
                double Hours = (Math.Floor(sec_num / 3600d));

                string returnvalueHours = Hours == 0 ? "" : doubleDigitFormat(Hours) + ":";
                string returnvalueMinutes = doubleDigitFormat(minutes) + ":";
                string returnvalueSeconds = doubleDigitFormat(seconds1);

                return returnvalueHours + returnvalueMinutes + returnvalueSeconds;
            }
            catch (Exception Exc)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer -  convertToHHMMSS " + Exc.Message.ToString() + Exc.StackTrace);
                return "0";
            }
        }

        private string doubleDigitFormat(double num)
        {
            try
            {
                return (num < 10 ? "0" + num.ToString() : num.ToString());
            }
            catch (Exception Exc)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer -  doubleDigitFormat " + Exc.Message.ToString() + Exc.StackTrace);
                return num.ToString();
            }
        }

        private void OnTimedEvent(object sender, ElapsedEventArgs e)
        {
            try
            {
                if (levelChangeCounter <= 0)
                {
                    objGameTablesViewModel.LevelTime = "Level will change on next hand";

                }
                else
                {
                    levelChangeCounter--;
                    objGameTablesViewModel.LevelTime = "Level Time: " + convertToHHMMSS(Convert.ToDouble(levelChangeCounter));
                }

            }
            catch (Exception Exc)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer OnTimedEvent2 " + Exc.Message.ToString() + Exc.StackTrace);
            }
        }

        private void OnTourneyBreak(object sender, ElapsedEventArgs e)
        {
            try
            {
                if (tourneyCounter <= 0)
                {
                    objGameTablesViewModel.LevelTime = "";
                }
                else
                {
                    tourneyCounter--;
                    objGameTablesViewModel.LevelTime = "Tournament resumes in: " + convertToHHMMSS(Convert.ToDouble(tourneyCounter));
                    if (objGameTablesViewModel.LevelTime == "Tournament resumes in: 00:00")
                    {
                        objGameTablesViewModel.LevelTime = "";
                        if (levelChangeTimer != null) levelChangeTimer.Stop();
                        {
                            levelChangeTimer = null;
                        }
                    }
                }

            }
            catch (Exception Exc)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer -  OnTourneyBreak " + Exc.Message.ToString() + Exc.StackTrace);
            }
        }

        private void OnTourneyStart(object sender, ElapsedEventArgs e)
        {
            try
            {
                if (levelChangeCounter <= 0)
                {
                    objGameTablesViewModel.LevelTime = "";
                }
                else
                {
                    levelChangeCounter--;
                    objGameTablesViewModel.LevelTime = "Tournament starting in " + convertToHHMMSS(Convert.ToDouble(levelChangeCounter));
                }

            }
            catch (Exception Exc)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer -  OnTourneyStart " + Exc.Message.ToString() + Exc.StackTrace);
            }
        }

        private void OnClearTableAction()
        {
            if (objGameTablesViewModel.MySeatNo > 0)
                objBaseGameTable?.NotifyPlayerControl(0, "CLEARDETAILS", new string[1] { "1" });
            else
                objBaseGameTable?.NotifyPlayerControl(0, "CLEARDETAILS", new string[1] { "0" });
        }

        private void OnSetClearTableAction()
        {
            try
            {
                if (objGameTablesViewModel.IsClearTableWithAnimation) { return; }

                PlayerChip1.PlayerChipValue = 0;
                PlayerChip2.PlayerChipValue = 0;
                PlayerChip3.PlayerChipValue = 0;
                PlayerChip4.PlayerChipValue = 0;
                PlayerChip5.PlayerChipValue = 0;
                PlayerChip6.PlayerChipValue = 0;
                PlayerChip7.PlayerChipValue = 0;
                PlayerChip8.PlayerChipValue = 0;
                PlayerChip9.PlayerChipValue = 0;
                PlayerChip10.PlayerChipValue = 0;
                objGameTablesViewModel.PotValue = 0;
                objGameTablesViewModel.IsPlayerChipsVisible = false;
                if (!objGameTablesViewModel.IsPreFlopTable)
                {
                    objGameTablesViewModel.IsPreFlopTable = true;
                }
                MainPot.PlayerChipValue = 0;
                ActionButtons = string.Empty;
                moveSidePotArray.Clear();
                sidePotArray.Clear();
                if (splitPotList != null)
                {
                    splitPotList.Clear();
                }
                SplitPotCount = 0;
                SidePot1.PlayerChipValue = 0;
                SidePot2.PlayerChipValue = 0;
                SidePot3.PlayerChipValue = 0;
                SidePot4.PlayerChipValue = 0;
                SidePot5.PlayerChipValue = 0;
                SidePot6.PlayerChipValue = 0;
                SidePot7.PlayerChipValue = 0;
                SidePot8.PlayerChipValue = 0;
                SidePot9.PlayerChipValue = 0;
                TableCard1.SetCardValue(GameCardValues.CLEARIMAGE);
                TableCard2.SetCardValue(GameCardValues.CLEARIMAGE);
                TableCard3.SetCardValue(GameCardValues.CLEARIMAGE);
                TableCard4.SetCardValue(GameCardValues.CLEARIMAGE);
                TableCard5.SetCardValue(GameCardValues.CLEARIMAGE);
                if (IsRITTable)
                {
                    TableRITCard1.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableRITCard2.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableRITCard3.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableRITCard4.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableRITCard5.SetCardValue(GameCardValues.CLEARIMAGE);
                }
                objBaseGameTable?.NotifyPlayerControl(0, "HIDECARDS", new string[] { "HIDECARDS" });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer -  OnSetClearTableAction" + ex.Message.ToString() + ex.StackTrace);
            }
        }

        private void OnSetClearTableActionWithAnimation()
        {
            try
            {
                objGameTablesViewModel.IsClearTableWithAnimation = true;
                PlayerChip1.PlayerChipValue = 0;
                PlayerChip2.PlayerChipValue = 0;
                PlayerChip3.PlayerChipValue = 0;
                PlayerChip4.PlayerChipValue = 0;
                PlayerChip5.PlayerChipValue = 0;
                PlayerChip6.PlayerChipValue = 0;
                PlayerChip7.PlayerChipValue = 0;
                PlayerChip8.PlayerChipValue = 0;
                PlayerChip9.PlayerChipValue = 0;
                PlayerChip10.PlayerChipValue = 0;
                objGameTablesViewModel.PotValue = 0;
                objGameTablesViewModel.IsPlayerChipsVisible = false;
                if (!objGameTablesViewModel.IsPreFlopTable)
                {
                    objGameTablesViewModel.IsPreFlopTable = true;
                }
                MainPot.PlayerChipValue = 0;
                ActionButtons = string.Empty;
                moveSidePotArray.Clear();
                sidePotArray.Clear();
                if (splitPotList != null)
                {
                    splitPotList.Clear();
                }
                SplitPotCount = 0;
                SidePot1.PlayerChipValue = 0;
                SidePot2.PlayerChipValue = 0;
                SidePot3.PlayerChipValue = 0;
                SidePot4.PlayerChipValue = 0;
                SidePot5.PlayerChipValue = 0;
                SidePot6.PlayerChipValue = 0;
                SidePot7.PlayerChipValue = 0;
                SidePot8.PlayerChipValue = 0;
                SidePot9.PlayerChipValue = 0;
                Animation boardReturnAnimation = new Animation();
                boardReturnAnimation.Add(0.01, 0.03, new Animation
                    (
                    v1 => TableCard1.Scale = v1,
                    TableCard1.Scale,
                    1.2,
                    Easing.BounceOut
                    ));
                boardReturnAnimation.Add(0.01, 1, new Animation
                     (
                     v1 => TableCard1.TranslationX = v1,
                     TableCard1.TranslationX,
                     TableCard01.TranslationX,
                     Easing.SpringIn
                     ));
                boardReturnAnimation.Add(0.01, 1, new Animation
                                         (
                     v1 => TableCard1.TranslationY = v1,
                     TableCard1.TranslationY,
                     TableCard01.TranslationY,
                     Easing.SpringIn
                     ));

                boardReturnAnimation.Add(0.095, 1, new Animation
                    (
                    v1 => TableCard1.Scale = v1,
                    TableCard1.Scale,
                    0.7,
                    Easing.CubicIn
                    ));

                boardReturnAnimation.Add(0.01, 0.03, new Animation
                   (
                   v1 => TableCard2.Scale = v1,
                   TableCard2.Scale,
                   1.2,
                   Easing.BounceOut
                   ));
                boardReturnAnimation.Add(0.01, 1, new Animation
                     (
                     v1 => TableCard2.TranslationX = v1,
                     TableCard2.TranslationX,
                     TableCard02.TranslationX,
                     Easing.SpringIn
                     ));
                boardReturnAnimation.Add(0.01, 1, new Animation
                                         (
                     v1 => TableCard2.TranslationY = v1,
                     TableCard2.TranslationY,
                     TableCard02.TranslationY,
                     Easing.SpringIn
                     ));
                boardReturnAnimation.Add(0.095, 1, new Animation
                    (
                    v1 => TableCard2.Scale = v1,
                    TableCard2.Scale,
                    0.7,
                    Easing.CubicIn
                    ));


                boardReturnAnimation.Add(0.01, 0.03, new Animation
                   (
                   v1 => TableCard3.Scale = v1,
                   TableCard3.Scale,
                   1.2,
                   Easing.BounceOut
                   ));
                boardReturnAnimation.Add(0.01, 1, new Animation
                     (
                     v1 => TableCard3.TranslationX = v1,
                     TableCard3.TranslationX,
                     TableCard03.TranslationX,
                     Easing.SpringIn
                     ));
                boardReturnAnimation.Add(0.01, 1, new Animation
                                         (
                     v1 => TableCard3.TranslationY = v1,
                     TableCard3.TranslationY,
                     TableCard03.TranslationY,
                     Easing.SpringIn
                     ));
                boardReturnAnimation.Add(0.095, 1, new Animation
                    (
                    v1 => TableCard3.Scale = v1,
                    TableCard3.Scale,
                    0.7,
                    Easing.CubicIn
                    ));


                boardReturnAnimation.Add(0.01, 0.03, new Animation
                   (
                   v1 => TableCard4.Scale = v1,
                   TableCard4.Scale,
                   1.2,
                   Easing.BounceOut
                   ));
                boardReturnAnimation.Add(0.01, 1, new Animation
                     (
                     v1 => TableCard4.TranslationX = v1,
                     TableCard4.TranslationX,
                     TableCard04.TranslationX,
                     Easing.SpringIn
                     ));
                boardReturnAnimation.Add(0.01, 1, new Animation
                                         (
                     v1 => TableCard4.TranslationY = v1,
                     TableCard4.TranslationY,
                     TableCard04.TranslationY,
                     Easing.SpringIn
                     ));
                boardReturnAnimation.Add(0.095, 1, new Animation
                    (
                    v1 => TableCard4.Scale = v1,
                    TableCard4.Scale,
                    0.7,
                    Easing.CubicIn
                    ));

                boardReturnAnimation.Add(0.01, 0.03, new Animation
                   (
                   v1 => TableCard5.Scale = v1,
                   TableCard5.Scale,
                   1.2,
                   Easing.BounceOut
                   ));
                boardReturnAnimation.Add(0.01, 1, new Animation
                     (
                     v1 => TableCard5.TranslationX = v1,
                     TableCard5.TranslationX,
                     TableCard05.TranslationX,
                     Easing.SpringIn
                     ));
                boardReturnAnimation.Add(0.01, 1, new Animation
                                         (
                     v1 => TableCard5.TranslationY = v1,
                     TableCard5.TranslationY,
                     TableCard05.TranslationY,
                     Easing.SpringIn
                     ));
                boardReturnAnimation.Add(0.095, 1, new Animation
                    (
                    v1 => TableCard5.Scale = v1,
                    TableCard5.Scale,
                    0.7,
                    Easing.CubicIn
                    ));

                try { if (TableCard1.CardSource != GameTableCard.BLANKIMAGE) PlayGameTableSound("DealCCard"); } catch (Exception Exep) { }

                boardReturnAnimation.Commit(
                    TableCard1,
                    "DEALANIMRETURN",
                    16,
                    Convert.ToUInt32(500),
                    Easing.Linear,
                    (v, c) =>
                    {
                        TableCard1.SetCardValue(GameCardValues.CLEARIMAGE);
                        TableCard2.SetCardValue(GameCardValues.CLEARIMAGE);
                        TableCard3.SetCardValue(GameCardValues.CLEARIMAGE);
                        TableCard4.SetCardValue(GameCardValues.CLEARIMAGE);
                        TableCard5.SetCardValue(GameCardValues.CLEARIMAGE);
                    });

                if (IsRITTable)
                {
                    Animation ritBoardReturnAnimation = new Animation();
                    ritBoardReturnAnimation.Add(0.01, 0.03, new Animation
                        (
                        v1 => TableRITCard1.Scale = v1,
                        TableRITCard1.Scale,
                        1.2,
                        Easing.BounceOut
                        ));
                    ritBoardReturnAnimation.Add(0.01, 1, new Animation
                         (
                         v1 => TableRITCard1.TranslationX = v1,
                         TableRITCard1.TranslationX,
                         TableCard01.TranslationX,
                         Easing.SpringIn
                         ));
                    ritBoardReturnAnimation.Add(0.01, 1, new Animation
                                             (
                         v1 => TableRITCard1.TranslationY = v1,
                         TableRITCard1.TranslationY,
                         TableCard01.TranslationY,
                         Easing.SpringIn
                         ));
                    ritBoardReturnAnimation.Add(0.095, 1, new Animation
                        (
                        v1 => TableRITCard1.Scale = v1,
                        TableRITCard1.Scale,
                        0.7,
                        Easing.CubicIn
                        ));

                    ritBoardReturnAnimation.Add(0.01, 0.03, new Animation
                       (
                       v1 => TableRITCard2.Scale = v1,
                       TableRITCard2.Scale,
                       1.2,
                       Easing.BounceOut
                       ));
                    ritBoardReturnAnimation.Add(0.01, 1, new Animation
                         (
                         v1 => TableRITCard2.TranslationX = v1,
                         TableRITCard2.TranslationX,
                         TableCard02.TranslationX,
                         Easing.SpringIn
                         ));
                    ritBoardReturnAnimation.Add(0.01, 1, new Animation
                                             (
                         v1 => TableRITCard2.TranslationY = v1,
                         TableRITCard2.TranslationY,
                         TableCard02.TranslationY,
                         Easing.SpringIn
                         ));
                    ritBoardReturnAnimation.Add(0.095, 1, new Animation
                        (
                        v1 => TableRITCard2.Scale = v1,
                        TableRITCard2.Scale,
                        0.7,
                        Easing.CubicIn
                        ));


                    ritBoardReturnAnimation.Add(0.01, 0.03, new Animation
                       (
                       v1 => TableRITCard3.Scale = v1,
                       TableRITCard3.Scale,
                       1.2,
                       Easing.BounceOut
                       ));
                    ritBoardReturnAnimation.Add(0.01, 1, new Animation
                         (
                         v1 => TableRITCard3.TranslationX = v1,
                         TableRITCard3.TranslationX,
                         TableCard03.TranslationX,
                         Easing.SpringIn
                         ));
                    ritBoardReturnAnimation.Add(0.01, 1, new Animation
                                             (
                         v1 => TableRITCard3.TranslationY = v1,
                         TableRITCard3.TranslationY,
                         TableCard03.TranslationY,
                         Easing.SpringIn
                         ));
                    ritBoardReturnAnimation.Add(0.095, 1, new Animation
                        (
                        v1 => TableRITCard3.Scale = v1,
                        TableRITCard3.Scale,
                        0.7,
                        Easing.CubicIn
                        ));


                    ritBoardReturnAnimation.Add(0.01, 0.03, new Animation
                       (
                       v1 => TableRITCard4.Scale = v1,
                       TableRITCard4.Scale,
                       1.2,
                       Easing.BounceOut
                       ));
                    ritBoardReturnAnimation.Add(0.01, 1, new Animation
                         (
                         v1 => TableRITCard4.TranslationX = v1,
                         TableRITCard4.TranslationX,
                         TableCard04.TranslationX,
                         Easing.SpringIn
                         ));
                    ritBoardReturnAnimation.Add(0.01, 1, new Animation
                                             (
                         v1 => TableRITCard4.TranslationY = v1,
                         TableRITCard4.TranslationY,
                         TableCard04.TranslationY,
                         Easing.SpringIn
                         ));
                    ritBoardReturnAnimation.Add(0.095, 1, new Animation
                        (
                        v1 => TableRITCard4.Scale = v1,
                        TableRITCard4.Scale,
                        0.7,
                        Easing.CubicIn
                        ));

                    ritBoardReturnAnimation.Add(0.01, 0.03, new Animation
                       (
                       v1 => TableRITCard5.Scale = v1,
                       TableRITCard5.Scale,
                       1.2,
                       Easing.BounceOut
                       ));
                    ritBoardReturnAnimation.Add(0.01, 1, new Animation
                         (
                         v1 => TableRITCard5.TranslationX = v1,
                         TableRITCard5.TranslationX,
                         TableCard05.TranslationX,
                         Easing.SpringIn
                         ));
                    ritBoardReturnAnimation.Add(0.01, 1, new Animation
                                             (
                         v1 => TableRITCard5.TranslationY = v1,
                         TableRITCard5.TranslationY,
                         TableCard05.TranslationY,
                         Easing.SpringIn
                         ));
                    ritBoardReturnAnimation.Add(0.095, 1, new Animation
                        (
                        v1 => TableRITCard5.Scale = v1,
                        TableRITCard5.Scale,
                        0.7,
                        Easing.CubicIn
                        ));

                    try { if (TableRITCard1.CardSource != GameTableCard.BLANKIMAGE) PlayGameTableSound("DealCCard"); } catch (Exception Exep) { }

                    ritBoardReturnAnimation.Commit(
                        TableRITCard1,
                        "DEALANIMRETURN",
                        16,
                        Convert.ToUInt32(500),
                        Easing.Linear,
                        (v, c) =>
                        {

                            TableRITCard1.SetCardValue(GameCardValues.CLEARIMAGE);
                            TableRITCard2.SetCardValue(GameCardValues.CLEARIMAGE);
                            TableRITCard3.SetCardValue(GameCardValues.CLEARIMAGE);
                            TableRITCard4.SetCardValue(GameCardValues.CLEARIMAGE);
                            TableRITCard5.SetCardValue(GameCardValues.CLEARIMAGE);


                        });
                }


                objBaseGameTable?.NotifyPlayerControl(0, "HIDECARDS", new string[] { "HIDECARDS" });
            }
            catch (Exception ex)
            {
                objGameTablesViewModel.IsClearTableWithAnimation = false;
                ModCommon.TraceLog("Error GameTableHandVisualizer -  OnSetClearTableAction" + ex.Message.ToString() + ex.StackTrace);
            }
        }

    }
}
