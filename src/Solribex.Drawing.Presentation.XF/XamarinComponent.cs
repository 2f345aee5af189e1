using System;
using System.Runtime.CompilerServices;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Solribex.Drawing.Engine.SkiaSharp;
using Xamarin.Forms;

namespace Solribex.Drawing.Presentation.XF
{
    /// <summary>
    /// A Xamarin.Forms view that paints a drawing component on a Skia view. Every paint draws the
    /// current BareComponent at the view's size, on the view's BackgroundColor; a component's own
    /// request to repaint (InvalidateDraw) repaints the view, and touches on the view reach the
    /// component.
    /// </summary>
    public abstract class XamarinComponent : ContentView
    {
        private readonly Action invalidateSurface;
        private Component attached;
        private SKRect area;
        private bool keepAspectRatio;

        /// <param name="useOpenGl">Paints on an SKGLView rather than an SKCanvasView.</param>
        protected XamarinComponent(bool useOpenGl)
        {
            if (useOpenGl)
            {
                var view = new SKGLView { EnableTouchEvents = true };
                view.PaintSurface += (sender, e) => Paint(e.Surface, e.Info);
                view.Touch += OnTouch;
                invalidateSurface = view.InvalidateSurface;
                Content = view;
            }
            else
            {
                var view = new SKCanvasView { EnableTouchEvents = true };
                view.PaintSurface += (sender, e) => Paint(e.Surface, e.Info);
                view.Touch += OnTouch;
                invalidateSurface = view.InvalidateSurface;
                Content = view;
            }
        }

        /// <summary>
        /// The component to draw. It may be null while the control's constructor runs; a control
        /// that replaces it announces that as PropertyChanged "BareComponent".
        /// </summary>
        protected abstract Component BareComponent { get; }

        /// <summary>
        /// When true, the component draws in the largest square that the view holds, centred, so
        /// that its proportions stay the same whatever the view's.
        /// </summary>
        public bool KeepAspectRatio
        {
            get => keepAspectRatio;
            set
            {
                if (keepAspectRatio == value) return;
                keepAspectRatio = value;
                InvalidateSurface();
                OnPropertyChanged();
            }
        }

        public void InvalidateSurface()
        {
            Attach();
            invalidateSurface();
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == nameof(BareComponent) || propertyName == BackgroundColorProperty.PropertyName)
                InvalidateSurface();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            InvalidateSurface();
        }

        /// <summary>
        /// Follows the component that BareComponent returns now, so that its requests to repaint
        /// reach this view.
        /// </summary>
        private void Attach()
        {
            var component = BareComponent;
            if (ReferenceEquals(component, attached)) return;
            if (attached != null) attached.DrawInvalidated -= Component_DrawInvalidated;
            attached = component;
            if (attached != null) attached.DrawInvalidated += Component_DrawInvalidated;
        }

        private void Component_DrawInvalidated(object sender, EventArgs e) => invalidateSurface();

        private void Paint(SKSurface surface, SKImageInfo info)
        {
            Attach();
            var canvas = surface.Canvas;
            canvas.Clear(BackgroundColor.ToVColor().ToColor());
            area = DrawingArea(info.Width, info.Height);
            if (attached == null) return;
            canvas.Save();
            canvas.ClipRect(area);
            canvas.Translate(area.Left, area.Top);
            attached.Draw(canvas, area.Width, area.Height);
            canvas.Restore();
        }

        private void OnTouch(object sender, SKTouchEventArgs e)
        {
            Attach();
            if (attached == null) return;
            TouchAction action;
            switch (e.ActionType)
            {
                case SKTouchAction.Pressed: action = TouchAction.Pressed; break;
                case SKTouchAction.Moved: action = TouchAction.Moved; break;
                default: action = TouchAction.Released; break;
            }
            attached.Touch(action, e.Location.X - area.Left, e.Location.Y - area.Top);
            e.Handled = true;
        }

        /// <summary>
        /// Where the component draws on a surface of the size in pixels; touches are measured from
        /// its corner too.
        /// </summary>
        private SKRect DrawingArea(float width, float height)
        {
            if (!KeepAspectRatio) return new SKRect(0, 0, width, height);
            var side = Math.Min(width, height);
            var left = (width - side) / 2;
            var top = (height - side) / 2;
            return new SKRect(left, top, left + side, top + side);
        }
    }
}
