/*
 * Wraps an AirHorizon drawing component as a Xamarin.Forms view, built with both single- and
 * double-precision Skia screen factories and four default colors. Each public property reads
 * straight through to the wrapped component, converting angles between ArcDegree and float and
 * colors between Xamarin.Forms and the library color type. Every setter follows the same order:
 * return if unchanged, write to the component, invalidate the surface, then raise the change
 * notification.
 */
using Solribex.Drawing.Engine.SkiaSharp.Screens.DoublePrecision;
using Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision;
using Solribex.Drawing.Presentation.XF;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Xamarin.Forms;

namespace Solribex.Presentation.View.Components.XamarinForms
{
    public class AirHorizonUI : XamarinComponent
    {
        /// <summary>
        /// The defaults use the full namespace because the unqualified Color in this file is
        /// Xamarin.Forms.Color, which the public color properties use.
        /// </summary>
        private static readonly Solribex.Mathematics.Model.Drawing.Color DefaultColorCenter = new Solribex.Mathematics.Model.Drawing.Color(0, 255, 0);
        private static readonly Solribex.Mathematics.Model.Drawing.Color DefaultColorSky = new Solribex.Mathematics.Model.Drawing.Color(0, 0, 255);
        private static readonly Solribex.Mathematics.Model.Drawing.Color DefaultColorGround = new Solribex.Mathematics.Model.Drawing.Color(200, 64, 0);
        private static readonly Solribex.Mathematics.Model.Drawing.Color DefaultColorContour = new Solribex.Mathematics.Model.Drawing.Color(255, 255, 255);

        /// <summary>
        /// All state lives here, and the properties keep no copy of their own, so the getters
        /// always reflect the component.
        /// </summary>
        private readonly AirHorizon airHorizon;

        public AirHorizonUI() : base(false)
        {
            // AirHorizon is the only component among these wrappers that also gets a
            // double-precision screen factory.
            airHorizon = new AirHorizon(new SkiaSinglePrecisionScreenFactory(), new SkiaDoublePrecisionScreenFactory(), DefaultColorCenter, DefaultColorSky, DefaultColorGround, DefaultColorContour);
        }

        public float MaxPitch
        {
            get => (float)airHorizon.MaxPitch.Value;

            set
            {
                // The check compares against the angle read back through the double-to-float cast.
                // An equal value ends here with no redraw and no notification, which also stops a
                // two-way binding from re-triggering on its own echo.
                if (MaxPitch == value) return;

                airHorizon.MaxPitch = new ArcDegree(value);

                // The redraw is requested before OnPropertyChanged, so handlers reacting to the
                // notification already find the new value in the component.
                InvalidateSurface();

                OnPropertyChanged();
            }
        }

        public int NumPitchEdge
        {
            get => airHorizon.NumPitchEdge;

            set
            {
                // There is no range check here, so zero or negative counts are passed to the
                // component as given.
                if (NumPitchEdge == value) return;

                airHorizon.NumPitchEdge = value;

                InvalidateSurface();

                OnPropertyChanged();
            }
        }

        public int CountEdge
        {
            get => airHorizon.CountEdge;

            set
            {
                if (CountEdge == value) return;

                airHorizon.CountEdge = value;

                InvalidateSurface();

                OnPropertyChanged();
            }
        }

        public float Pitch
        {
            get => (float)airHorizon.Pitch.Value;

            set
            {
                if (Pitch == value) return;

                airHorizon.Pitch = new ArcDegree(value);

                InvalidateSurface();

                OnPropertyChanged();
            }
        }

        public float Roll
        {
            get => (float)airHorizon.Roll.Value;

            set
            {
                if (Roll == value) return;

                airHorizon.Roll = new ArcDegree(value);

                InvalidateSurface();

                OnPropertyChanged();
            }
        }

        public bool ShowPitch
        {
            get => airHorizon.ShowPitch;

            set
            {
                if (ShowPitch == value) return;

                airHorizon.ShowPitch = value;

                InvalidateSurface();

                OnPropertyChanged();
            }
        }

        public bool ShowRollText
        {
            get => airHorizon.ShowRollText;

            set
            {
                if (ShowRollText == value) return;

                airHorizon.ShowRollText = value;

                InvalidateSurface();

                OnPropertyChanged();
            }
        }

        public Color ColorCenter
        {
            get => airHorizon.ColorCenter.ToXFColor();

            set
            {
                // The comparison uses the color round-tripped by the getter, so it detects a
                // change only as precisely as the two conversions keep the channels.
                if (ColorCenter == value) return;

                airHorizon.ColorCenter = value.ToVColor();

                InvalidateSurface();

                OnPropertyChanged();
            }
        }

        public Color ColorSky
        {
            get => airHorizon.ColorSky.ToXFColor();

            set
            {
                if (ColorSky == value) return;

                airHorizon.ColorSky = value.ToVColor();

                InvalidateSurface();

                OnPropertyChanged();
            }
        }

        public Color ColorGround
        {
            // ColorGround is backed by the component's ColorEarth, so the public name differs from
            // the stored one.
            get => airHorizon.ColorEarth.ToXFColor();

            set
            {
                if (ColorGround == value) return;

                airHorizon.ColorEarth = value.ToVColor();

                InvalidateSurface();

                OnPropertyChanged();
            }
        }

        public Color ColorContour
        {
            get => airHorizon.ColorContour.ToXFColor();

            set
            {
                if (ColorContour == value) return;

                airHorizon.ColorContour = value.ToVColor();

                InvalidateSurface();

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Hands the wrapped AirHorizon to the base class.
        /// </summary>
        protected override Drawing.Presentation.Component BareComponent => airHorizon;
    }
}
