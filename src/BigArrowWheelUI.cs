/*
 * Presents a BigArrowWheel through the same forwarding pattern as ArrowWheelUI, adding a back
 * color and a separate compass text color and size. Properties read straight from the wrapped
 * wheel, converting ArcDegree angles to float and library colors to Xamarin.Forms colors. Each
 * setter compares with the current value, writes through, requests a surface redraw and then
 * raises the change notification. The wheel is built with only a single-precision Skia screen
 * factory.
 */
using Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision;
using Solribex.Drawing.Presentation.XF;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Xamarin.Forms;

namespace Solribex.Presentation.View.Components.XamarinForms
{
    public class BigArrowWheelUI : XamarinComponent
    {
        /// <summary>
        /// This is the only storage for every property and nothing is cached in the wrapper, so a
        /// change made to the wheel by other code shows in the getters but raises no notification
        /// here.
        /// </summary>
        private readonly BigArrowWheel bigArrowWheel;

        public BigArrowWheelUI() : base(false)
        {
            bigArrowWheel = new BigArrowWheel(new SkiaSinglePrecisionScreenFactory());
        }

        public float Distance
        {
            get => bigArrowWheel.Distance;

            set
            {
                // An unchanged value returns before InvalidateSurface, so rebinding the same
                // distance costs no redraw.
                if (Distance == value) return;

                bigArrowWheel.Distance = value;

                InvalidateSurface();

                OnPropertyChanged();
            }
        }

        public float Roll
        {
            get => (float)bigArrowWheel.Heading.Value;

            set
            {
                // Roll feeds the wheel's Heading, and this test compares against the getter's
                // float cast of the stored angle.
                if (Roll == value) return;

                bigArrowWheel.Heading = new ArcDegree(value);

                InvalidateSurface();

                OnPropertyChanged();
            }
        }

        public Color BackColorArrow
        {
            get => bigArrowWheel.BackColor.ToXFColor();
            set
            {
                // BackColorArrow is backed by the wheel's BackColor, so the public name differs
                // from the stored one.
                if (BackColorArrow == value) return;

                bigArrowWheel.BackColor = value.ToVColor();

                // Every setter invalidates before notifying, so listeners reacting to the change
                // see the wheel already updated.
                InvalidateSurface();

                OnPropertyChanged();
            }
        }

        public Color ArrowContourColor
        {
            get => bigArrowWheel.ArrowContourColor.ToXFColor();
            set
            {
                if (ArrowContourColor == value) return;

                bigArrowWheel.ArrowContourColor = value.ToVColor();

                InvalidateSurface();

                OnPropertyChanged();
            }
        }

        public float ArrowContourSize
        {
            get => bigArrowWheel.ArrowContourSize;

            set
            {
                if (ArrowContourSize == value) return;

                bigArrowWheel.ArrowContourSize = value;

                InvalidateSurface();

                OnPropertyChanged();
            }
        }

        public Color ArrowColor
        {
            get => bigArrowWheel.ArrowColor.ToXFColor();

            set
            {
                if (ArrowColor == value) return;

                bigArrowWheel.ArrowColor = value.ToVColor();

                InvalidateSurface();

                OnPropertyChanged();
            }
        }

        public Color GaugeContourColor
        {
            get => bigArrowWheel.GaugeContourColor.ToXFColor();

            set
            {
                if (GaugeContourColor == value) return;

                bigArrowWheel.GaugeContourColor = value.ToVColor();

                InvalidateSurface();

                OnPropertyChanged();
            }
        }

        public float GaugeContourSize
        {
            get => bigArrowWheel.GaugeContourSize;

            set
            {
                if (GaugeContourSize == value) return;

                bigArrowWheel.GaugeContourSize = value;

                InvalidateSurface();

                OnPropertyChanged();
            }
        }

        public Color GaugeColor
        {
            get => bigArrowWheel.GaugeColor.ToXFColor();

            set
            {
                if (GaugeColor == value) return;

                bigArrowWheel.GaugeColor = value.ToVColor();

                InvalidateSurface();

                OnPropertyChanged();
            }
        }

        public Color TextColor
        {
            get => bigArrowWheel.TextColor.ToXFColor();

            set
            {
                if (TextColor == value) return;

                bigArrowWheel.TextColor = value.ToVColor();

                InvalidateSurface();

                OnPropertyChanged();
            }
        }

        public float TextSize
        {
            get => bigArrowWheel.TextSize;

            set
            {
                if (TextSize == value) return;

                bigArrowWheel.TextSize = value;

                InvalidateSurface();

                OnPropertyChanged();
            }
        }

        public Color CompassTextColor
        {
            get => bigArrowWheel.CompassTextColor.ToXFColor();

            set
            {
                // CompassTextColor and CompassTextSize are kept apart from TextColor and TextSize,
                // so the two text styles can be changed independently.
                if (CompassTextColor == value) return;

                bigArrowWheel.CompassTextColor = value.ToVColor();

                InvalidateSurface();

                OnPropertyChanged();
            }
        }

        public float CompassTextSize
        {
            get => bigArrowWheel.CompassTextSize;

            set
            {
                if (CompassTextSize == value) return;

                // Sizes are forwarded as given, including zero or negative values, with no check
                // made here.
                bigArrowWheel.CompassTextSize = value;

                InvalidateSurface();

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Supplies the wrapped wheel to the base class.
        /// </summary>
        protected override Drawing.Presentation.Component BareComponent => bigArrowWheel;
    }
}
