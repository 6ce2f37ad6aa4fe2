namespace Web.Util
{
    /// <summary>
    /// Two values kept together.
    /// </summary>
    public class Pair<TFirst, TSecond>
    {
        public Pair(TFirst first, TSecond second)
        {
            First = first;
            Second = second;
        }

        public TFirst First { get; set; }
        public TSecond Second { get; set; }
    }

    public static class PairExtensions
    {
        /// <summary>Pairs a value with a second one.</summary>
        public static Pair<TFirst, TSecond> MakePair<TFirst, TSecond>(this TFirst first, TSecond second)
        {
            return new Pair<TFirst, TSecond>(first, second);
        }
    }
}
