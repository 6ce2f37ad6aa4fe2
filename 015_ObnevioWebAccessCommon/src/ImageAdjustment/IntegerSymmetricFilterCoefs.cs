using System.Linq;

namespace Obnevio.WebAccess.Common.ImageAdjustment
{
    /// <summary>
    /// Contains the filter coefficients for a one dimensional (linear), symmetric (equidistant from the center, which is considered as index 0) filter.
    /// </summary>
    public class IntegerSymmetricFilterCoefs
    {
        /// <summary>
        /// Gets the divisor/denominator used to scale the weights 
        /// </summary>
        public int Divisor { get; }
        /// <summary>
        /// Gets the already-scaled coef to use. If the original (un-symmetric) filter coef 
        /// array is:
        /// A = { A_0, A_1, A_2, A_3, A_4 }, index N = 0, 1, 2, 3, 4
        /// then this array will contain only the distinct (non-mirrored) coefficients in the right half of A, 
        /// i.e. only Coefs = { A_0, A_1, A_2 }, index N = 0, 1, 2, where only 
        /// A_N == Coefs[N] IF A is symmetric (i.e. A_0 + 2A_1 + 2A_2 + 2A_3 + 2A_4 == 1).
        /// </summary>
        public int[] Coefs { get; }
        /// <summary>
        /// Constructs an instance of IntegerSymmetricFilterCoefs.
        /// </summary>
        /// <param name="divisor">Divisor to divide the sum of products. This is typically a multiple of 2 and is used in decreasing order:
        ///    0x8000, 0x4000, 0x2000, 0x1000, 0x800, 0x400, 0x200, 0x100, 
        ///     64, 32, 16, 8, 4, 2, 1.
        /// </param>
        /// <param name="coefs"></param>
        public IntegerSymmetricFilterCoefs(int divisor, int[] coefs)
        {
            this.Divisor = divisor;
            // The array is stored as given, without copying or checking, so changes the caller
            // makes later show through.
            this.Coefs = coefs;
        }

    }
}
