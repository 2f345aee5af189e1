using Solribex.Drawing.Application;
using Solribex.Mathematics.Model.Geographic;

namespace Solribex.Presentation.View.Components.Graficos
{
    /// <summary>
    /// An icon that a map shows: its image, drawn at its position on the ground.
    /// </summary>
    public class IconInformation
    {
        public IconInformation(Position2D position, ImageWrapper image)
        {
            Position = position;
            Image = image;
        }

        public Position2D Position { get; }
        public ImageWrapper Image { get; }
    }
}
