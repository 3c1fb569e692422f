// Stand-in server, the dealer of a ring table: while two seats have chips and a player (an account,
// not a stand-in) sits at the table with its connection open, hands are dealt one after another.
// The stand-in seats play a plain rule (check, else call) after a short delay; a player's turn waits
// for the player's line (FOLD/CHECK/CALL/BET/RAISE\t<email>\t<tableid>\t<amount>, the amount a
// bet or raise goes to on this street) or, after a generous timeout, checks or folds for them.
// Cards are 0..51 (see HandRanking); -2 is a card face down, -1 no card. Lines, as the app's
// GameTablesViewModel reads them:
//   CLEARINSTANCE   THISHAND\t<hand>   DEALERBTN\t<seat>
//   STARTGAME\t<tableid>\t<hand>\t<GameID>\t<sb>\t<bb>\t<dealer seat>\t<sb seat>\t<bb seat>
//   POSTSMALLBLIND|POSTBIGBLIND\t<email>\t<amount>\t<tableid>\t<dealer seat>\t<seat>
//   SHUFFLECARDS\t<hand>   PLAYERCARDS\t<hand>\t<seat&card&card…>… (own cards face up, others -2)
//   PLAYERS … with the own hole cards in [7], to that player only
//   PREPLAYBTNS\t<tableid>\t<F,K|F,L>\t<to call>   (to the others in the hand, with each MOVE)
//   MOVE\t<seat>\t<buttons F,K,B|F,K,R|F,L,R|F,L>\t<email>\t<to call>\t<min to>\t<pot>\t<hand>\t<tableid>\t<seconds>
//       \t<stack>\t<bet to match>\t<own bet>\t<street>\t<pot+5000>\t<pot+5000>\t<amounts: call,min,max | min,max | call>
//       (to the acting player only)
//   PLAYERSTATUS\t<seat>\t<Fold|Check|Call|Bet|Raise|All-In|SB|BB>   VIEWCHIPS\t<seat>\t<bet on this street>
//   CREDIT\t<email>\t<seat>\t<stack>   REFOLD\t<tableid>\t<seat>
//   POTAMT\t<pot with bets>\t<hand>\t<bets on this street>\t<tableid>\t0   POTCHIP\t<main pot>   SIDEPOT\t<pot id>\t<amount>
//   ROUND1\tc\tc\tc   ROUND2\tc   ROUND3\tc   (RUNNINGTWICEROUND1/2/3 the second board)
//   RUNITTWICEALLOW\t<hand>\t<tableid> → RUNITTWICEACCEPT / RUNITTWICEREJECT;  RUNITTWICECLOSE
//   PLAYERCARDSINGAME\t<seat>\t<hand>\t<cards space-separated>   ALLPLAYERCARDS\t<seat>\t<card>\t<card>…
//   MOVESIDEPOT\t<pot id>\t<seat>   SPLIPLAYERCHIP\t<share>\t<pot id>   CRDCOMBINATION\t<tableid>\t<five cards>\t<seat>
//   WINNER\t<email>\t<pot id>\t<seat>\t<hand name>#<share>\t<pot amount>\t<pot amount>\t<five cards>\t<hand>\t<tableid>
//       \t<stack>\t<pots>\t<"" one winner | "<pot id>:<seat>,<seat>;" a split>
//   WINNERRIT\t<"<pot id>:<seat>,…;">\t<hand name>#<share>\t<amount>   (the second board's half, after its own CRDCOMBINATION)
//   SHOWMUCK\t<tableid>\t<name of the last to fold>\t<seat> → SHOWCARDS / MUCKCARDS
//   CLEARTABLE, then PLAYERS for each seat with the new stacks, and the table's stats (TableExtras.cs).
//   Joining during a hand: THISHAND, DEALERBTN, TBLCARDS\tc1..c5 (-1 not dealt), the own PLAYERS line
//   with cards, POTAMT, and the MOVE again when it is the player's turn.
// Each finished hand is kept in ServerState.Hands (HandRecord) for the hand history and replayer.
// No rake is taken.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace StandInServer
{
    public partial class TableServer
    {
        /// <summary>A player's turn waits this long before the dealer checks or folds for them.</summary>
        public static int ActionTimeoutMs = 30000;
        /// <summary>The stand-in seats act after this delay.</summary>
        public static int BotDelayMs = 300;
        /// <summary>The pause before a hand and after its result (also between its pots and the streets of an all-in run-out).</summary>
        public static int HandPauseMs = 1500;

        /// <summary>Tables whose dealer loop runs (guarded by sync).</summary>
        readonly HashSet<string> dealing = new HashSet<string>();
        /// <summary>The hand being played at each table (guarded by sync).</summary>
        readonly Dictionary<string, Hand> playing = new Dictionary<string, Hand>();
        /// <summary>The last dealer button seat of each table (guarded by sync).</summary>
        readonly Dictionary<string, int> buttons = new Dictionary<string, int>();
        long nextHand = 500001;

        /// <summary>Starts the table's dealer loop unless it runs already; it stops by itself when no hand can be dealt.</summary>
        void StartDealer(string tableId)
        {
            lock (sync)
            {
                if (!dealing.Add(tableId)) return;
            }
            Task.Run(() => DealLoop(tableId));
        }

        /// <summary>
        /// A connection joined (or joined again after a drop): the dealer starts if it can, and a
        /// hand in play is shown as it stands; a player in it gets the own cards and, on their
        /// turn, the MOVE again.
        /// </summary>
        void JoinedDuringHand(Connection conn, string tableId)
        {
            StartDealer(tableId);
            Hand h;
            lock (sync) playing.TryGetValue(tableId, out h);
            if (h == null) return;
            int[] board;
            string move;
            lock (h)
            {
                board = h.Board.ToArray();
                move = h.Waiting != null && Same(h.Waiting.Who, conn.Email) ? h.LastMove : null;
            }
            conn.Send("THISHAND\t" + N(h.Number));
            conn.Send("DEALERBTN\t" + N(h.Dealer));
            conn.Send("TBLCARDS\t" + string.Join("\t", Enumerable.Range(0, 5).Select(i => i < board.Length ? N(board[i]) : "-1")));
            Player mine = h.Players.FirstOrDefault(p => p.Human && !p.Folded && Same(p.Who, conn.Email));
            if (mine != null) conn.Send(SeatLine(h, mine, string.Join(" ", mine.Cards)));
            SendPot(h);
            if (move != null) conn.Send(move);
        }

        async Task DealLoop(string tableId)
        {
            try
            {
                while (true)
                {
                    await Task.Delay(HandPauseMs).ConfigureAwait(false);
                    BeforeHand(tableId);
                    Hand h = NewHand(tableId);
                    if (h == null) return;
                    await Play(h).ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                ServerHost.Log?.Invoke("dealer " + tableId + ": " + e);
                lock (sync) dealing.Remove(tableId);
            }
            finally
            {
                lock (sync) playing.Remove(tableId);
            }
        }

        /// <summary>The action and answer lines of the players. False for other lines.</summary>
        bool DealerLine(Connection conn, string[] f)
        {
            Hand h;
            lock (sync) playing.TryGetValue(TableOf(conn), out h);
            switch (f[0])
            {
                case "FOLD":
                case "CHECK":
                case "CALL":
                case "BET":
                case "RAISE":
                    if (h != null)
                    {
                        lock (h)
                        {
                            if (h.Waiting != null && Same(h.Waiting.Who, conn.Email)) h.Answer.TrySetResult(f);
                        }
                    }
                    return true;
                case "RUNITTWICEACCEPT":
                case "RUNITTWICEREJECT":
                    if (h != null)
                    {
                        lock (h)
                        {
                            Player p = h.Players.FirstOrDefault(x => x.Human && Same(x.Who, conn.Email));
                            if (p != null && h.RitVotes != null && !h.RitVotes.ContainsKey(p.Seat)) h.RitVotes[p.Seat] = f[0] == "RUNITTWICEACCEPT";
                            if (h.RitVotes != null && h.Players.Where(x => x.Human && !x.Folded).All(x => h.RitVotes.ContainsKey(x.Seat))) h.RitDone.TrySetResult(true);
                        }
                    }
                    return true;
                case "SHOWCARDS":
                case "MUCKCARDS":
                    Hand shown;
                    lock (sync) lastHand.TryGetValue(TableOf(conn), out shown);
                    // The offer is of the hand being settled, or (once the next one is dealt) of the last hand.
                    shown = h != null && h.Players.Any(x => x.OfferedShow) ? h : shown;
                    Player who = shown?.Players.FirstOrDefault(x => Same(x.Who, conn.Email) && x.OfferedShow);
                    if (who != null) who.OfferedShow = false; // answered: shown or mucked
                    if (who != null && f[0] == "SHOWCARDS")
                    {
                        shown.Record.Players.First(x => x.Seat == who.Seat).Shown = true;
                        Broadcast(shown.TableId, string.Join("\t", "PLAYERCARDSINGAME", N(who.Seat), N(shown.Number), string.Join(" ", who.Cards)));
                    }
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>The last finished hand of each table, for a late SHOWCARDS (guarded by sync).</summary>
        readonly Dictionary<string, Hand> lastHand = new Dictionary<string, Hand>();

        /// <summary>A new hand when two seats have chips and a connected player sits; else null (the loop ends).</summary>
        Hand NewHand(string tableId)
        {
            lock (state.Sync)
            {
                RingTable t = state.FindTable(tableId) ?? TourneyTable(tableId);
                lock (sync)
                {
                    var players = new List<Player>();
                    Dictionary<int, decimal> table = Stacks(tableId);
                    for (int seat = 1; t != null && seat <= t.Seats.Length; seat++)
                    {
                        string who = t.Seats[seat - 1];
                        if (who == null) continue;
                        Account a = state.FindAccount(who);
                        if (!table.TryGetValue(seat, out decimal stack)) stack = t.MaxBuyIn;
                        if (a == null && stack < t.BigBlind && TourneyTable(tableId) == null) { PrefsOf(tableId, who).BuyIn = BuyIn(t, who) + t.MaxBuyIn - stack; stack = t.MaxBuyIn; } // a stand-in seat buys in again (not in a tournament)
                        table[seat] = stack;
                        if (stack <= 0 || SatOut(tableId, who)) continue;
                        players.Add(new Player { Seat = seat, Who = who, Name = a != null ? a.ScreenName : who, Human = a != null, Stack = stack });
                    }
                    bool present = players.Any(p => p.Human && tableOf.Any(c => c.Value == tableId && Same(c.Key.Email, p.Who)));
                    if (players.Count < 2 || !present)
                    {
                        dealing.Remove(tableId);
                        return null;
                    }
                    int last = buttons.TryGetValue(tableId, out int b) ? b : 0;
                    Player dealer = players.FirstOrDefault(p => p.Seat > last) ?? players[0];
                    buttons[tableId] = dealer.Seat;
                    // Seat order from the player after the button; the button acts last.
                    int at = players.IndexOf(dealer);
                    players = players.Skip(at + 1).Concat(players.Take(at + 1)).ToList();
                    var h = new Hand
                    {
                        TableId = tableId, Table = t, Number = nextHand++, Dealer = dealer.Seat, Players = players,
                        Deck = Enumerable.Range(0, 52).OrderBy(x => Random.Shared.Next()).ToList(),
                    };
                    h.Record = new HandRecord
                    {
                        HandNumber = h.Number, TableId = tableId, TableName = t.Name, GameID = t.GameID,
                        GameType = Enum.IsDefined(typeof(GameKind), t.GameID) ? ((GameKind)t.GameID).ToString() : t.GameID.ToString(CultureInfo.InvariantCulture),
                        MoneyType = t.MoneyType, SmallBlind = t.SmallBlind, BigBlind = t.BigBlind, DealerSeat = dealer.Seat, DateUtc = DateTime.UtcNow,
                    };
                    playing[tableId] = h;
                    return h;
                }
            }
        }

        async Task Play(Hand h)
        {
            RingTable t = h.Table;
            int holeCount = HoleCards(t.GameID);
            // Heads-up the button posts the small blind.
            Player sb = h.Players.Count == 2 ? h.Players[1] : h.Players[0];
            Player bb = h.Players.Count == 2 ? h.Players[0] : h.Players[1];
            Broadcast(h.TableId, "CLEARINSTANCE");
            Broadcast(h.TableId, "THISHAND\t" + N(h.Number));
            Broadcast(h.TableId, "DEALERBTN\t" + N(h.Dealer));
            Broadcast(h.TableId, string.Join("\t", "STARTGAME", h.TableId, N(h.Number), N(t.GameID), M(t.SmallBlind), M(t.BigBlind), N(h.Dealer), N(sb.Seat), N(bb.Seat)));
            h.Street = "PREFLOP";
            Blind(h, sb, t.SmallBlind, "POSTSMALLBLIND", "SB");
            Blind(h, bb, t.BigBlind, "POSTBIGBLIND", "BB");
            h.CurrentBet = t.BigBlind;
            h.MinRaise = t.BigBlind;
            Player opens = Straddle(h, bb) ?? bb;

            foreach (Player p in h.Players)
            {
                p.Cards = h.Deck.Take(holeCount).ToArray();
                h.Deck.RemoveRange(0, holeCount);
            }
            lock (state.Sync)
            {
                foreach (Player p in h.Players)
                    h.Record.Players.Add(new HandPlayer { Seat = p.Seat, Name = p.Name, Email = p.Human ? p.Who : "", UserId = p.Human ? state.FindAccount(p.Who)?.UserId ?? "" : "", Cards = p.Cards.ToList() });
            }
            Broadcast(h.TableId, "SHUFFLECARDS\t" + N(h.Number));
            List<Connection> conns;
            lock (sync) conns = tableOf.Where(c => c.Value == h.TableId).Select(c => c.Key).ToList();
            foreach (Connection c in conns)
            {
                c.Send("PLAYERCARDS\t" + N(h.Number) + "\t" + string.Join("\t", h.Players.Select(p =>
                    N(p.Seat) + "&" + string.Join("&", p.Human && Same(p.Who, c.Email) ? p.Cards.Select(N) : p.Cards.Select(x => "-2")))));
                Player mine = h.Players.FirstOrDefault(p => p.Human && Same(p.Who, c.Email));
                if (mine != null) c.Send(SeatLine(h, mine, string.Join(" ", mine.Cards)));
            }
            SendPot(h);

            bool onToShowdown = await Betting(h, opens).ConfigureAwait(false);
            string[] streets = { "FLOP", "TURN", "RIVER" };
            for (int s = 0; s < 3 && onToShowdown; s++)
            {
                Collect(h);
                // With no betting left (all in) the board runs out at the pace of a hand's result, so the tables show each street.
                await Task.Delay(CanAct(h).Count <= 1 ? HandPauseMs : BotDelayMs).ConfigureAwait(false);
                if (h.RitVotes == null && Live(h).Count >= 2 && CanAct(h).Count <= 1 && WebApi.IsRunItTwice(t.GameID))
                    await OfferRunTwice(h).ConfigureAwait(false);
                h.Street = streets[s];
                DealStreet(h, h.Board, s, "ROUND");
                if (h.Board2 != null)
                {
                    await Task.Delay(HandPauseMs).ConfigureAwait(false); // the page shows each board's street in turn
                    DealStreet(h, h.Board2, s, "RUNNINGTWICEROUND");
                }
                onToShowdown = await Betting(h, null).ConfigureAwait(false);
            }
            Collect(h);
            await Settle(h).ConfigureAwait(false);
            await Task.Delay(HandPauseMs).ConfigureAwait(false);
            Finish(h);
        }

        void Blind(Hand h, Player p, decimal amount, string name, string callout)
        {
            decimal paid = Pay(h, p, amount);
            h.Record.Actions.Add(new HandAction { Street = h.Street, Seat = p.Seat, Name = p.Name, Action = callout, Amount = paid, Stack = p.Stack });
            Broadcast(h.TableId, string.Join("\t", name, p.Human ? p.Who : p.Name, M(paid), h.TableId, N(h.Dealer), N(p.Seat)));
            Announce(h, p, callout);
        }

        /// <summary>One betting round; false when one player is left (the hand is won without showdown).</summary>
        async Task<bool> Betting(Hand h, Player last)
        {
            foreach (Player p in h.Players) p.Acted = false;
            // Pre-flop the player after the big blind starts; later the first after the button.
            int i = last == null ? 0 : h.Players.IndexOf(last) + 1;
            while (true)
            {
                Player gone = h.Players.FirstOrDefault(p => !p.Folded && !StillSeated(h, p));
                if (gone != null)
                {
                    Fold(h, gone);
                    continue;
                }
                if (Live(h).Count <= 1) return false;
                List<Player> canAct = CanAct(h);
                if (canAct.All(p => p.Acted && p.Bet == h.CurrentBet)) return true;
                if (canAct.Count == 1 && canAct[0].Bet >= h.CurrentBet) return true;
                Player next = h.Players[i++ % h.Players.Count];
                if (next.Folded || next.AllIn || (next.Acted && next.Bet == h.CurrentBet)) continue;
                string[] line = await Ask(h, next).ConfigureAwait(false);
                Apply(h, next, line);
            }
        }

        /// <summary>The acting seat's choice: a stand-in checks or calls; a player is sent MOVE and answers.</summary>
        async Task<string[]> Ask(Hand h, Player p)
        {
            Options o = OptionsFor(h, p);
            // The others still in the hand are offered their pre-play choices for the coming turn (a stand-in's turn too).
            foreach (Player other in h.Players.Where(x => x != p && x.Human && !x.Folded && !x.AllIn))
            {
                decimal toCall = Math.Min(h.CurrentBet - other.Bet, other.Stack);
                SendTo(h.TableId, other.Who, string.Join("\t", "PREPLAYBTNS", h.TableId, toCall > 0 ? "F,L" : "F,K", M(toCall)));
            }
            if (!p.Human)
            {
                await Task.Delay(BotDelayMs).ConfigureAwait(false);
                return new[] { o.ToCall > 0 ? "CALL" : "CHECK" };
            }
            var answer = new TaskCompletionSource<string[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            decimal pot = h.Players.Sum(x => x.Total);
            string move = string.Join("\t", "MOVE", N(p.Seat), o.Buttons, p.Who, M(o.ToCall), M(o.MinTo), M(pot), N(h.Number), h.TableId,
                N(ActionTimeoutMs / 1000), M(p.Stack), M(h.CurrentBet), M(p.Bet), h.Street, N(5000 + (int)pot), N(5000 + (int)pot), o.Amounts);
            lock (h)
            {
                h.Waiting = p;
                h.Answer = answer;
                h.LastMove = move;
            }
            SendTo(h.TableId, p.Who, move);
            // The wait ends early when the player leaves the seat.
            for (int waited = 0; waited < ActionTimeoutMs && !answer.Task.IsCompleted && StillSeated(h, p); waited += 250)
                await Task.WhenAny(answer.Task, Task.Delay(250)).ConfigureAwait(false);
            lock (h) h.Waiting = null;
            if (answer.Task.IsCompleted) return answer.Task.Result;
            return new[] { o.ToCall > 0 || !StillSeated(h, p) ? "FOLD" : "CHECK" };
        }

        class Options
        {
            public string Buttons, Amounts;
            public decimal ToCall, MinTo, MaxTo;
            public bool CanRaise;
        }

        /// <summary>What the betting allows the player: amounts a bet or raise may go to on this street.</summary>
        Options OptionsFor(Hand h, Player p)
        {
            RingTable t = h.Table;
            var o = new Options { ToCall = Math.Min(h.CurrentBet - p.Bet, p.Stack) };
            decimal allIn = p.Bet + p.Stack;
            o.MinTo = Math.Min(h.CurrentBet == 0 ? t.BigBlind : h.CurrentBet + h.MinRaise, allIn);
            decimal pot = h.Players.Sum(x => x.Total);
            if (t.Limit == "PL") o.MaxTo = Math.Min(allIn, h.CurrentBet + pot + (h.CurrentBet - p.Bet));
            else if (t.Limit == "FL") o.MaxTo = o.MinTo = Math.Min(allIn, h.CurrentBet + (h.Street == "PREFLOP" || h.Street == "FLOP" ? t.BigBlind : 2 * t.BigBlind));
            else o.MaxTo = allIn;
            o.MaxTo = Math.Max(o.MaxTo, o.MinTo);
            o.CanRaise = allIn > h.CurrentBet && h.Players.Any(x => x != p && !x.Folded && !x.AllIn);
            if (o.ToCall > 0)
            {
                o.Buttons = o.CanRaise ? "F,L,R" : "F,L";
                o.Amounts = o.CanRaise ? string.Join(",", M(o.ToCall), M(o.MinTo), M(o.MaxTo)) : M(o.ToCall);
            }
            else
            {
                o.Buttons = h.CurrentBet == 0 ? "F,K,B" : "F,K,R";
                o.Amounts = string.Join(",", M(o.MinTo), M(o.MaxTo));
            }
            return o;
        }

        void Apply(Hand h, Player p, string[] f)
        {
            Options o = OptionsFor(h, p);
            string action = f[0];
            decimal to = Dec(At(f, 3));
            if ((action == "BET" || action == "RAISE") && (!o.CanRaise || to <= h.CurrentBet)) action = "CALL";
            if (action == "CHECK" && o.ToCall > 0) action = "CALL";
            if (action == "CALL" && o.ToCall == 0) action = "CHECK";
            string callout;
            switch (action)
            {
                case "FOLD":
                    Fold(h, p);
                    return;
                case "CHECK":
                    callout = "Check";
                    break;
                case "CALL":
                    Pay(h, p, o.ToCall);
                    callout = p.AllIn ? "All-In" : "Call";
                    break;
                default:
                    to = Math.Max(o.MinTo, Math.Min(o.MaxTo, to));
                    decimal raise = to - h.CurrentBet;
                    callout = h.CurrentBet == 0 ? "Bet" : "Raise";
                    Pay(h, p, to - p.Bet);
                    if (raise >= h.MinRaise)
                    {
                        h.MinRaise = raise;
                        foreach (Player x in h.Players) x.Acted = false;
                    }
                    h.CurrentBet = Math.Max(h.CurrentBet, p.Bet);
                    if (p.AllIn) callout = "All-In";
                    break;
            }
            p.Acted = true;
            h.Record.Actions.Add(new HandAction { Street = h.Street, Seat = p.Seat, Name = p.Name, Action = callout, Amount = action == "CHECK" ? 0 : p.Bet, Stack = p.Stack });
            Announce(h, p, callout);
        }

        void Fold(Hand h, Player p)
        {
            p.Folded = true;
            p.Acted = true;
            h.LastFolded = p;
            h.Record.Actions.Add(new HandAction { Street = h.Street, Seat = p.Seat, Name = p.Name, Action = "Fold", Stack = p.Stack });
            Broadcast(h.TableId, string.Join("\t", "REFOLD", h.TableId, N(p.Seat)));
            Broadcast(h.TableId, string.Join("\t", "PLAYERSTATUS", N(p.Seat), "Fold"));
        }

        /// <summary>Moves chips from the stack to the player's bet (at most the stack).</summary>
        decimal Pay(Hand h, Player p, decimal amount)
        {
            amount = Math.Min(amount, p.Stack);
            p.Stack -= amount;
            p.Bet += amount;
            p.Total += amount;
            if (p.Stack == 0) p.AllIn = true;
            SaveStack(h, p);
            return amount;
        }

        void Announce(Hand h, Player p, string callout)
        {
            Broadcast(h.TableId, string.Join("\t", "PLAYERSTATUS", N(p.Seat), callout));
            Broadcast(h.TableId, string.Join("\t", "VIEWCHIPS", N(p.Seat), M(p.Bet)));
            Broadcast(h.TableId, string.Join("\t", "CREDIT", p.Human ? p.Who : p.Name, N(p.Seat), M(p.Stack)));
            SendPot(h);
        }

        void SendPot(Hand h)
        {
            decimal bets = h.Players.Sum(p => p.Bet);
            Broadcast(h.TableId, string.Join("\t", "POTAMT", M(h.Players.Sum(p => p.Total)), N(h.Number), M(bets), h.TableId, "0"));
        }

        /// <summary>The street's bets go into the pots: POTCHIP for the main pot, SIDEPOT for each when there are more.</summary>
        void Collect(Hand h)
        {
            foreach (Player p in h.Players) p.Bet = 0;
            h.CurrentBet = 0;
            h.MinRaise = h.Table.BigBlind;
            List<Pot> pots = Pots(h);
            if (pots.Count == 0) return;
            Broadcast(h.TableId, "POTCHIP\t" + M(pots[0].Amount));
            if (pots.Count > 1)
            {
                for (int i = 0; i < pots.Count; i++) Broadcast(h.TableId, string.Join("\t", "SIDEPOT", N(i), M(pots[i].Amount)));
            }
            SendPot(h);
        }

        void DealStreet(Hand h, List<int> board, int street, string prefix)
        {
            int count = street == 0 ? 3 : 1;
            if (board.Count >= 3 + street) return; // the second board shares the cards already out
            List<int> cards = h.Deck.Take(count).ToList();
            h.Deck.RemoveRange(0, count);
            lock (h) board.AddRange(cards);
            Broadcast(h.TableId, prefix + (street + 1) + "\t" + string.Join("\t", cards.Select(N)));
            Broadcast(h.TableId, "MESSAGE\tDealing " + (street == 0 ? "flop" : street == 1 ? "turn" : "river")); // the dealer tab
        }

        /// <summary>With all but one all-in, a run-it-twice table asks the players in the hand (the stand-ins accept).</summary>
        async Task OfferRunTwice(Hand h)
        {
            List<Player> humans = Live(h).Where(p => p.Human).ToList();
            lock (h)
            {
                h.RitVotes = new Dictionary<int, bool>();
                h.RitDone = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                if (humans.Count == 0) h.RitDone.TrySetResult(true);
            }
            foreach (Player p in humans) SendTo(h.TableId, p.Who, string.Join("\t", "RUNITTWICEALLOW", N(h.Number), h.TableId));
            await Task.WhenAny(h.RitDone.Task, Task.Delay(ActionTimeoutMs)).ConfigureAwait(false);
            bool twice;
            lock (h) twice = humans.All(p => h.RitVotes.TryGetValue(p.Seat, out bool yes) && yes);
            Broadcast(h.TableId, "RUNITTWICECLOSE\t" + N(h.Number));
            if (twice)
            {
                h.Board2 = h.Board.ToList();
                h.Record.Board2 = h.Board2;
            }
        }

        class Pot
        {
            public decimal Amount;
            public List<Player> Eligible;
        }

        /// <summary>Main pot and side pots from what each committed; a part only one player put in goes back to them.</summary>
        static List<Pot> Pots(Hand h)
        {
            var pots = new List<Pot>();
            decimal below = 0;
            foreach (decimal level in h.Players.Where(p => !p.Folded && p.Total > 0).Select(p => p.Total).Distinct().OrderBy(x => x))
            {
                decimal amount = h.Players.Sum(p => Math.Min(p.Total, level) - Math.Min(p.Total, below));
                List<Player> eligible = h.Players.Where(p => !p.Folded && p.Total >= level).ToList();
                below = level;
                if (pots.Count > 0 && pots[pots.Count - 1].Eligible.Count == eligible.Count) pots[pots.Count - 1].Amount += amount;
                else pots.Add(new Pot { Amount = amount, Eligible = eligible });
            }
            // Chips of a folded player above every live player's total (none in practice) join the last pot.
            decimal rest = h.Players.Sum(p => p.Total) - pots.Sum(p => p.Amount);
            if (rest > 0 && pots.Count > 0) pots[pots.Count - 1].Amount += rest;
            return pots;
        }

        /// <summary>Each pot to its winner(s): WINNER (and WINNERRIT for a second board), a pause between pots; stacks updated.</summary>
        async Task Settle(Hand h)
        {
            RingTable t = h.Table;
            bool omaha = HoleCards(t.GameID) > 2;
            List<Player> live = Live(h);
            List<Pot> pots = Pots(h);
            // The part of a bet nobody else matched goes back.
            if (pots.Count > 1 && pots[pots.Count - 1].Eligible.Count == 1)
            {
                Pot back = pots[pots.Count - 1];
                Player p = back.Eligible[0];
                pots.RemoveAt(pots.Count - 1);
                p.Stack += back.Amount;
                p.Total -= back.Amount;
                SaveStack(h, p);
            }
            h.Record.Board = h.Board.ToList();
            if (live.Count > 1)
            {
                foreach (Player p in live)
                {
                    Broadcast(h.TableId, string.Join("\t", "PLAYERCARDSINGAME", N(p.Seat), N(h.Number), string.Join(" ", p.Cards)));
                    Broadcast(h.TableId, "ALLPLAYERCARDS\t" + N(p.Seat) + "\t" + string.Join("\t", p.Cards.Select(N)));
                    h.Record.Players.First(x => x.Seat == p.Seat).Shown = true;
                }
            }
            for (int k = 0; k < pots.Count; k++)
            {
                Pot pot = pots[k];
                if (k > 0) await Task.Delay(HandPauseMs).ConfigureAwait(false);
                decimal second = h.Board2 != null ? Math.Floor(pot.Amount * 50) / 100 : 0;
                Award(h, pot, k, pots.Count, pot.Amount - second, h.Board, omaha, false);
                if (h.Board2 != null)
                {
                    await Task.Delay(HandPauseMs).ConfigureAwait(false); // the page shows each board's result in turn
                    Award(h, pot, k, pots.Count, second, h.Board2, omaha, true);
                }
            }
            foreach (Player p in h.Players)
            {
                HandPlayer r = h.Record.Players.First(x => x.Seat == p.Seat);
                r.Committed = p.Total;
                r.Net = r.Won - p.Total;
            }
            if (live.Count == 1 && live[0].Human && h.LastFolded != null && !AutoMuck(h.TableId, live[0].Who))
            {
                live[0].OfferedShow = true;
                SendTo(h.TableId, live[0].Who, string.Join("\t", "SHOWMUCK", h.TableId, h.LastFolded.Name, N(live[0].Seat)));
            }
        }

        void Award(Hand h, Pot pot, int id, int potCount, decimal amount, List<int> board, bool omaha, bool secondBoard)
        {
            List<Player> winners = pot.Eligible;
            long best = -1;
            var bestFive = new Dictionary<Player, int[]>();
            if (pot.Eligible.Count > 1 && board.Count == 5)
            {
                var scores = new Dictionary<Player, long>();
                foreach (Player p in pot.Eligible)
                {
                    scores[p] = HandRanking.Best(p.Cards, board, omaha, out int[] five);
                    bestFive[p] = five;
                }
                best = scores.Values.Max();
                winners = pot.Eligible.Where(p => scores[p] == best).ToList();
            }
            string handName = best >= 0 ? HandRanking.Name(best) : "";
            decimal share = Math.Floor(amount / winners.Count * 100) / 100;
            decimal odd = amount - share * winners.Count;
            var potRecord = new PotRecord { PotId = id, Amount = amount, SecondBoard = secondBoard, HandName = handName };
            for (int i = 0; i < winners.Count; i++)
            {
                Player w = winners[i];
                decimal won = share + (i == 0 ? odd : 0);
                w.Stack += won;
                SaveStack(h, w);
                h.Record.Players.First(x => x.Seat == w.Seat).Won += won;
                potRecord.Winners.Add(w.Seat);
                potRecord.Shares.Add(won);
                potRecord.Stacks.Add(w.Stack);
                if (winners.Count > 1) Broadcast(h.TableId, string.Join("\t", "SPLIPLAYERCHIP", M(won), N(id)));
            }
            h.Record.Pots.Add(potRecord);
            Player first = winners[0];
            string split = winners.Count > 1 ? N(id) + ":" + string.Join(",", winners.Select(w => N(w.Seat))) + ";" : "";
            string cards = bestFive.TryGetValue(first, out int[] f5) ? string.Join(" ", f5) : "";
            if (!secondBoard && potCount > 1) Broadcast(h.TableId, string.Join("\t", "MOVESIDEPOT", N(id), N(first.Seat)));
            if (cards != "") Broadcast(h.TableId, string.Join("\t", "CRDCOMBINATION", h.TableId, cards, N(first.Seat))); // each board's, before its result
            if (secondBoard)
            {
                Broadcast(h.TableId, string.Join("\t", "WINNERRIT", N(id) + ":" + string.Join(",", winners.Select(w => N(w.Seat))) + ";", handName + "#" + M(share), M(amount)));
            }
            else
            {
                Broadcast(h.TableId, string.Join("\t", "WINNER", first.Human ? first.Who : first.Name, N(id), N(first.Seat), handName + "#" + M(share),
                    M(amount), M(amount), cards, N(h.Number), h.TableId, M(first.Stack), N(potCount), split));
            }
            foreach (Player w in winners) Broadcast(h.TableId, "MESSAGE\t" + w.Name + " won " + M(share) + (handName != "" ? " with " + handName : "")); // the dealer tab
            foreach (Player w in winners) Broadcast(h.TableId, string.Join("\t", "CREDIT", w.Human ? w.Who : w.Name, N(w.Seat), M(w.Stack)));
        }

        /// <summary>The hand is recorded, the table cleared and each seat's line sent with its new stack.</summary>
        void Finish(Hand h)
        {
            lock (state.Sync)
            {
                state.Hands.Add(h.Record);
                h.Table.HandsPlayed++;
                h.Table.PotsTotal += h.Record.Pots.Sum(p => p.Amount);
            }
            lock (sync)
            {
                lastHand[h.TableId] = h;
                playing.Remove(h.TableId);
            }
            Broadcast(h.TableId, "CLEARTABLE");
            var lines = new List<string>();
            lock (state.Sync)
            {
                lock (sync)
                {
                    for (int seat = 1; seat <= h.Table.Seats.Length; seat++)
                        if (h.Table.Seats[seat - 1] != null) lines.Add(PlayersLine(h.Table, seat));
                }
            }
            foreach (string line in lines) Broadcast(h.TableId, line);
            TableInfo(h.TableId);
            AfterTourneyHand(h);
        }

        // ---- dealer helpers ----

        /// <summary>The seat's PLAYERS line with the given hole cards in [7].</summary>
        string SeatLine(Hand h, Player p, string cards)
        {
            lock (state.Sync)
            {
                lock (sync)
                {
                    string[] f = PlayersLine(h.Table, p.Seat).Split('\t');
                    f[5] = p.Seat == h.Dealer ? "True" : "False";
                    f[7] = cards;
                    return string.Join("\t", f);
                }
            }
        }

        bool StillSeated(Hand h, Player p)
        {
            lock (state.Sync) return h.Table.Seats[p.Seat - 1] != null && Same(h.Table.Seats[p.Seat - 1], p.Who);
        }

        /// <summary>The stack is kept at the table while the player still holds the seat (stand-up gives it back).</summary>
        void SaveStack(Hand h, Player p)
        {
            lock (state.Sync)
            {
                lock (sync)
                {
                    if (h.Table.Seats[p.Seat - 1] != null && Same(h.Table.Seats[p.Seat - 1], p.Who)) Stacks(h.TableId)[p.Seat] = p.Stack;
                }
            }
        }

        void SendTo(string tableId, string email, string line)
        {
            List<Connection> to;
            lock (sync) to = tableOf.Where(c => c.Value == tableId && Same(c.Key.Email, email)).Select(c => c.Key).ToList();
            foreach (Connection c in to) c.Send(line);
        }

        static List<Player> Live(Hand h) => h.Players.Where(p => !p.Folded).ToList();
        static List<Player> CanAct(Hand h) => h.Players.Where(p => !p.Folded && !p.AllIn).ToList();

        static int HoleCards(int gameId)
        {
            switch (gameId)
            {
                case 2: case 3: case 6: case 10: case 11: case 14: return 4;
                case 18: case 19: case 21: return 5;
                case 23: case 24: return 6;
                case 25: case 26: return 7;
                default: return 2;
            }
        }

        static string N(long n) => n.ToString(CultureInfo.InvariantCulture);
        static string N(int n) => n.ToString(CultureInfo.InvariantCulture);
        static string M(decimal d) => WebApi.Num(d);

        /// <summary>The game types by GameID, as the app's GameType names them.</summary>
        enum GameKind
        {
            TEXAS = 1, OMAHA = 2, OMAHAHILO = 3, OMAHACAPADO = 6, TEENPATTI = 7, TEXASSTT = 8, TEXASMTT = 9, OMAHASTT = 10, OMAHAMTT = 11,
            TEXASRIT = 13, OMAHARIT = 14, OMAHA5 = 18, OMAHA5RIT = 19, SHORTDECKTEXAS = 20, BIGO = 21, OMAHA6 = 23, OMAHA6RIT = 24, OMAHA7 = 25, OMAHA7RIT = 26
        }

        class Player
        {
            public int Seat;
            /// <summary>The account's e-mail, or a stand-in's screen name.</summary>
            public string Who, Name;
            public bool Human, Folded, AllIn, Acted, OfferedShow;
            public int[] Cards;
            /// <summary>Stack, bet on this street, and all put in this hand.</summary>
            public decimal Stack, Bet, Total;
        }

        class Hand
        {
            public string TableId, Street;
            public RingTable Table;
            public long Number;
            public int Dealer;
            public List<Player> Players;
            public List<int> Deck;
            public List<int> Board = new List<int>();
            public List<int> Board2;
            public decimal CurrentBet, MinRaise;
            public Player Waiting, LastFolded;
            public TaskCompletionSource<string[]> Answer;
            /// <summary>The MOVE line of the turn being waited for.</summary>
            public string LastMove;
            public Dictionary<int, bool> RitVotes;
            public TaskCompletionSource<bool> RitDone;
            public HandRecord Record;
        }
    }

    /// <summary>A finished hand, for the hand history and the replayer.</summary>
    public class HandRecord
    {
        public long HandNumber;
        public string TableId, TableName, GameType, MoneyType;
        public int GameID, DealerSeat;
        public decimal SmallBlind, BigBlind;
        public DateTime DateUtc;
        public List<HandPlayer> Players = new List<HandPlayer>();
        public List<int> Board = new List<int>();
        /// <summary>The second board of a hand run twice, else null.</summary>
        public List<int> Board2;
        public List<HandAction> Actions = new List<HandAction>();
        public List<PotRecord> Pots = new List<PotRecord>();
    }

    public class HandPlayer
    {
        public int Seat;
        /// <summary>Email and UserId are empty for a stand-in seat.</summary>
        public string Name, Email, UserId;
        public List<int> Cards;
        public bool Shown;
        public decimal Committed, Won, Net;
    }

    public class HandAction
    {
        /// <summary>PREFLOP, FLOP, TURN or RIVER.</summary>
        public string Street, Name, Action;
        public int Seat;
        /// <summary>The player's bet on the street, and stack, after the action.</summary>
        public decimal Amount, Stack;
    }

    public class PotRecord
    {
        public int PotId;
        public decimal Amount;
        public bool SecondBoard;
        public string HandName;
        public List<int> Winners = new List<int>();
        public List<decimal> Shares = new List<decimal>();
        /// <summary>Each winner's stack after the share.</summary>
        public List<decimal> Stacks = new List<decimal>();
    }
}
