/*
 * Paints an image once into an offscreen raster surface and keeps a snapshot of it to draw later.
 */
using System;
using SkiaSharp;
using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision;

namespace Solribex.Drawing.Engine.SkiaSharp
{
    /// <summary>
    /// Makes images by painting them into a raster SKSurface.
    /// </summary>
    public class SkiaImageFactory : ImageFactory
    {
        public override ImageWrapper CreateImage(int width, int height, Action<SinglePrecisionScreen> draw)
        {
            using (var surface = SKSurface.Create(new SKImageInfo(width, height)))
            {
                // Cleared first so that pixels draw leaves untouched stay transparent.
                surface.Canvas.Clear(SKColors.Transparent);
                draw(new SkiaSinglePrecisionScreen(surface.Canvas, width, height));
                // The snapshot is taken inside the using block, before the surface is disposed.
                return new SkiaImage(surface.Snapshot());
            }
        }
    }
}
