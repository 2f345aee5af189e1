// Stand-in for part of SkiaSharp.Views.Forms, which no registry here serves: the platform renderer is the host's part.
using System;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    /// <summary>
    /// What the canvas view and the GL view share: a platform renderer (or a test playing one)
    /// listens to SurfaceInvalidated, paints the view through OnPaintSurface and hands it touches
    /// through OnTouch.
    /// </summary>
    public abstract class SKSurfaceView<TPaintEventArgs> : View where TPaintEventArgs : EventArgs
    {
        public event EventHandler<TPaintEventArgs> PaintSurface;

        public event EventHandler<SKTouchEventArgs> Touch;

        public event EventHandler SurfaceInvalidated;

        public bool EnableTouchEvents { get; set; }

        public void InvalidateSurface() => SurfaceInvalidated?.Invoke(this, EventArgs.Empty);

        public void OnPaintSurface(TPaintEventArgs e) => PaintSurface?.Invoke(this, e);

        public void OnTouch(SKTouchEventArgs e)
        {
            if (EnableTouchEvents)
                Touch?.Invoke(this, e);
        }
    }
}
