/*
 * Paints the wheel, big arrow wheel and Dortedex tank controls and checks their pixels. Each
 * property set must change the painting, and colour probes on the last painting check where the
 * parts land. The last test draws a DortedexTeste directly on a canvas. It counts exact colours to
 * show that the level is clamped to the tank, and that repeated or equal assignments raise no
 * PropertyChanged.
 */
using System;
using System.ComponentModel;
using SkiaSharp;
using Solribex.Presentation.View.Components;
using Solribex.Presentation.View.Components.XamarinForms;
using Xunit;
using static Solribex.Tests.Pixels;
using XColor = Xamarin.Forms.Color;

namespace Solribex.Tests
{
    public class WheelAndTankUITests
    {
        [Fact]
        public void ArrowWheelPaintsEveryProperty()
        {
            var ui = new ArrowWheelUI();
            // More than 15000 of the 40000 pixels must be near this grey before any property is
            // set.
            Assert.True(Count(Paint(ui), new SKColor(235, 235, 235)) > 15000, "a fresh wheel shows its gauge");
            // Any setter that leaves the painting unchanged fails with its index in the message.
            var last = EachChangesThePainting(ui,
                () => ui.Distance = 42, () => ui.Roll = 90, () => ui.ArrowColor = XColor.Lime, () => ui.ArrowContourColor = XColor.Blue,
                () => ui.ArrowContourSize = 6, () => ui.GaugeColor = XColor.Yellow, () => ui.GaugeContourColor = XColor.Red,
                () => ui.GaugeContourSize = 10, () => ui.TextColor = XColor.Purple, () => ui.TextSize = 40);
            // Turned to 90 the arrow lies right of the centre, not above it.
            Assert.Equal(new SKColor(0, 255, 0), last.GetPixel(160, 100));
            // Above the centre the yellow gauge now shows, since the arrow turned away to the
            // right.
            Assert.Equal(new SKColor(255, 255, 0), last.GetPixel(100, 40));
        }

        [Fact]
        public void BigArrowWheelPaintsEveryProperty()
        {
            var ui = new BigArrowWheelUI();
            var last = EachChangesThePainting(ui,
                () => ui.Distance = 42, () => ui.Roll = 90, () => ui.BackColorArrow = XColor.Navy, () => ui.ArrowColor = XColor.Lime,
                () => ui.ArrowContourColor = XColor.Blue, () => ui.ArrowContourSize = 6, () => ui.GaugeColor = XColor.Yellow,
                () => ui.GaugeContourColor = XColor.Red, () => ui.GaugeContourSize = 10, () => ui.TextColor = XColor.Purple,
                () => ui.TextSize = 40, () => ui.CompassTextColor = XColor.Orange, () => ui.CompassTextSize = 30);
            // The corner pixel takes BackColorArrow, navy (0, 0, 128).
            Assert.Equal(new SKColor(0, 0, 128), last.GetPixel(2, 2));
            // Orange is (255, 165, 0), the CompassTextColor set last but one.
            Assert.True(Count(last, new SKColor(255, 165, 0)) > 100, "the compass letters show");
        }

        [Fact]
        public void DortedexPaintsTheLevelInTheColourSet()
        {
            var ui = new DortedexUI { Tamanho = 100, Atual = 25, Cor = XColor.FromRgb(200, 40, 90), MostrarTexto = true };
            // The colour survives the trip to the component and back through its PropertyChanged.
            Assert.Equal(XColor.FromRgb(200, 40, 90), ui.Cor);
            // Counted with the default tolerance of 8 per channel.
            var quarter = Count(Paint(ui), new SKColor(200, 40, 90));
            Assert.InRange(quarter, 7000, 8000); // a quarter of the 160 pixels between the 20 pixel bands
            ui.Atual = 50;
            // At 50 the filled area should double; the ±1000 margin absorbs the text and the
            // edges.
            Assert.InRange(Count(Paint(ui), new SKColor(200, 40, 90)) - 2 * quarter, -1000, 1000);

            var last = EachChangesThePainting(ui,
                () => ui.Tamanho = 200, () => ui.Atual = 150, () => ui.Cor = XColor.Teal, () => ui.MostrarTexto = false,
                () => ui.MostrarTexto = true, () => ui.TamanhoTexto = 40, () => ui.CimaCor = XColor.Red,
                () => ui.BaixoCor = XColor.Blue, () => ui.TextoCor = XColor.Yellow);
            // With a 200 px surface and 20 px bands, y 5 lies in the top band (CimaCor) and y 195
            // in the bottom one (BaixoCor).
            Assert.Equal(new SKColor(255, 0, 0), last.GetPixel(100, 5));
            Assert.Equal(new SKColor(0, 0, 255), last.GetPixel(100, 195));
        }

        [Fact]
        public void DortedexLevelStaysInTheTankAndOnlyARealChangeIsAnnounced()
        {
            // The bands and the fill get distinct solid colours, so exact counts with a tolerance
            // of 0 can tell them apart.
            var band = new Solribex.Mathematics.Model.Drawing.Color(255, 0, 0);
            var fill = new Solribex.Mathematics.Model.Drawing.Color(0, 0, 255);
            var tank = new DortedexTeste(new Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision.SkiaSinglePrecisionScreenFactory(),
                band, fill, band, band, 10, "l", false, 50, 100);
            int raised = 0;
            tank.PropertyChanged += (s, e) => raised++;
            tank.Atual = 30;
            tank.Atual = 30;
            tank.Cor = fill;
            // Only the first assignment is a real change; repeating 30, and assigning the colour
            // already held, announce nothing.
            Assert.Equal(1, raised);

            using (var bitmap = new SKBitmap(200, 200))
            using (var canvas = new SKCanvas(bitmap))
            {
                tank.Draw(canvas, 200, 200);
                // Over capacity the body is full, the bands keep their place, and the tank is half as wide as the screen.
                Assert.Equal(160 * 100, Count(bitmap, new SKColor(0, 0, 255), 0));
                // Two bands of 20 rows by 100 columns give 4000 red pixels, unmoved by the
                // overfull level.
                Assert.Equal(2 * 20 * 100, Count(bitmap, new SKColor(255, 0, 0), 0));
                tank.Atual = -5;
                tank.Tamanho = 0;
                // The canvas is cleared first, so blue pixels left by the first draw are not
                // counted again.
                canvas.Clear();
                tank.Draw(canvas, 200, 200);
                // A negative level with a size of 0 draws no fill, and Draw must still return
                // normally.
                Assert.Equal(0, Count(bitmap, new SKColor(0, 0, 255), 0));
            }
        }
    }
}
