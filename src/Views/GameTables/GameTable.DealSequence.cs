/*
 * Animates one round of dealing: each '&' entry in the card list adds a sub-animation from
 * GetAnimationObjectNew to one grouped Animation, spaced along its 0–1 timeline. The group is
 * committed with a per-card length and awaited, so callers can sequence rounds; errors are logged
 * and swallowed.
 */
using Microcharts;
using Newtonsoft.Json;
using Plugin.Settings;
using TelviVia.UtilityClasses;
using Rg.Plugins.Popup.Services;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Binding = Xamarin.Forms.Binding;
using Entry = Microcharts.Entry;
using ITimer = System.Timers.Timer;

namespace TelviVia.Views.GameTables
{
    public partial class GameTable : ContentPage, IDisposable
    {
        public async Task RunCardAniationNew(List<string> playerCardArray, int cardIndex)
        {
            try
            {
                int totalCard = playerCardArray.Count() - 2;
                // Each slot is 1/totalCard of the timeline; six entries give totalCard 4, cardTime
                // 0.25, halfTime 0.125.
                double cardTime = ((10.0 / totalCard) * 0.1);
                double halfTime = cardTime / 2;
                double startCardTime = 0;
                double endTime = 0;
                var playerCount = 1;
                var groupAnimation = new Animation();
                foreach (string dele in playerCardArray.ToArray())
                {
                  if(dele.Contains('&') == true) {
                        string[] playerCard = Convert.ToString(dele).Split('&');
                        startCardTime = endTime; // This plyer's start time
                        endTime += cardTime; // This plyer's end time
                        // Slots overlap neighbours by halfTime and are clamped to 0–1: the first
                        // runs 0 to 0.375, the second 0.125 to 0.625.
                        double cardStartTime = startCardTime > 0 ? (startCardTime - halfTime) : 0;
                        double cardEndTime = (endTime + halfTime) > 1 ? 1 : (endTime + halfTime);
                        groupAnimation.Add(cardStartTime,
                            cardEndTime,
                            GetAnimationObjectNew(0, Convert.ToInt32(playerCard[0]), cardIndex, Convert.ToInt32(playerCard[cardIndex])));

                        playerCount++;
                        // Only the first card index sets the top card, and not for the values -1
                        // or -2.
                        if (cardIndex == 1 && playerCard[cardIndex] != "-1" && playerCard[cardIndex] != "-2")
                        {
                            SetTopCard(playerCard);
                        }
                    }

                }
                PlayGameTableSound("DealCard");
                if (IsOmahaTourney)
                {
                    // The handle name includes cardIndex; length is 90 ms per card here and 120 ms
                    // below, so four cards give 360 ms.
                    groupAnimation.Commit(this, "DEALANIM" + cardIndex, 16, Convert.ToUInt32(totalCard * 90), Easing.Linear);

                    // Waits 85 ms per card, slightly less than the animation, so the method
                    // returns just before it finishes.
                    await Task.Delay(totalCard * 85);
                }
                else
                {
                    groupAnimation.Commit(this, "DEALANIM" + cardIndex, 16, Convert.ToUInt32(totalCard * 120), Easing.Linear);

                    await Task.Delay(totalCard * 115);
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged, so awaiting callers never see the exception.
                ModCommon.TraceLog("Error RunCardAniation (outer) " + Convert.ToString(ex.Message) + ex.StackTrace);
            }
        }
    }
}
