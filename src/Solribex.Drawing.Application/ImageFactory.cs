using System;
using Solribex.Drawing.Application.Screens.SinglePrecision;

namespace Solribex.Drawing.Application
{
    /// <summary>
    /// Makes images for the components: an icon drawn once and then drawn as often as needed.
    /// </summary>
    public abstract class ImageFactory
    {
        /// <summary>
        /// Makes a transparent image of the size in pixels and paints it through draw.
        /// </summary>
        public abstract ImageWrapper CreateImage(int width, int height, Action<SinglePrecisionScreen> draw);
    }
}
