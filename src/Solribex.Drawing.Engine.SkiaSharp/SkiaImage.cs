using SkiaSharp;
using Solribex.Drawing.Application;

namespace Solribex.Drawing.Engine.SkiaSharp
{
    /// <summary>
    /// An image held as an SKImage.
    /// </summary>
    public class SkiaImage : ImageWrapper
    {
        public SkiaImage(SKImage image) : base(image.Width, image.Height)
        {
            Image = image;
        }

        public SKImage Image { get; }
    }
}
