/*
 * Exposes an ArrowWheel, built on a single-precision Skia screen factory, as a Xamarin.Forms
 * component whose properties forward to it. Numeric sizes pass through unchanged, the angle is
 * converted between float and ArcDegree, and colors are converted with ToXFColor and ToVColor.
 * Each setter returns early on an unchanged value; otherwise it stores the value, invalidates the
 * surface and raises the change notification, in that order.
 */
using Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision;
using Solribex.Drawing.Presentation.XF;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Xamarin.Forms;

namespace Solribex.Presentation.View.Components.XamarinForms
{
    public class ArrowWheelUI : XamarinComponent
    {
        /// <summary>
        /// The wheel holds every value, and the getters read from it directly.
        /// </summary>
        private readonly ArrowWheel arrowWheel;

        public ArrowWheelUI() : base(false)
        {
            // Only a single-precision screen factory is supplied here.
            arrowWheel = new ArrowWheel(new SkiaSinglePrecisionScreenFactory());
        }

        public float Distance
        {
            get => arrowWheel.Distance;

            set
            {
                // Distance is a plain float with no range check, and the exact-equality test means
                // even a tiny change triggers a redraw.
                if (Distance == value) return;

                arrowWheel.Distance = value;

                InvalidateSurface();

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Roll is stored as the wheel's Heading, so a binding named Roll drives the arrow's
        /// heading angle in degrees.
        /// </summary>
        public float Roll
        {
            get => (float)arrowWheel.Heading.Value;

            set
            {
                // The check compares against the value read back through the float cast. An equal
                // value skips the redraw and notification, which keeps a two-way binding from
                // looping.
                if (Roll == value) return;

                arrowWheel.Heading = new ArcDegree(value);

                InvalidateSurface();

                OnPropertyChanged();
            }
        }

        public Color ArrowContourColor
        {
            get => arrowWheel.ArrowContourColor.ToXFColor();
            set
            {
                // Equality is tested on the converted Xamarin.Forms color, so only a change that
                // survives the conversion causes a redraw.
                if (ArrowContourColor == value) return;

                arrowWheel.ArrowContourColor = value.ToVColor();

                InvalidateSurface();

                OnPropertyChanged();
            }
        }

        public float ArrowContourSize
        {
            get => arrowWheel.ArrowContourSize;

            set
            {
                if (ArrowContourSize == value) return;

                arrowWheel.ArrowContourSize = value;

                InvalidateSurface();

                OnPropertyChanged();
            }
        }

        public Color ArrowColor
        {
            get => arrowWheel.ArrowColor.ToXFColor();

            set
            {
                if (ArrowColor == value) return;

                arrowWheel.ArrowColor = value.ToVColor();

                InvalidateSurface();

                OnPropertyChanged();
            }
        }

        public Color GaugeContourColor
        {
            get => arrowWheel.GaugeContourColor.ToXFColor();

            set
            {
                if (GaugeContourColor == value) return;

                arrowWheel.GaugeContourColor = value.ToVColor();

                InvalidateSurface();

                OnPropertyChanged();
            }
        }

        public float GaugeContourSize
        {
            get => arrowWheel.GaugeContourSize;

            set
            {
                if (GaugeContourSize == value) return;

                arrowWheel.GaugeContourSize = value;

                InvalidateSurface();

                OnPropertyChanged();
            }
        }

        public Color GaugeColor
        {
            get => arrowWheel.GaugeColor.ToXFColor();

            set
            {
                if (GaugeColor == value) return;

                arrowWheel.GaugeColor = value.ToVColor();

                InvalidateSurface();

                OnPropertyChanged();
            }
        }

        public Color TextColor
        {
            get => arrowWheel.TextColor.ToXFColor();

            set
            {
                if (TextColor == value) return;

                arrowWheel.TextColor = value.ToVColor();

                InvalidateSurface();

                OnPropertyChanged();
            }
        }

        public float TextSize
        {
            get => arrowWheel.TextSize;

            set
            {
                if (TextSize == value) return;

                arrowWheel.TextSize = value;

                InvalidateSurface();

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Exposes the wrapped wheel to the base class.
        /// </summary>
        protected override Drawing.Presentation.Component BareComponent => arrowWheel;
    }
}
