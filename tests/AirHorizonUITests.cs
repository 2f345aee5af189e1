/*
 * Paints an AirHorizonUI through the shared pixel helpers and counts the pixels of the sky and
 * ground colours, to check where the horizon falls as pitch and roll change and that each settable
 * property alters the painting.
 */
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
            // When level, the sky and ground counts may differ by at most 600 pixels, so the
            // horizon roughly halves the dial.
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
            // The two rolls must differ in more than 4000 pixels, including the one at (60, 100),
            // so a roll to the right and a roll to the left do not give the same painting.
            Assert.True(Difference(rolledRight, rolledLeft) > 4000);
            Assert.True(rolledRight.GetPixel(60, 100) != rolledLeft.GetPixel(60, 100));
        }

        [Fact]
        public void EveryPropertyChangesThePainting()
        {
            var ui = new AirHorizonUI();
            ui.Pitch = 5;
            ui.Roll = 10;
            // Each action must change the painting from the one before it, and the painting after
            // the last action comes back, by then with the sky set to Cyan.
            var last = EachChangesThePainting(ui,
                () => ui.MaxPitch = 10, () => ui.NumPitchEdge = 6, () => ui.CountEdge = 6, () => ui.ShowPitch = false,
                () => ui.ShowRollText = false, () => ui.ColorCenter = Xamarin.Forms.Color.Magenta,
                () => ui.ColorSky = Xamarin.Forms.Color.Cyan, () => ui.ColorGround = Xamarin.Forms.Color.Olive,
                () => ui.ColorContour = Xamarin.Forms.Color.Black);
            Assert.True(Count(last, new SKColor(0, 255, 255)) > 1000, "the sky is painted in the colour set");
        }
    }
}
