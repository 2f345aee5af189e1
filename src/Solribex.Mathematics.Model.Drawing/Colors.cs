/*
 * Named colours built with the three-channel constructor, so each one has alpha 255.
 */
namespace Solribex.Mathematics.Model.Drawing
{
    /// <summary>
    /// Named colours.
    /// </summary>
    public static class Colors
    {
        public static readonly Color Red = new Color(255, 0, 0);
        public static readonly Color Yellow = new Color(255, 255, 0);
    }
}
