using System;
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.WebAccess.Common.ImageAdjustment
{
    /// <summary>
    /// A strided view over a byte array: element i is ByteArray[Start + i * Step]. The view is
    /// checked only when it is built and before copy and merge operations.
    /// </summary>
    public struct OneDim
    {
        /// <summary>
        /// Gets the backing array of this accessor.
        /// </summary>
        public byte[] ByteArray { get; }
        /// <summary>
        /// Gets the start position where whose index of the backing array is index N.
        /// </summary>
        public int Start { get; }
        /// <summary>
        /// Gets the number of items in this 1D view.
        /// </summary>
        public int Count { get; }
        /// <summary>
        /// Gets the step from index i, such that the backing array index of i is ArrayIndex = Start + i * Step
        /// </summary>
        public int Step { get; }
        /// <summary>
        /// Gets (or sets) the byte value at index N.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public byte this[int index]
        {
            get
            {
                // The indexer does no checking of its own; an index outside 0..Count-1 reaches the
                // array, which may or may not throw.
                return this.ByteArray[this.Start + index * this.Step];
            }
            set
            {
                this.ByteArray[this.Start + index * this.Step] = value;
            }
        }
        /// <summary>
        /// Creates an instance of OneDim.
        /// </summary>
        /// <param name="byteArray"></param>
        /// <param name="start"></param>
        /// <param name="count"></param>
        /// <param name="step"></param>
        public OneDim(byte[] byteArray, int start, int count, int step)
            : this()
        {
            this.ByteArray = byteArray;
            this.Start = start;
            this.Count = count;
            this.Step = step;

            this.ThrowIfInvalid();
        }
        /// <summary>
        /// Copies the region to another region. NOTE: underlying arrays may be the same, 
        ///     but their mappings may not overlap, as the behavior is different for such cases.
        ///     i.e. you cannot perform something like:
        ///     source = new OneDim(byteArray, 0, 3, 1);       (mapped indices: 0, 1, 2)
        ///     dest   = new OneDim(byteArray, 1, 3, 1);       (mapped indices: 1, 2, 3)
        ///     source.CopyTo(dest); // mapped indices overlap -- unsupported
        /// </summary>
        /// <param name="other"></param>
        public void CopyTo(OneDim other)
        {
            this.ThrowIfInvalid();
            other.ThrowIfInvalid();

            int cnt = this.Count;
            if (cnt != other.Count)
            {
                throw new ArgumentException("OneDim length mismatch.");
            }
            int start1 = this.Start;
            int start2 = other.Start;
            byte[] array1 = this.ByteArray;
            byte[] array2 = other.ByteArray;
            int step1 = this.Step;
            int step2 = other.Step;

            while (cnt > 0)
            {
                // Elements are copied in forward order, so overlapping views in the same array can
                // read bytes that were already overwritten.
                array2[start2] = array1[start1];
                start1 += step1;
                start2 += step2;
                cnt--;
            }
        }
        /// <summary>
        /// The result of mergeOp(this[i], other[i]) is written back into other.
        /// </summary>
        public void MergeTo(OneDim other, Func<byte, byte, byte> mergeOp)
        {
            this.ThrowIfInvalid();
            other.ThrowIfInvalid();

            int cnt = this.Count;
            if (cnt != other.Count)
            {
                throw new ArgumentException("OneDim length mismatch.");
            }

            int start1 = this.Start;
            int start2 = other.Start;
            byte[] array1 = this.ByteArray;
            byte[] array2 = other.ByteArray;
            int step1 = this.Step;
            int step2 = other.Step;


            while (cnt > 0)
            {
                byte v1 = array1[start1];
                byte v2 = array2[start2];
                byte vm = mergeOp(v1, v2);
                array2[start2] = vm;

                start1 += step1;
                start2 += step2;
                cnt--;
            }
        }
        /// <summary>
        /// Copies a region and performs a merge operation. This is useful if a filtered region is needed 
        /// and the result wanted to be  merged with the base.
        /// </summary>
        /// <param name="source2"></param>
        /// <param name="other"></param>
        /// <param name="mergeOp"></param>
        public void MergeWith(
            OneDim source2,
            OneDim other,
            Func<byte, byte, byte> mergeOp)
        {
            // source2 is not passed to ThrowIfInvalid here; only its Count is compared, and bad
            // indices are left to the array access.
            this.ThrowIfInvalid();
            other.ThrowIfInvalid();

            int cnt = this.Count;
            if (cnt != source2.Count || cnt != other.Count)
            {
                throw new ArgumentException("OneDim length mismatch.");
            }

            int start1 = this.Start;
            int start2 = source2.Start;
            int start3 = other.Start;
            byte[] array1 = this.ByteArray;
            byte[] array2 = source2.ByteArray;
            byte[] array3 = other.ByteArray;
            int step1 = this.Step;
            int step2 = source2.Step;
            int step3 = other.Step;

            // The output goes to the third view, so it may share an array with either input as
            // long as each element is read before it is written.
            while (cnt > 0)
            {
                byte v1 = array1[start1];
                byte v2 = array2[start2];
                byte vm = mergeOp(v1, v2);
                array3[start3] = vm;

                start1 += step1;
                start2 += step2;
                start3 += step3;
                cnt--;
            }
        }
        /// <summary>
        /// Throws if the fields are invalid.
        /// </summary>
        /// <exception cref="ArgumentNullException">ByteArray is null.</exception>
        /// <exception cref="ArgumentOutOfRangeException">Start or Count out of range.</exception>
        /// <exception cref="ArgumentException">Invalid fields resulting in out-of-bound indices.</exception>
        public void ThrowIfInvalid()
        {
            if (this.ByteArray == null)
            {
                throw new ArgumentNullException("ByteArray cannot be null.");
            }
            int bufLen = this.ByteArray.Length;
            // Start must lie inside the array even though Count and Step then decide the last
            // index.
            if (this.Start < 0 || this.Start >= bufLen)
            {
                throw new ArgumentOutOfRangeException("Start index out of range.");
            }
            if (this.Count <= 0)
            {
                throw new ArgumentOutOfRangeException("Count out of range.");
            }
            // The checked arithmetic turns an Int32 overflow into an OverflowException instead of
            // a wrapped index. A negative Step is allowed if the last index stays at 0 or above.
            int lastArrayIndex = checked(this.Start + this.Step * (this.Count - 1));
            if (lastArrayIndex < 0)
            {
                throw new ArgumentException("Invalid parameters resulting in out-of-bound index.");
            }
            if (lastArrayIndex >= bufLen)
            {
                throw new ArgumentException("Invalid parameters resulting in out-of-bound index, or array size too small.");
            }
        }
    }
}
