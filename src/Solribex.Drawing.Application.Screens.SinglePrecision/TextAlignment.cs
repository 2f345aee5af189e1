/*
 * How text lines up on its x position; DrawText centres by default.
 */
namespace Solribex.Drawing.Application.Screens.SinglePrecision
{
    public enum TextAlignment
    {
        Left,
        Center,
        Right
    }
}
