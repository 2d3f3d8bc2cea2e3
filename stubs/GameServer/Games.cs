// Part of the stand-in of the game server for this project: the rules of the seven games, plain and
// small. Per game: which seat names are valid, how a result is drawn (System.Random), which seats a
// result wins and by what price (a plain odds table), and the "prices" the client is told in "spawn".
//   TripleChance  result "000"-"999"; seats of 1, 2, 3 digits win on the result's last 1, 2, 3 digits
//                 (sections s, d, t), prices 9, 90, 900.
//   DoubleChance  result "00"-"99"; seats of 1, 2 digits (sections s, d), prices 9, 90.
//   SpinToWin     result "0"-"9"; seats "0"-"9", price 9.
//   Joker         12 cards, value 0-2 then suit 0-3 ("00".."23"); seats those codes, price 11.
//   Cards16       16 cards, value 0-3 then suit 0-3 ("00".."33"); seats those codes, price 15.
//   Cards52       52 cards, suit 0-3 then rank 0-12 ("00".."312"); seats those codes, price 51.
//   Roulette      result "0"-"37" (37 is shown as 00); a single number seat pays 35, any other seat is a
//                 group spot with the bet item's `numbers` and pays by their count; stake returned on a win.
// A win = bet x price x bonus (Roulette: bet x (odds + 1) x bonus).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Sfs2X.Entities.Data;

namespace GameServer
{
    /// <summary>A valid seat of a game: what it pays and where its wins count.</summary>
    public sealed class SeatRule
    {
        public string Name { get; init; }
        /// <summary>'s', 'd' or 't': the section of the "result" message its wins add to.</summary>
        public char Section { get; init; }
        /// <summary>The price (odds) per unit staked.</summary>
        public int Price { get; init; }
        /// <summary>Roulette: the numbers the seat covers; null for the other games.</summary>
        public int[] Numbers { get; init; }
    }

    public abstract class GameRules
    {
        protected GameRules(string name) { Name = name; }

        public string Name { get; }

        /// <summary>True where a winning seat also gets its stake back (Roulette only).</summary>
        public virtual bool StakeReturned => false;

        /// <summary>Draws a result with the room's Random.</summary>
        public abstract string Draw(Random random);

        /// <summary>The seat, or null when seat is not a seat of this game. numbers: the bet item's
        /// `numbers` (comma-separated), only Roulette group spots use it.</summary>
        public abstract SeatRule Seat(string seat, string numbers);

        public abstract bool Wins(SeatRule seat, string result);

        /// <summary>"prices" of "spawn": price by seat-name length ("1", "2", "3").</summary>
        public abstract SFSObject Prices();

        /// <summary>What bet on seat wins with this result and bonus (0 when it loses).</summary>
        public long Win(SeatRule seat, long bet, string result, int bonus)
            => Wins(seat, result) ? bet * (seat.Price + (StakeReturned ? 1 : 0)) * bonus : 0;

        /// <summary>The rules for a game room's name; null for a name that is no game.</summary>
        public static GameRules For(string roomName)
        {
            switch (roomName)
            {
                case "TripleChance": return new DigitsGame(roomName, 3, 9, 90, 900);
                case "DoubleChance": return new DigitsGame(roomName, 2, 9, 90);
                case "SpinToWin": return new DigitsGame(roomName, 1, 9);
                case "Joker": return new CardsGame(roomName, 3, 4, 11, false);
                case "Cards16": return new CardsGame(roomName, 4, 4, 15, false);
                case "Cards52": return new CardsGame(roomName, 4, 13, 51, true);
                case "Roulette": return new RouletteGame(roomName);
                default: return null;
            }
        }

        protected static SFSObject PricesOf(params (string key, int price)[] prices)
        {
            var o = new SFSObject();
            foreach (var (key, price) in prices) o.PutInt(key, price);
            return o;
        }

        protected static bool AllDigits(string s) => s.Length > 0 && s.All(c => c >= '0' && c <= '9');
    }

    /// <summary>TripleChance, DoubleChance, SpinToWin: a result of n digits; a seat of k digits (k = 1..n)
    /// wins when it equals the result's last k digits; section by k (s, d, t).</summary>
    public sealed class DigitsGame : GameRules
    {
        private readonly int digits;
        private readonly int[] prices; // by seat length - 1

        public DigitsGame(string name, int digits, params int[] pricesByLength) : base(name)
        {
            this.digits = digits;
            prices = pricesByLength;
        }

        public override string Draw(Random random)
        {
            int max = 1;
            for (int i = 0; i < digits; i++) max *= 10;
            return random.Next(max).ToString(new string('0', digits), CultureInfo.InvariantCulture);
        }

        public override SeatRule Seat(string seat, string numbers)
        {
            if (seat == null || seat.Length < 1 || seat.Length > digits || !AllDigits(seat)) return null;
            return new SeatRule { Name = seat, Section = "sdt"[seat.Length - 1], Price = prices[seat.Length - 1] };
        }

        public override bool Wins(SeatRule seat, string result) => result.EndsWith(seat.Name, StringComparison.Ordinal);

        public override SFSObject Prices()
            => PricesOf(prices.Select((p, i) => ((i + 1).ToString(CultureInfo.InvariantCulture), p)).ToArray());
    }

    /// <summary>Joker, Cards16, Cards52: one card of first x second; its code is the first digit then the
    /// second as a number ("0".."12" for Cards52's rank). Seats are card codes, section s.</summary>
    public sealed class CardsGame : GameRules
    {
        private readonly int firstCount, secondCount, price;
        private readonly bool threeCharCodes;

        public CardsGame(string name, int firstCount, int secondCount, int price, bool threeCharCodes) : base(name)
        {
            this.firstCount = firstCount;
            this.secondCount = secondCount;
            this.price = price;
            this.threeCharCodes = threeCharCodes;
        }

        private static string Code(int first, int second)
            => first.ToString(CultureInfo.InvariantCulture) + second.ToString(CultureInfo.InvariantCulture);

        public override string Draw(Random random)
        {
            int card = random.Next(firstCount * secondCount);
            return Code(card / secondCount, card % secondCount);
        }

        public override SeatRule Seat(string seat, string numbers)
        {
            if (seat == null || seat.Length < 2 || !AllDigits(seat)) return null;
            int first = seat[0] - '0';
            string rest = seat.Substring(1);
            if (rest.Length > 1 && rest[0] == '0') return null; // one code per card: "01", not "001"
            if (!int.TryParse(rest, NumberStyles.None, CultureInfo.InvariantCulture, out int second)) return null;
            if (first >= firstCount || second >= secondCount) return null;
            return new SeatRule { Name = seat, Section = 's', Price = price };
        }

        public override bool Wins(SeatRule seat, string result) => seat.Name == result;

        public override SFSObject Prices() => threeCharCodes ? PricesOf(("2", price), ("3", price)) : PricesOf(("2", price));
    }

    /// <summary>Roulette: 0-36 and 37 (the client's 00). A seat named "0".."37" is that single number;
    /// any other name is a group spot covering the bet item's numbers, paying by their count.</summary>
    public sealed class RouletteGame : GameRules
    {
        public const int Numbers = 38;
        /// <summary>Odds by count of numbers covered, as the client's odds labels say.</summary>
        public static readonly IReadOnlyDictionary<int, int> OddsByCount = new Dictionary<int, int>
        {
            [1] = 35, [2] = 17, [3] = 11, [4] = 8, [5] = 6, [6] = 5, [12] = 2, [18] = 1,
        };

        public RouletteGame(string name) : base(name) { }

        public override bool StakeReturned => true;

        public override string Draw(Random random) => random.Next(Numbers).ToString(CultureInfo.InvariantCulture);

        /// <summary>A single number seat's number ("0".."37", no leading zeros), else -1.</summary>
        public static int SingleNumber(string seat)
        {
            if (seat == null || seat.Length < 1 || seat.Length > 2 || !AllDigits(seat)) return -1;
            if (seat.Length == 2 && seat[0] == '0') return -1;
            int n = int.Parse(seat, CultureInfo.InvariantCulture);
            return n < Numbers ? n : -1;
        }

        /// <summary>"1,2,4,5" into distinct numbers 0..37; null when it is not such a list.</summary>
        public static int[] ParseNumbers(string numbers)
        {
            if (string.IsNullOrWhiteSpace(numbers)) return null;
            var list = new List<int>();
            foreach (var part in numbers.Split(','))
            {
                if (!int.TryParse(part.Trim(), NumberStyles.None, CultureInfo.InvariantCulture, out int n) || n >= Numbers || list.Contains(n)) return null;
                list.Add(n);
            }
            return list.ToArray();
        }

        public override SeatRule Seat(string seat, string numbers)
        {
            if (string.IsNullOrEmpty(seat)) return null;
            int single = SingleNumber(seat);
            if (single >= 0) return new SeatRule { Name = seat, Section = 's', Price = 35, Numbers = new[] { single } };
            var covered = ParseNumbers(numbers);
            if (covered == null || !OddsByCount.TryGetValue(covered.Length, out int odds)) return null;
            return new SeatRule { Name = seat, Section = 's', Price = odds, Numbers = covered };
        }

        public override bool Wins(SeatRule seat, string result)
            => int.TryParse(result, NumberStyles.None, CultureInfo.InvariantCulture, out int n) && seat.Numbers.Contains(n);

        public override SFSObject Prices() => PricesOf(("1", 35));
    }
}
