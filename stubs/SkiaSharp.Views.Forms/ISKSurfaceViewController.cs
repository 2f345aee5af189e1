// Stand-in for part of SkiaSharp.Views.Forms, which no registry here serves: the platform renderer is the host's part.
using System;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    /// <summary>
    /// The calls a platform renderer makes on a Skia view: it repaints when SurfaceInvalidated is
    /// raised, paints through OnPaintSurface and hands touches to OnTouch.
    /// </summary>
    public interface ISKSurfaceViewController<TPaintEventArgs> : IViewController where TPaintEventArgs : EventArgs
    {
        event EventHandler SurfaceInvalidated;

        void OnPaintSurface(TPaintEventArgs e);

        void OnTouch(SKTouchEventArgs e);
    }
}
