/*
 * Paints a MapUI and checks pixels after each public call: vehicle placement and heading,
 * implement width, grid colour, points, zoom steps and the tilted view. At 5 px a metre, distances
 * in metres map straight to pixel offsets from the middle.
 */
using System;
using SkiaSharp;
using Solribex.Presentation.View.Components.XamarinForms;
using Xunit;
using static Solribex.Tests.Pixels;

namespace Solribex.Tests
{
    public class MapUITests
    {
        private static readonly SKColor Body = new SKColor(255, 255, 0), Dot = new SKColor(0, 255, 255), Implement = new SKColor(255, 0, 255);

        /// <summary>
        /// Matches within 8 per channel, so blended edge pixels still count.
        /// </summary>
        private static bool At(SKBitmap bitmap, int x, int y, SKColor color)
        {
            var p = bitmap.GetPixel(x, y);
            return Math.Abs(p.Red - color.Red) <= 8 && Math.Abs(p.Green - color.Green) <= 8 && Math.Abs(p.Blue - color.Blue) <= 8;
        }

        [Fact]
        public void MapUICallsChangeWhatIsPainted()
        {
            // 200 px show 40 m: 5 px a metre, the origin in the middle, a grid line every 25 px.
            var ui = new MapUI();
            var start = Paint(ui);
            Assert.True(At(start, 100, 100, Body), "the vehicle starts in the middle");
            var line = start.GetPixel(125, 60);
            Assert.True(line.Red > 0 && line.Red == line.Green && line.Green == line.Blue, "a grey grid line 5 m east");
            ui.GridColor = new SKColor(0, 128, 0);
            line = Paint(ui).GetPixel(125, 60);
            Assert.True(line.Green > 0 && line.Red == 0 && line.Blue == 0, "in the grid colour");

            ui.SetVehiclePosition(10, 0, 90);
            ui.ConfigureImplement(6, 3, new SKColor(255, 0, 255));
            var moved = Paint(ui);
            Assert.True(At(moved, 142, 100, Body) && !At(moved, 150, 92, Body) && !At(moved, 100, 100, Body), "10 m east, pointing east");
            // 6 m is 30 px, rows 85 to 115 about the vehicle's row 100, so rows 90 and 110 fall
            // inside and 120 outside; column 130 is 4 m west of 150.
            Assert.True(At(moved, 130, 90, Implement) && At(moved, 130, 110, Implement) && !At(moved, 130, 120, Implement), "6 m wide behind it");
            Assert.Equal(10, ui.VehiclePosition.X);

            ui.CenterView();
            ui.AddPoint(new Xamarin.Forms.Point(10, 10), new SKColor(0, 255, 255), 6);
            Assert.True(At(Paint(ui), 100, 100, Body) && At(Paint(ui), 100, 50, Dot), "centred on the vehicle, the dot 10 m north");
            ui.ZoomIn();
            // Row 25 is 75 px for 10 m, 7.5 px a metre, so ZoomIn multiplies the scale by 1.5.
            Assert.True(At(Paint(ui), 100, 25, Dot));
            ui.ZoomOut();
            ui.ZoomOut();
            // Two steps out from 7.5 give 5 / 1.5 = 3.33 px a metre, 33 px for 10 m.
            Assert.True(At(Paint(ui), 100, 67, Dot));
            ui.ResetZoom();
            ui.SwitchToPerspectiveView();
            // cos 60° = 0.5 halves the 50 px to 25.
            Assert.True(At(Paint(ui), 100, 75, Dot), "tilted 60°, north is foreshortened by half");
            ui.SwitchToTopView();
            Assert.True(At(Paint(ui), 100, 50, Dot));
            ui.ClearPoints();
            Assert.Equal(0, Count(Paint(ui), Dot));
        }
    }
}
