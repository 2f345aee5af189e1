using SkiaSharp;
using Solribex.Presentation.View.Components.XamarinForms;
using Xunit;
using static Solribex.Tests.Pixels;

namespace Solribex.Tests
{
    public class AirHorizonUITests
    {
        private static readonly SKColor Sky = new SKColor(0, 0, 255), Ground = new SKColor(200, 64, 0);

        [Fact]
        public void PitchMovesTheHorizonAndRollTiltsIt()
        {
            var ui = new AirHorizonUI { ShowPitch = false, ShowRollText = false };
            var level = Paint(ui);
            Assert.InRange(Count(level, Sky) - Count(level, Ground), -600, 600);

            ui.Pitch = 20;
            var noseUp = Paint(ui);
            Assert.True(Count(noseUp, Sky) > Count(level, Sky) + 2000, "nose up shows more sky");
            ui.Pitch = -20;
            Assert.True(Count(Paint(ui), Ground) > Count(level, Ground) + 2000, "nose down shows more ground");

            ui.Pitch = 0;
            ui.Roll = 30;
            var rolledRight = Paint(ui);
            ui.Roll = -30;
            var rolledLeft = Paint(ui);
            // Tilted either way the horizon still halves the dial, but across other pixels.
            Assert.InRange(Count(rolledRight, Sky) - Count(rolledRight, Ground), -600, 600);
            Assert.True(Difference(rolledRight, rolledLeft) > 4000);
            Assert.True(rolledRight.GetPixel(60, 100) != rolledLeft.GetPixel(60, 100));
        }

        [Fact]
        public void EveryPropertyChangesThePainting()
        {
            var ui = new AirHorizonUI();
            ui.Pitch = 5;
            ui.Roll = 10;
            var before = Paint(ui);
            void Changes(System.Action set)
            {
                set();
                var after = Paint(ui);
                Assert.True(Difference(before, after) > 0);
                before = after;
            }
            Changes(() => ui.MaxPitch = 10);
            Changes(() => ui.NumPitchEdge = 6);
            Changes(() => ui.CountEdge = 6);
            Changes(() => ui.ShowPitch = false);
            Changes(() => ui.ShowRollText = false);
            Changes(() => ui.ColorCenter = Xamarin.Forms.Color.Magenta);
            Changes(() => ui.ColorSky = Xamarin.Forms.Color.Cyan);
            Changes(() => ui.ColorGround = Xamarin.Forms.Color.Olive);
            Changes(() => ui.ColorContour = Xamarin.Forms.Color.Black);
            Assert.True(Count(before, new SKColor(0, 255, 255)) > 1000, "the sky is painted in the colour set");
        }
    }
}
