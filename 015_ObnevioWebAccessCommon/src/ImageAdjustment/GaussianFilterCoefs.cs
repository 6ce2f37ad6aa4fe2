using System;
using System.Linq;

namespace Obnevio.WebAccess.Common.ImageAdjustment
{
    /// <summary>
    /// Gaussian weights for a symmetric filter. Without a radius they are scaled by the continuous
    /// integral, so they sum to about 1 only over an unbounded range; with a radius the discrete
    /// sum over -radius..radius is exactly 1.
    /// </summary>
    public class GaussianFilterCoefs
    {
        private int? filterRadius;
        private double normalizer;  // normalize filter coefs so that they sum to 1.
        /// <summary>
        /// Gets the standard deviation (sigma) used in the Gaussian function.
        /// </summary>
        public double Sigma { get; }
        public int? FilterRadius
        {
            get
            {
                return this.filterRadius;
            }
        }
        /// <summary>
        /// Constructs an instance of GaussianFilterCoefs using the given sigma.
        /// </summary>
        /// <param name="sigma"></param>
        public GaussianFilterCoefs(double sigma)
        {
            // Sigma is floored at the square root of the smallest positive float, so the variance
            // used in EvaluateUnscaled never becomes zero.
            this.Sigma = sigma >= Constants.MinSigmaContinuousCase ? sigma : Constants.MinSigmaContinuousCase;
            double sumAsIfContinuous = Helper.SumAsIfContinuous(this.Sigma);
            this.normalizer = 1.0 / sumAsIfContinuous;
        }
        /// <summary>
        /// Construct an instance of GaussianFilterCoefs using a given sigma and (truncated) filter radius for discreteness.
        /// </summary>
        /// <param name="sigma"></param>
        /// <param name="filterRadius"></param>
        public GaussianFilterCoefs(double sigma, int filterRadius)
            : this(sigma)
        {
            // A negative radius leaves the instance in the continuous, unbounded form set up by
            // the other constructor instead of throwing.
            if (filterRadius < 0)
            {
                return;
            }
            this.filterRadius = filterRadius;
            double sumAsIfDiscrete = Helper.SumAsIfDiscrete(this.Sigma, filterRadius);
            this.normalizer = 1.0 / sumAsIfDiscrete;
        }
        /// <summary>
        /// Produces integer filter coefficients using a bit-shifted divisor.
        /// </summary>
        /// <param name="divisor">The value the integer coefficients sum to.</param>
        /// <returns></returns>
        public IntegerSymmetricFilterCoefs ToIntegerFilterCoefs(int divisor)
        {
            // Only the right half, 0..radius, is stored; each nonzero index stands for both +i and
            // -i, which is why it counts twice in the sum.
            if (this.filterRadius.HasValue)
            {
                int filterRadius = this.filterRadius.Value;
                int[] coefs = new int[filterRadius + 1];
                int doubleSumOmitCenter = 0;
                for (int i = 0; i <= filterRadius; i++)
                {
                    // Example: divisor 65536 and a normalized weight of 0.2 rounds to 13107.
                    // Rounding each weight separately can leave the total a few units off the
                    // divisor.
                    int filterCoefScaled = (int)Math.Round((divisor * this.Evaluate(i)));
                    coefs[i] = filterCoefScaled;
                    doubleSumOmitCenter += (i == 0) ? filterCoefScaled : (2 * filterCoefScaled);
                }
                // We need the sum to match the divisor exactly, so
                // that pixel values can be preserved when divided by divisor from a
                // blurred image.
                coefs[0] += (divisor - doubleSumOmitCenter);
                return new IntegerSymmetricFilterCoefs(divisor, coefs);
            }
            else
            {
                // With no radius set, the filter is cut off at ceil(3.5 * sigma). Example: sigma
                // 1.7 gives radius 6. The new instance is normalized over that discrete range
                // before scaling.
                int filterRadius = (int)Math.Ceiling(this.Sigma * 3.5);
                GaussianFilterCoefs gaussianFilterCoefs2 = new GaussianFilterCoefs(this.Sigma, filterRadius);
                return gaussianFilterCoefs2.ToIntegerFilterCoefs(divisor);
            }
        }
        /// <summary>
        /// Produces a coefficient value given index (usually, -filterRadius..filterRadius). 
        /// </summary>
        /// <param name="coefIndex">The offset from the center coef. If a filter radius is set, 
        ///     indices outside -FilterRadius..FilterRadius yield 0.</param>
        /// <returns></returns>
        public double Evaluate(int coefIndex)
        {
            if (this.filterRadius.HasValue)
            {
                // Outside the radius the weight is zero, which matches the discrete normalization
                // that only summed -radius..radius.
                if (coefIndex < -this.filterRadius.Value || coefIndex > this.filterRadius.Value)
                {
                    return 0.0;
                }
            }
            double unnormalized = Helper.EvaluateUnscaled(this.Sigma, coefIndex);
            return unnormalized * this.normalizer;
        }
        public static implicit operator Func<int, double>(GaussianFilterCoefs instance)
        {
            return instance.Evaluate;
        }
        public static implicit operator Func<int, float>(GaussianFilterCoefs instance)
        {
            return (coefIndex) => (float)instance.Evaluate(coefIndex);
        }

        public static class Constants
        {
            /// <summary>
            /// Sqrt of (normal) float epsilon.
            /// </summary>
            public static readonly double MinSigmaContinuousCase = (new Func<double, double>(Math.Sqrt))(1.401298464324817E-45);
        }
        /// <summary>
        /// Static helper class to be shared also among other similar classes.
        /// </summary>
        public static class Helper
        {
            /// <summary>
            /// Computes the sum of the ORIGINAL Gaussian function (i.e. without normalization), where the input is the standard deviation 
            /// of a Gaussian probability function (i.e. without common multiplication coef's such as the 1/sqrt(2*pi)), and assuming that discreteness 
            /// is largely reduced, returning what would typically be treated as sqrt(2pi) * Sigma. 
            /// NOTE: This function will return an incorrect result if the input is the "0.6065 Sigma" as produced by the original Gaussian function.
            /// </summary>
            /// <param name="sigma"></param>
            /// <returns></returns>
            public static double SumAsIfContinuous(double sigma)
            {
                // This is the integral of exp(-x^2 / (2 sigma^2)) over the whole real line.
                return sigma * Math.Sqrt(2.0 * Math.PI);
            }
            /// <summary>
            /// Computes the sum of the ORIGINAL Gaussian function (i.e. without normalization) up to a given discrete radius.
            /// NOTE: Throws if filterRadius is negative.
            /// </summary>
            /// <param name="sigma"></param>
            /// <param name="filterRadius"></param>
            /// <returns></returns>
            public static double SumAsIfDiscrete(double sigma, int filterRadius)
            {
                if (filterRadius < 0)
                {
                    throw new ArgumentOutOfRangeException("filterRadius");
                }
                double sum = 0.0;
                // Index 0 is added once and each other index twice, because the function is
                // symmetric about 0.
                for (int i = 0; i <= filterRadius; i++)
                {
                    if (i > 0)
                    {
                        sum += 2.0 * EvaluateUnscaled(sigma, i);
                    }
                    else
                    {
                        sum += EvaluateUnscaled(sigma, i);
                    }
                }
                return sum;
            }
            /// <summary>
            /// Evaluates the ORIGINAL Gaussian function, un-scaled. Thus returns a value from 0 to 1.
            /// </summary>
            /// <param name="sigma"></param>
            /// <param name="x"></param>
            /// <returns></returns>
            public static double EvaluateUnscaled(double sigma, double x)
            {
                double variance = sigma * sigma;
                // The peak value is 1 at x = 0, and the value falls toward 0 as |x| grows.
                return Math.Exp(-0.5 * (x * x) / (variance));
            }
        }
    }
}
