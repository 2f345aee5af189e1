// Stand-in for the host's platform renderer, which no registry here serves: it lays a view out and
// paints its Skia view into a raster SKSurface, one unit of layout being one pixel.
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public static class SKRasterRenderer
    {
        /// <summary>
        /// Lays the view out at the size and paints it into a new bitmap.
        /// </summary>
        public static SKBitmap Render(View view, int width, int height)
        {
            view.Layout(new Rectangle(0, 0, width, height));
            var info = new SKImageInfo(width, height, SKColorType.Rgba8888, SKAlphaType.Premul);
            var bitmap = new SKBitmap(info);
            using (var surface = SKSurface.Create(info, bitmap.GetPixels(), info.RowBytes))
            {
                switch (SkiaView(view))
                {
                    case ISKCanvasViewController canvasView:
                        canvasView.OnPaintSurface(new SKPaintSurfaceEventArgs(surface, info));
                        break;
                    case ISKGLViewController glView:
                        glView.OnPaintSurface(new SKPaintGLSurfaceEventArgs(surface, info));
                        break;
                }
                surface.Flush();
            }
            return bitmap;
        }

        /// <summary>
        /// Hands the view a touch at the point, in pixels.
        /// </summary>
        public static void Touch(View view, SKTouchAction action, float x, float y)
        {
            var e = new SKTouchEventArgs(1, action, new SKPoint(x, y), action != SKTouchAction.Released);
            switch (SkiaView(view))
            {
                case ISKCanvasViewController canvasView: canvasView.OnTouch(e); break;
                case ISKGLViewController glView: glView.OnTouch(e); break;
            }
        }

        private static object SkiaView(View view) =>
            view is ContentView content ? content.Content : view;
    }
}
