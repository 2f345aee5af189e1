/*
 * Drives a DashboardUI at 800 x 400 and 900 x 450 through the pixel helpers and SKRasterRenderer
 * touches. Every forwarded property must alter the painting, and the fuel and temperature bars
 * must turn red at their thresholds. The rev counter's maximum label and its value text must fall
 * in separate boxes. Touches on the bottom row of nine buttons must run their commands with the
 * toggled pressed state.
 */
using System;
using System.Collections.Generic;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Solribex.Presentation.View.Components.XamarinForms;
using Xamarin.Forms;
using Xunit;
using static Solribex.Tests.Pixels;

namespace Solribex.Tests
{
    public class DashboardUITests
    {
        private static readonly SKColor Red = new SKColor(210, 0, 0);

        [Fact]
        public void EveryForwardedValueChangesThePainting()
        {
            var ui = new DashboardUI();
            // Each setter must change the 800 x 400 painting from the one before it, so any
            // property that does not reach the painting fails the test.
            EachChangesThePainting(ui, 800, 400,
                () => ui.Rpm = 10, () => ui.MaxRpm = 40, () => ui.Speed = 20, () => ui.MaxSpeed = 60, () => ui.GraduationsAmount = 13,
                () => ui.FuelLevel = 50, () => ui.FuelMaxLevel = 80, () => ui.FuelLowLevelThreshold = 30, () => ui.Temperature = 50,
                () => ui.MaxTemperature = 120, () => ui.HighTemperatureThreshold = 90, () => ui.RunningHours = 1234,
                () => ui.IsNeutral = true, () => ui.IsReverse = true, () => ui.IsOperatorOnSeat = true, () => ui.IsDoorOpen = true,
                () => ui.IsEmergencyBrakeActivated = true, () => ui.IsLeftSuspensionAtMaximumPressure = true,
                () => ui.IsRightSuspensionAtMaximumPressure = true, () => ui.IsAirConditionerOn = true, () => ui.IsBatteryTooLow = true,
                () => ui.IsOilPressureTooHigh = true, () => ui.IsOilTemperatureTooHigh = true, () => ui.IsTransmissionTemperatureTooHigh = true,
                () => ui.IsTransmissionPressureTooHigh = true,
                () => ui.IsLeftSignButtonLightOn = true, () => ui.IsLeftSignButtonPressed = true,
                () => ui.IsLeftDifferentialButtonLightOn = true, () => ui.IsLeftDifferentialButtonPressed = true,
                () => ui.IsLowBeamButtonLightOn = true, () => ui.IsLowBeamButtonPressed = true,
                () => ui.IsHighBeamButtonLightOn = true, () => ui.IsHighBeamButtonPressed = true,
                () => ui.IsFogBeamButtonLightOn = true, () => ui.IsFogBeamButtonPressed = true,
                () => ui.IsHazardLightButtonLightOn = true, () => ui.IsHazardLightButtonPressed = true,
                () => ui.IsEmergencyLightButtonLightOn = true, () => ui.IsEmergencyLightButtonPressed = true,
                () => ui.IsRightDifferentialLightButtonLightOn = true, () => ui.IsRightDifferentialButtonPressed = true,
                () => ui.IsRightSignButtonLightOn = true, () => ui.IsRightSignButtonPressed = true);
        }

        [Fact]
        public void FuelIsLowBelowItsThresholdAndTemperatureHighFromIts()
        {
            var ui = new DashboardUI { FuelLowLevelThreshold = 30, HighTemperatureThreshold = 70, FuelLevel = 30, Temperature = 69 };
            // Fuel at 30 equals its threshold and temperature at 69 is one below its own, so
            // neither bar is red yet; this count is the baseline.
            int red = Count(Paint(ui, 800, 400), Red);
            ui.FuelLevel = 29;
            int fuelLow = Count(Paint(ui, 800, 400), Red);
            Assert.True(fuelLow > red + 1000, "the fuel bar turns red below the threshold, not at it");
            ui.Temperature = 70;
            Assert.True(Count(Paint(ui, 800, 400), Red) > fuelLow + 3000, "the temperature bar turns red at the threshold, not below it");
        }

        [Fact]
        public void RevCounterMaximumClearsItsValue()
        {
            // From 0 of 0, the needle stays at the start: only the maximum's label, then only the value, changes.
            foreach (var (width, height) in new[] { (900, 450), (800, 400) })
            {
                var ui = new DashboardUI { MaxRpm = 0, Rpm = 0 };
                var zero = Paint(ui, width, height);
                ui.MaxRpm = 3000;
                // MaxRpm goes back to 0 before Rpm is set, so the second box holds only the
                // changed text of the value and none of the label's.
                var label = TextBox(zero, Paint(ui, width, height));
                ui.MaxRpm = 0;
                ui.Rpm = 1800;
                var value = TextBox(zero, Paint(ui, width, height));
                // The two boxes must not overlap at either size, so the label and the value never
                // draw over each other.
                Assert.False(label.IntersectsWith(value), $"{label} and {value} at {width} x {height}");
            }
        }

        /// <summary>
        /// The box round the pixels that differ and are white in either painting.
        /// </summary>
        private static SKRectI TextBox(SKBitmap a, SKBitmap b)
        {
            // A pixel counts as text when all three of its channels exceed 150.
            static bool White(SKColor c) => c.Red > 150 && c.Green > 150 && c.Blue > 150;
            var box = SKRectI.Empty;
            for (int y = 0; y < a.Height; y++)
                for (int x = 0; x < a.Width; x++)
                    if (a.GetPixel(x, y) != b.GetPixel(x, y) && (White(a.GetPixel(x, y)) || White(b.GetPixel(x, y))))
                        box = box.IsEmpty ? new SKRectI(x, y, x + 1, y + 1) : SKRectI.Union(box, new SKRectI(x, y, x + 1, y + 1));
            // An empty rectangle comes back when no white pixel changed.
            return box;
        }

        [Fact]
        public void TouchOnAButtonRunsItsCommandWithTheToggledState()
        {
            var ui = new DashboardUI { IsHazardLightButtonPressed = true };
            var runs = new List<string>();
            ui.LeftSignCommand = new Command(p => runs.Add($"left {p}"));
            ui.HazardLightCommand = new Command(p => runs.Add($"hazard {p}"));
            var before = Paint(ui, 800, 400);
            // The buttons are nine equal columns across the 800 px width, and each touch lands at
            // the middle of the given column at y 370; button 8 lands at x ≈ 755.6.
            void Touch(SKTouchAction action, int button) => SKRasterRenderer.Touch(ui, action, (button + 0.5f) * 800 / 9, 370);

            // Each press toggles that button's pressed state and runs its command with the new
            // value. The left sign button goes to true and then to false, and the hazard button,
            // which starts pressed, goes to false.
            Touch(SKTouchAction.Pressed, 0);
            Touch(SKTouchAction.Pressed, 0);
            Touch(SKTouchAction.Pressed, 5);
            // A release, and a touch at (400, 200) off the button row, run nothing.
            Touch(SKTouchAction.Released, 0);
            SKRasterRenderer.Touch(ui, SKTouchAction.Pressed, 400, 200);
            Touch(SKTouchAction.Pressed, 8);
            Assert.Equal(new[] { "left True", "left False", "hazard False" }, runs);

            // The right sign button has no command, yet its own pressed state still toggles.
            Assert.Equal(new SKColor(60, 60, 60), before.GetPixel(720, 390));
            // x 720 falls in the ninth column (720 / 88.9 ≈ 8.1), so this lighter grey is the
            // right sign button's changed pressed state.
            Assert.Equal(new SKColor(120, 120, 120), Paint(ui, 800, 400).GetPixel(720, 390));
        }
    }
}
