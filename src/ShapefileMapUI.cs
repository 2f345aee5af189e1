/*
 * Hosts a ShapefileMap inside a Xamarin.Forms component and passes loading, clearing, centring and
 * zoom requests to it unchanged. Unlike MapUI, it passes true to the base constructor and builds
 * its map from a screen factory alone, with no image factory.
 */
using Solribex.Drawing.Application.Screens.DoublePrecision;
using Solribex.Drawing.Engine.SkiaSharp;
using Solribex.Drawing.Engine.SkiaSharp.Screens.DoublePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Drawing.Presentation.XF;
using Solribex.Mathematics.Model.GeoMapping;

namespace Solribex.Presentation.View.Components.XamarinForms
{
    public class ShapefileMapUI : XamarinComponent
    {
        /// <summary>
        /// Assigned only in the constructor; BareComponent returns this same instance to the base
        /// component.
        /// </summary>
        private ShapefileMap shapefileMap;
        
        public ShapefileMapUI() : base(true)
        {
            shapefileMap = new ShapefileMap(new SkiaDoublePrecisionScreenFactory());
        }

        protected override Component BareComponent => shapefileMap;

        /// <summary>
        /// Unlike MapUI, none of these methods call InvalidateSurface: the ShapefileMap asks for
        /// its own repaint.
        /// </summary>
        public void LoadShapefile(ShapeMap shapeMap)
        {
            // The ShapeMap is handed over as is; any parsing or projection happens inside
            // ShapefileMap.
            shapefileMap.LoadShapefile(shapeMap);
        }

        public void Clear()
        {
            shapefileMap.Clear();
        }

        public void Centralize()
        {
            shapefileMap.Centralize();
        }

        public void ZoomIn()
        {
            shapefileMap.ZoomIn();
        }

        public void ZoomOut()
        {
            shapefileMap.ZoomOut();
        }
    }
}
