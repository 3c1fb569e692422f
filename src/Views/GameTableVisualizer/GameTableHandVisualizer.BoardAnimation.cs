/*
 * Animates shared table cards flying onto the board for one hand and records their values on the
 * current hand. OpenCardAnimation first waits for chips to be collected into the pot. It then
 * prepares the destination slots for the given round, builds one child animation per card through
 * AnimTask and commits them as a single timed animation: round 1 deals slots 1 to 3, round 2 slot
 * 4 and round 3 slot 5. OpenCardGroup1 and OpenCardGroup2 are shared state that order the rounds:
 * round 2 runs only after round 1, round 3 only after both, and round 3 clears them again.
 * isRoundCommand is set when a round starts and cleared from the landing callback of that round's
 * last card.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelviVia.ViewModels.GameTableVisualizer;
using TelviVia.UtilityClasses;
using TelviVia.Views.GameTables;
using TelviVia.ViewModels;

namespace TelviVia.Views.GameTableVisualizer
{
    public partial class GameTableHandVisualizer : ContentPage, IDisposable
    {

        /// <summary>
        /// round selects which slots are dealt; card1 to card3 are numeric card values, and rounds
        /// 2 and 3 read only card1 for their single card. Any other round value only collects
        /// chips. An exception anywhere is logged with its message and stack trace instead of
        /// reaching the caller.
        /// </summary>
        private async Task OpenCardAnimation(int round, int card1, int card2, int card3)
        {
            try
            {

                // Chips are gathered first, so no card starts moving until this await completes.
                await CollectAllChipsToPot();
                    // One parent animation holds every card's child animation, so a single Commit
                    // runs them all on one clock.
                    Animation anim = new Animation();

                switch (round)
                {

                    case 1:

                     
                        OpenCardGroup1 = true;
                        isRoundCommand = true;
                        // Round 1 is the first deal of board cards, so the view model leaves its
                        // pre-flop state here.
                        objGameTablesViewModel.IsPreFlopTable = false;

                        // Each destination slot is given the clear image before any face value is
                        // written.
                        TableCard1.SetCardValue(GameCardValues.CLEARIMAGE);
                        TableCard2.SetCardValue(GameCardValues.CLEARIMAGE);
                        TableCard3.SetCardValue(GameCardValues.CLEARIMAGE);
                  

                        // The value is written only when the slot's CardSource equals BLANKIMAGE,
                        // so a slot already showing another image keeps it.
                        if (TableCard1.CardSource == Models.GameTableCard.BLANKIMAGE)
                            TableCard1.SetTableCardValue(card1.ToString());

                        if (TableCard2.CardSource == Models.GameTableCard.BLANKIMAGE)
                            TableCard2.SetTableCardValue(card2.ToString());

                        if (TableCard3.CardSource == Models.GameTableCard.BLANKIMAGE)
                            TableCard3.SetTableCardValue(card3.ToString());


      
                        // slotStart and slotEnd step through fixed 0.30-wide slots on the parent
                        // timeline.
                        var slotStart = 0.00;
                        var slotEnd = 0.00;

                 

                            // Each slot is widened by 0.15 on both sides and capped at 1, so
                            // neighbouring cards overlap: card 1 runs 0 to 0.45, card 2 runs 0.15
                            // to 0.75, card 3 runs 0.45 to 1 because 0.90 + 0.15 = 1.05 is capped.
                            for (var i = 1; i <= 3; ++i)
                        {

                                slotStart = slotEnd;
                                slotEnd += 0.30;
                                var startAt = slotStart > 0 ? slotStart - .15 : 0;
                                var finishAt = ((slotEnd + .15) > 1) ? 1 : (slotEnd + .15);


                                anim.Add(startAt, finishAt, AnimTask(i));


                        }

                        // A failure to play the sound is swallowed so it cannot skip the Commit
                        // below.
                        try { PlayGameTableSound("DealCCard"); } catch (Exception ex) { }

                        // 1000 / 60 is integer division, giving 16 ms frames; with a 700 ms
                        // length, card 1 moves for 0.45 × 700 = 315 ms.
                        anim.Commit(TableCard1, "DEALANIM", 1000 / 60, 350 * 2, Easing.Linear);


                        // Count rises once per dealt round; round 3 resets it.
                        Count++;
                        // Values are recorded only when a current hand exists; the animation runs
                        // either way. Each numeric value goes through GetDeckCard before being
                        // stored.
                        if (CurrentHandDeatials != null)
                        {
                            CurrentHandDeatials.OpenCard1 = ModCommon.GetDeckCard(card1);
                            CurrentHandDeatials.OpenCard2 = ModCommon.GetDeckCard(card2);
                            CurrentHandDeatials.OpenCard3 = ModCommon.GetDeckCard(card3);

                        }

                        break;

                    case 2:

                        // Without a prior round 1 this round does nothing at all: no animation, no
                        // sound and no record.
                        if (OpenCardGroup1)

                        {
                            OpenCardGroup2 = true;
                            isRoundCommand = true;
                            TableCard4.SetCardValue(GameCardValues.CLEARIMAGE);

                            if (TableCard4.CardSource == Models.GameTableCard.BLANKIMAGE)
                                TableCard4.SetTableCardValue(card1.ToString());




                            // The single card takes the whole timeline, so it moves for the full
                            // 350 ms committed below.
                            anim.Add(0.00, 1, AnimTask(4));

                            try { PlayGameTableSound("DealCCard"); } catch (Exception ex) { }

                            // This commit is owned by TableCard4, not TableCard1 as in round 1.
                            anim.Commit(TableCard4, "DEALANIM", 1000 / 60, 350, Easing.Linear);

                            Count++;
                            if (CurrentHandDeatials != null)
                            {
                                CurrentHandDeatials.OpenCard4 = ModCommon.GetDeckCard(card1);

                            }
                           

                        }


                        break;

                    case 3:

                        // Round 3 runs only when both earlier rounds have run since the last
                        // reset.
                        if (OpenCardGroup1 && OpenCardGroup2)
                        {

                            isRoundCommand = true;
                            TableCard5.SetCardValue(GameCardValues.CLEARIMAGE);

                            if (TableCard5.CardSource == Models.GameTableCard.BLANKIMAGE)
                                TableCard5.SetTableCardValue(card1.ToString());

                            anim.Add(0.00, 1, AnimTask(5));
                         

                            try { PlayGameTableSound("DealCCard"); } catch (Exception ex) { }

                            anim.Commit(TableCard5, "DEALANIM", 1000 / 60, 350, Easing.Linear);

                            Count++;

                            // Count ends at 1 whatever the increment gave. Clearing both flags
                            // means a later round 2 or 3 is ignored until round 1 runs again.
                            Count = 1;
                            OpenCardGroup1 = false;
                            OpenCardGroup2 = false;

                            if (CurrentHandDeatials != null)
                            {
                                CurrentHandDeatials.OpenCard5 = ModCommon.GetDeckCard(card1);
                              
                            }
                        }

                        break;
                }

            

            }catch(Exception ex)
            {
                // The log line joins the message and stack trace with no separator.
                ModCommon.TraceLog("Error GameTableHandVisualizer OpenCardAnimation " + ex.Message.ToString() + ex.StackTrace);
            }

        }

        /// <summary>
        /// Builds the child animation for slot id 1 to 5: the matching moving card TableCard0N
        /// spins and travels onto the fixed slot TableCardN. It is then hidden and returned to its
        /// start spot, and the slot card is shown.
        /// </summary>
        public Xamarin.Forms.Animation AnimTask(int id)
        {

            Animation anim = new Animation();

            switch (id)
            {




                case 1:

                    // The moving card is made opaque within the first 1% of its window so it is
                    // visible before it starts to travel.
                    anim.Add(0.00, 0.01, 
                        new Animation(v0 => { TableCard01.Opacity = 1; }, 0, 1));



                    // Over the rest of the window the card turns exactly once, 0 to 360 degrees,
                    // at constant speed.
                    anim.Add(0.01, 1, new Animation(v1 => { TableCard01.Rotation = v1; }, 0, 360, Easing.Linear));


                    // Both ends of the travel are read when AnimTask is called, not when the
                    // animation runs. The card therefore starts from where it sits at build time
                    // and ends on the slot's translation at that moment.
                    anim.Add(0.01, 1, new Animation(v1 => { TableCard01.TranslationX = v1; }, TableCard01.TranslationX, TableCard1.TranslationX, Easing.SinInOut));

                    anim.Add(0.01, 1, new Animation(v1 => { TableCard01.TranslationY = v1; }, TableCard01.TranslationY, TableCard1.TranslationY, Easing.SinInOut));

                    // This callback runs in the last 1% of the child's window, 0.99 to 1, and can
                    // fire on more than one frame. Each 1 ms Animate call simply sets a property:
                    // it hides the moving card, moves it back to TranslationX 0 and
                    // defualtCardYLocation, and shows the slot card.
                    anim.WithConcurrent((obj) =>
                    {

                        TableCard01.Animate(
                          "TableCard01HD", new Animation(v0 => { TableCard01.Opacity = 0; }, 0, 1), 1, 1);

                        TableCard01.Animate(
                            "TableCard01XHD", new Animation(v0 => { TableCard01.TranslationX = 0; }, 0, 1), 1, 1);

                        TableCard01.Animate(
                            "TableCard01YHD", new Animation(v0 => { TableCard01.TranslationY = defualtCardYLocation; }, 0, 1), 1, 1);






                        TableCard1.Animate(
                            "TableCard1", new Animation(v1 => { TableCard1.IsVisible = true; }, 0, 1), 1, 1);

                        // Cards 1 and 2 play the deal sound again as they land; cards 3 to 5 clear
                        // isRoundCommand instead.
                        try { PlayGameTableSound("DealCCard"); } catch (Exception ex) { }

                    }, 0.00, 1, null, 0.99, 1);


                    return anim;

                case 2:

                    anim.Add(0.00, 0.01, 
                        new Animation(v0 => { TableCard02.Opacity = 1; }, 0, 1));



                    anim.Add(0.01, 1, new Animation(v1 => { TableCard02.Rotation = v1; }, 0, 360, Easing.Linear));


                    anim.Add(0.01, 1, new Animation(v1 => { TableCard02.TranslationX = v1; }, TableCard02.TranslationX, TableCard2.TranslationX, Easing.SinInOut));

                    anim.Add(0.01, 1, new Animation(v1 => { TableCard02.TranslationY = v1; }, TableCard02.TranslationY, TableCard2.TranslationY, Easing.SinInOut));

                    anim.WithConcurrent((obj) =>
                    {

                        TableCard02.Animate(
                          "TableCard02HD", new Animation(v0 => { TableCard02.Opacity = 0; }, 0, 1), 1, 1);

                        TableCard02.Animate(
                            "TableCard02XHD", new Animation(v0 => { TableCard02.TranslationX = 0; }, 0, 1), 1, 1);

                        TableCard02.Animate(
                            "TableCard02YHD", new Animation(v0 => { TableCard02.TranslationY = defualtCardYLocation; }, 0, 1), 1, 1);






                        TableCard2.Animate(
                            "TableCard2", new Animation(v1 => { TableCard2.IsVisible = true; }, 0, 1), 1, 1);

                        try { PlayGameTableSound("DealCCard"); } catch (Exception ex) { }

                    }, 0.00, 1, null, 0.99, 1);

                    return anim;

                case 3:

                    anim.Add(0.00, 0.01, 
                        new Animation(v0 => { TableCard03.Opacity = 1; }, 0, 1));



                    anim.Add(0.01, 1, new Animation(v1 => { TableCard03.Rotation = v1; }, 0, 360, Easing.Linear));


                    anim.Add(0.01, 1, new Animation(v1 => { TableCard03.TranslationX = v1; }, TableCard03.TranslationX, TableCard3.TranslationX, Easing.SinInOut));

                    anim.Add(0.01, 1, new Animation(v1 => { TableCard03.TranslationY = v1; }, TableCard03.TranslationY, TableCard3.TranslationY, Easing.SinInOut));

                    anim.WithConcurrent((obj) =>
                    {

                        TableCard03.Animate(
                          "TableCard03HD", new Animation(v0 => { TableCard03.Opacity = 0; }, 0, 1), 1, 1);

                        TableCard03.Animate(
                            "TableCard03XHD", new Animation(v0 => { TableCard03.TranslationX = 0; }, 0, 1), 1, 1);

                        TableCard03.Animate(
                            "TableCard03YHD", new Animation(v0 => { TableCard03.TranslationY = defualtCardYLocation; }, 0, 1), 1, 1);






                        TableCard3.Animate(
                            "TableCard3", new Animation(v1 => { TableCard3.IsVisible = true; }, 0, 1), 1, 1);

                        // Card 3 lands last in round 1, so clearing isRoundCommand here marks the
                        // end of that round's animation.
                        isRoundCommand = false;

                    }, 0.00, 1, null, 0.99, 1);


                    return anim;



                case 4:

                    anim.Add(0.00, 0.01, 
                        new Animation(v0 => { TableCard04.Opacity = 1; }, 0, 1));



                    anim.Add(0.01, 1, new Animation(v1 => { TableCard04.Rotation = v1; }, 0, 360, Easing.Linear));


                    anim.Add(0.01, 1, new Animation(v1 => { TableCard04.TranslationX = v1; }, TableCard04.TranslationX, TableCard4.TranslationX, Easing.SinInOut));

                    anim.Add(0.01, 1, new Animation(v1 => { TableCard04.TranslationY = v1; }, TableCard04.TranslationY, TableCard4.TranslationY, Easing.SinInOut));

                    anim.WithConcurrent((obj) =>
                    {

                        TableCard04.Animate(
                          "TableCard04HD", new Animation(v0 => { TableCard04.Opacity = 0; }, 0, 1), 1, 1);

                        TableCard04.Animate(
                            "TableCard04XHD", new Animation(v0 => { TableCard04.TranslationX = 0; }, 0, 1), 1, 1);

                        TableCard04.Animate(
                            "TableCard04YHD", new Animation(v0 => { TableCard04.TranslationY = defualtCardYLocation; }, 0, 1), 1, 1);






                        TableCard4.Animate(
                            "TableCard4", new Animation(v1 => { TableCard4.IsVisible = true; }, 0, 1), 1, 1);

                        // Card 4 is the only card of round 2, so its landing ends that round's
                        // command.
                        isRoundCommand = false;
                    }, 0.00, 1, null, 0.99, 1);

                    return anim;

                case 5:

                    anim.Add(0.00, 0.01, 
                        new Animation(v0 => { TableCard05.Opacity = 1; }, 0, 1));



                    anim.Add(0.01, 1, new Animation(v1 => { TableCard05.Rotation = v1; }, 0, 360, Easing.Linear));


                    anim.Add(0.01, 1, new Animation(v1 => { TableCard05.TranslationX = v1; }, TableCard05.TranslationX, TableCard5.TranslationX, Easing.SinInOut));

                    anim.Add(0.01, 1, new Animation(v1 => { TableCard05.TranslationY = v1; }, TableCard05.TranslationY, TableCard5.TranslationY, Easing.SinInOut));

                    anim.WithConcurrent((obj) =>
                    {

                        TableCard05.Animate(
                          "TableCard05HD", new Animation(v0 => { TableCard05.Opacity = 0; }, 0, 1), 1, 1);

                        TableCard05.Animate(
                            "TableCard05XHD", new Animation(v0 => { TableCard05.TranslationX = 0; }, 0, 1), 1, 1);

                        TableCard05.Animate(
                            "TableCard05YHD", new Animation(v0 => { TableCard05.TranslationY = defualtCardYLocation; }, 0, 1), 1, 1);






                        TableCard5.Animate(
                            "TableCard5", new Animation(v1 => { TableCard5.IsVisible = true; }, 0, 1), 1, 1);

                        // Card 5 is the only card of round 3, so its landing ends that round's
                        // command.
                        isRoundCommand = false;
                    }, 0.00, 1, null, 0.99, 1);




                    return anim;


            }




            // Ids outside 1 to 5 build nothing and get null.
            return null;
        }


    }
}
