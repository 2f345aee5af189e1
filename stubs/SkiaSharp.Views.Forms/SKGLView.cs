// Stand-in for part of SkiaSharp.Views.Forms, which no registry here serves: the platform renderer is the host's part.
namespace SkiaSharp.Views.Forms
{
    /// <summary>
    /// A view painted through OpenGL; the renderer hands it the SKSurface of its render target.
    /// </summary>
    public class SKGLView : SKSurfaceView<SKPaintGLSurfaceEventArgs>, ISKGLViewController
    {
    }

    /// <summary>
    /// How a platform renderer drives an SKGLView.
    /// </summary>
    public interface ISKGLViewController : ISKSurfaceViewController<SKPaintGLSurfaceEventArgs>
    {
    }
}
