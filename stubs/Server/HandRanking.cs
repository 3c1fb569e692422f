// Stand-in server: a plain poker hand ranking (high hands only). Cards are numbered 0..51 as the
// table lines carry them: card = suit * 13 + rank, rank 0 = deuce ... 12 = ace, suit 0 clubs,
// 1 diamonds, 2 hearts, 3 spades (the suit order does not matter for the ranking).
using System.Collections.Generic;
using System.Linq;

namespace StandInServer
{
    public static class HandRanking
    {
        public const int HighCard = 0, OnePair = 1, TwoPair = 2, Trips = 3, Straight = 4, Flush = 5, FullHouse = 6, Quads = 7, StraightFlush = 8;

        static readonly string[] Names = { "High Card", "One Pair", "Two Pair", "Three of a Kind", "Straight", "Flush", "Full House", "Four of a Kind", "Straight Flush" };

        public static int Rank(int card) => card % 13;
        public static int Suit(int card) => card / 13;

        /// <summary>The score of five cards: a higher score is a better hand, equal scores tie.</summary>
        public static long Score5(IList<int> cards)
        {
            List<int> ranks = cards.Select(Rank).ToList();
            bool flush = cards.Select(Suit).Distinct().Count() == 1;
            // Ranks grouped by how often they come, the bigger group first, then the higher rank.
            List<IGrouping<int, int>> groups = ranks.GroupBy(r => r).OrderByDescending(g => g.Count()).ThenByDescending(g => g.Key).ToList();
            int straightHigh = -1;
            if (groups.Count == 5)
            {
                int max = ranks.Max(), min = ranks.Min();
                if (max - min == 4) straightHigh = max;
                else if (max == 12 && ranks.OrderBy(r => r).Take(4).SequenceEqual(new[] { 0, 1, 2, 3 })) straightHigh = 3; // the wheel, A-2-3-4-5
            }
            int category;
            List<int> order = groups.Select(g => g.Key).ToList();
            if (straightHigh >= 0)
            {
                category = flush ? StraightFlush : Straight;
                order = new List<int> { straightHigh };
            }
            else if (groups[0].Count() == 4) category = Quads;
            else if (groups[0].Count() == 3 && groups[1].Count() == 2) category = FullHouse;
            else if (flush) category = Flush;
            else if (groups[0].Count() == 3) category = Trips;
            else if (groups[0].Count() == 2 && groups[1].Count() == 2) category = TwoPair;
            else if (groups[0].Count() == 2) category = OnePair;
            else category = HighCard;
            long score = category;
            for (int i = 0; i < 5; i++) score = score * 13 + (i < order.Count ? order[i] : 0);
            return score;
        }

        public static int Category(long score) => (int)(score / (13L * 13 * 13 * 13 * 13));

        public static string Name(long score) => Names[Category(score)];

        /// <summary>
        /// The best five cards of a player: Texas any five of hole and board; Omaha exactly two of
        /// the hole cards and three of the board.
        /// </summary>
        public static long Best(IList<int> hole, IList<int> board, bool omaha, out int[] best)
        {
            IEnumerable<int[]> hands = omaha
                ? from h in Choose(hole, 2) from b in Choose(board, 3) select h.Concat(b).ToArray()
                : Choose(hole.Concat(board).ToList(), 5);
            long top = -1;
            best = null;
            foreach (int[] five in hands)
            {
                long s = Score5(five);
                if (s > top)
                {
                    top = s;
                    best = five;
                }
            }
            return top;
        }

        static IEnumerable<int[]> Choose(IList<int> items, int k)
        {
            if (k == 0)
            {
                yield return new int[0];
                yield break;
            }
            for (int i = 0; i <= items.Count - k; i++)
            {
                foreach (int[] rest in Choose(items.Skip(i + 1).ToList(), k - 1))
                    yield return new[] { items[i] }.Concat(rest).ToArray();
            }
        }
    }
}
