// Stand-in for part of SkiaSharp.Views.Forms, which no registry here serves: the platform renderer is the host's part.
namespace SkiaSharp.Views.Forms
{
    /// <summary>
    /// A view painted in software into a raster SKSurface.
    /// </summary>
    public class SKCanvasView : SKSurfaceView<SKPaintSurfaceEventArgs>, ISKCanvasViewController
    {
    }

    /// <summary>
    /// How a platform renderer drives an SKCanvasView.
    /// </summary>
    public interface ISKCanvasViewController : ISKSurfaceViewController<SKPaintSurfaceEventArgs>
    {
    }
}
