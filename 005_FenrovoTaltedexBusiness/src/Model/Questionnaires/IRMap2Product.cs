/*
 * Holds a fixed pairing of a match key with a product ID and a trained flag, and orders such pairs
 * by match key using culture-invariant string comparison. SortComparison adds a tie-break for
 * equal keys, so trained entries come before untrained ones.
 */
namespace Fenrovo.Taltedex.Business.Model.Questionnaires
{
    public class IRMap2Product : System.IComparable<IRMap2Product>
    {
        public IRMap2Product(string matchKey, int productID, bool trained = true)
        {
            this.MatchKey = matchKey;
            this.ProductID = productID;
            this.Trained = trained;
        }

        public string MatchKey
        {
            get;
            private set;
        }
        public int ProductID
        {
            get;
            private set;
        }
        public bool Trained
        {
            get;
            private set;
        }

        /// <summary>
        /// Looks only at MatchKey and ignores Trained, so two entries with equal keys compare as 0
        /// here even when SortComparison would order them.
        /// </summary>
        public int CompareTo(IRMap2Product other)
        {
            return string.Compare(MatchKey, other.MatchKey, System.StringComparison.InvariantCulture);
        }

        internal static int SortComparison(IRMap2Product x, IRMap2Product y)
        {
            int result = string.Compare(x.MatchKey, y.MatchKey, System.StringComparison.InvariantCulture);
            // Equal keys fall through to the flag: a trained x against an untrained y gives -1,
            // the reverse gives 1, and equal flags stay 0.
            if (result == 0)
            {
                if (x.Trained && y.Trained == false)
                {
                    result = -1;
                }
                else if (x.Trained == false && y.Trained)
                {
                    result = 1;
                }
            }
            return result;
        }
    }
}
