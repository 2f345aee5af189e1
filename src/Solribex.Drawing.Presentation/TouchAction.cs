/*
 * Stages of a touch; other Skia actions arrive as Released.
 */
namespace Solribex.Drawing.Presentation
{
    public enum TouchAction
    {
        Pressed,
        Moved,
        Released
    }
}
