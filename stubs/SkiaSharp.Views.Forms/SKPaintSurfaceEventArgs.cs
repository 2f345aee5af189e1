// Stand-in for part of SkiaSharp.Views.Forms, which no registry here serves: the platform renderer is the host's part.
using System;

namespace SkiaSharp.Views.Forms
{
    /// <summary>
    /// The surface to paint and its size in pixels.
    /// </summary>
    public class SKPaintSurfaceEventArgs : EventArgs
    {
        public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
        {
            Surface = surface;
            Info = info;
        }

        public SKSurface Surface { get; }

        public SKImageInfo Info { get; }
    }

    /// <summary>
    /// The surface of an OpenGL render target and its size in pixels.
    /// </summary>
    public class SKPaintGLSurfaceEventArgs : SKPaintSurfaceEventArgs
    {
        public SKPaintGLSurfaceEventArgs(SKSurface surface, SKImageInfo info) : base(surface, info)
        {
        }
    }
}
