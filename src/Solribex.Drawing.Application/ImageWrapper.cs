namespace Solribex.Drawing.Application
{
    /// <summary>
    /// An image made by an ImageFactory; only a screen of the same engine can draw it.
    /// </summary>
    public abstract class ImageWrapper
    {
        protected ImageWrapper(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }
    }
}
