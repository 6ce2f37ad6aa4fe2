/*
 * Serializable brightness, contrast and sharpness integers; this class enforces no ranges.
 */
using System;

namespace Contracts.WebAccess
{
    [Serializable]
    public class ImageAdjustment
    {
        public int brightness;
        public int contrast;
        public int sharpness;
    }
}
