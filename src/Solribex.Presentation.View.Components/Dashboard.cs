using System;
using System.Linq;
using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geometry.SinglePrecision;

namespace Solribex.Presentation.View.Components
{
    /// <summary>
    /// A tractor dashboard, laid out in proportion to the screen: a row of warning lamps on top; a
    /// rev counter and a speedometer with the fuel and temperature bars, the running hours and the
    /// neutral and reverse indications between them; a row of nine buttons at the bottom. A press on
    /// a button toggles its pressed state and raises its ...ButtonClicked event.
    /// </summary>
    public class Dashboard : SinglePrecisionComponent
    {
        private const int ButtonCount = 9;
        private const float LampsBottom = 0.14f, ButtonsTop = 0.82f, DialStart = 135, DialSweep = 270;

        private static readonly Color White = new Color(255, 255, 255), Grey = new Color(150, 150, 150), Off = new Color(35, 35, 35),
            Face = new Color(60, 60, 60), PressedFace = new Color(120, 120, 120), Red = new Color(210, 0, 0),
            Amber = new Color(230, 150, 0), Green = new Color(0, 170, 0);

        /// <summary>
        /// The colour each warning lamp takes when lit, in the order of the lamp row.
        /// </summary>
        private static readonly Color[] LampColors = { Green, Amber, Red, Amber, Amber, Green, Red, Red, Red, Red, Red };

        private readonly ImageWrapper[] lampSymbols, buttonSymbols;
        private readonly ImageWrapper neutralSymbol, reverseSymbol;

        // The nine buttons' states, indexed by their place in the button row, from left to right.
        private readonly bool[] lightOn = new bool[ButtonCount], pressed = new bool[ButtonCount];
        private float drawnWidth, drawnHeight;

        public Dashboard(SinglePrecisionScreenFactory screenFactory, ImageFactory imageFactory) : base(screenFactory)
        {
            ImageWrapper Symbol(Action<SinglePrecisionScreen> draw) => imageFactory.CreateImage(128, 64, draw);
            ImageWrapper Text(string text) => Symbol(s => s.DrawText(text, new Point2D(64, 44), 30, White));
            ImageWrapper Arrow(bool left) => Symbol(s => s.FillPolygon(new[] { 20f, 60, 60, 108, 108, 60, 60 }
                .Zip(new[] { 32f, 8, 22, 22, 42, 42, 56 }, (x, y) => new Point2D(left ? x : 128 - x, y)), White));

            lampSymbols = new[] { "SEAT", "DOOR", "BRAKE", "L SUSP", "R SUSP", "A/C", "BATT", "OIL P", "OIL T", "TRN T", "TRN P" }
                .Select(Text).ToArray();
            buttonSymbols = new[]
            {
                Arrow(true), Text("L DIFF"), Text("LOW"), Text("HIGH"), Text("FOG"),
                Symbol(s =>
                {
                    s.DrawPolyline(new[] { new Point2D(64, 6), new Point2D(98, 58), new Point2D(30, 58) }, Red, 6, true);
                    s.DrawPolyline(new[] { new Point2D(64, 26), new Point2D(80, 50), new Point2D(48, 50) }, Red, 4, true);
                }),
                Text("EMERG"), Text("R DIFF"), Arrow(false)
            };
            neutralSymbol = Text("N");
            reverseSymbol = Text("R");
        }

        /// <summary>
        /// Engine speed, shown on the rev counter from 0 to MaxRpm; outside that range the needle
        /// stops at the end of the scale.
        /// </summary>
        public int Rpm { get; set; }
        public int MaxRpm { get; set; } = 30;
        public int Speed { get; set; }
        public int MaxSpeed { get; set; } = 80;

        /// <summary>
        /// Graduations on each dial, spread evenly from zero to the maximum, every fifth one longer.
        /// </summary>
        public int GraduationsAmount { get; set; } = 31;

        public int FuelLevel { get; set; }
        public int FuelMaxLevel { get; set; } = 100;

        /// <summary>
        /// Below this level the fuel bar turns red; the bar carries a mark at it.
        /// </summary>
        public int FuelLowLevelThreshold { get; set; } = 20;

        public int Temperature { get; set; }
        public int MaxTemperature { get; set; } = 100;

        /// <summary>
        /// From this temperature on the temperature bar turns red; the bar carries a mark at it.
        /// </summary>
        public int HighTemperatureThreshold { get; set; } = 80;

        public int RunningHours { get; set; }
        public bool IsNeutral { get; set; }
        public bool IsReverse { get; set; }

        // The warning lamps, lit while true.
        public bool IsOperatorOnSeat { get; set; }
        public bool IsDoorOpen { get; set; }
        public bool IsEmergencyBrakeActivated { get; set; }
        public bool IsLeftSuspensionAtMaximumPressure { get; set; }
        public bool IsRightSuspensionAtMaximumPressure { get; set; }
        public bool IsAirConditionerOn { get; set; }
        public bool IsBatteryTooLow { get; set; }
        public bool IsOilPressureTooHigh { get; set; }
        public bool IsOilTemperatureTooHigh { get; set; }
        public bool IsTransmissionTemperatureTooHigh { get; set; }
        public bool IsTransmissionPressureTooHigh { get; set; }

        public bool IsLeftSignButtonLightOn { get => lightOn[0]; set => lightOn[0] = value; }
        public bool IsLeftSignButtonPressed { get => pressed[0]; set => pressed[0] = value; }
        public bool IsLeftDifferentialButtonLightOn { get => lightOn[1]; set => lightOn[1] = value; }
        public bool IsLeftDifferentialButtonPressed { get => pressed[1]; set => pressed[1] = value; }
        public bool IsLowBeamButtonLightOn { get => lightOn[2]; set => lightOn[2] = value; }
        public bool IsLowBeamButtonPressed { get => pressed[2]; set => pressed[2] = value; }
        public bool IsHighBeamButtonLightOn { get => lightOn[3]; set => lightOn[3] = value; }
        public bool IsHighBeamButtonPressed { get => pressed[3]; set => pressed[3] = value; }
        public bool IsFogBeamButtonLightOn { get => lightOn[4]; set => lightOn[4] = value; }
        public bool IsFogBeamButtonPressed { get => pressed[4]; set => pressed[4] = value; }
        public bool IsHazardLightButtonLightOn { get => lightOn[5]; set => lightOn[5] = value; }
        public bool IsHazardLightButtonPressed { get => pressed[5]; set => pressed[5] = value; }
        public bool IsEmergencyLightButtonLightOn { get => lightOn[6]; set => lightOn[6] = value; }
        public bool IsEmergencyLightButtonPressed { get => pressed[6]; set => pressed[6] = value; }
        public bool IsRightDifferentialLightButtonLightOn { get => lightOn[7]; set => lightOn[7] = value; }
        public bool IsRightDifferentialButtonPressed { get => pressed[7]; set => pressed[7] = value; }
        public bool IsRightSignButtonLightOn { get => lightOn[8]; set => lightOn[8] = value; }
        public bool IsRightSignButtonPressed { get => pressed[8]; set => pressed[8] = value; }

        public event Action LeftSignButtonClicked;
        public event Action LeftDifferentialButtonClicked;
        public event Action LowBeamButtonClicked;
        public event Action HighBeamButtonClicked;
        public event Action FogBeamButtonClicked;
        public event Action HazardLightButtonClicked;
        public event Action EmergencyLightButtonClicked;
        public event Action RightDifferentialButtonClicked;
        public event Action RightSignButtonClicked;

        /// <summary>
        /// A press on a button, as laid out by the last Draw, toggles its pressed state, repaints and
        /// raises its ...ButtonClicked event. Other touches do nothing.
        /// </summary>
        public override void Touch(TouchAction action, float x, float y)
        {
            if (action != TouchAction.Pressed || drawnWidth <= 0 || drawnHeight <= 0)
                return;
            for (int k = 0; k < ButtonCount; k++)
            {
                if (!ButtonRectangle(drawnWidth, drawnHeight, k).Contains(x, y))
                    continue;
                pressed[k] = !pressed[k];
                InvalidateDraw();
                Clicked(k)?.Invoke();
                return;
            }
        }

        protected override void Draw(SinglePrecisionScreen screen)
        {
            float width = drawnWidth = screen.Width, height = drawnHeight = screen.Height;
            var lamps = new[]
            {
                IsOperatorOnSeat, IsDoorOpen, IsEmergencyBrakeActivated, IsLeftSuspensionAtMaximumPressure, IsRightSuspensionAtMaximumPressure,
                IsAirConditionerOn, IsBatteryTooLow, IsOilPressureTooHigh, IsOilTemperatureTooHigh, IsTransmissionTemperatureTooHigh,
                IsTransmissionPressureTooHigh
            };
            for (int k = 0; k < lamps.Length; k++)
                DrawLamp(screen, Cell(width, 0, height * LampsBottom, k, lamps.Length), lamps[k], LampColors[k], lampSymbols[k]);

            float top = height * LampsBottom, middle = height * (ButtonsTop - LampsBottom), centreY = top + middle / 2;
            float radius = Math.Min(width * 0.19f, middle / 2) * 0.92f;
            DrawDial(screen, new Point2D(width * 0.2f, centreY), radius, Rpm, MaxRpm, "RPM");
            DrawDial(screen, new Point2D(width * 0.8f, centreY), radius, Speed, MaxSpeed, "km/h");

            float left = width * 0.41f, column = width * 0.18f, row = middle / 4;
            DrawBar(screen, new Rectangle2D(left, top + row * 0.25f, column, row * 0.6f), "FUEL", FuelLevel, FuelMaxLevel,
                FuelLowLevelThreshold, FuelLevel < FuelLowLevelThreshold);
            DrawBar(screen, new Rectangle2D(left, top + row * 1.25f, column, row * 0.6f), "TEMP", Temperature, MaxTemperature,
                HighTemperatureThreshold, Temperature >= HighTemperatureThreshold);
            screen.DrawText($"{RunningHours} h", new Point2D(width / 2, top + row * 2.65f), Math.Min(row * 0.45f, column * 0.28f), White);
            DrawLamp(screen, new Rectangle2D(left, top + row * 3.1f, column * 0.45f, row * 0.7f), IsNeutral, Green, neutralSymbol);
            DrawLamp(screen, new Rectangle2D(left + column * 0.55f, top + row * 3.1f, column * 0.45f, row * 0.7f), IsReverse, Amber, reverseSymbol);

            for (int k = 0; k < ButtonCount; k++)
                DrawButton(screen, ButtonRectangle(width, height, k), lightOn[k], pressed[k], buttonSymbols[k]);
        }

        private Action Clicked(int button) => button switch
        {
            0 => LeftSignButtonClicked,
            1 => LeftDifferentialButtonClicked,
            2 => LowBeamButtonClicked,
            3 => HighBeamButtonClicked,
            4 => FogBeamButtonClicked,
            5 => HazardLightButtonClicked,
            6 => EmergencyLightButtonClicked,
            7 => RightDifferentialButtonClicked,
            _ => RightSignButtonClicked
        };

        /// <summary>
        /// Where a button is drawn and where it takes touches, on a dashboard of the size.
        /// </summary>
        private static Rectangle2D ButtonRectangle(float width, float height, int button) =>
            Cell(width, height * ButtonsTop, height * (1 - ButtonsTop), button, ButtonCount);

        /// <summary>
        /// One of count equal cells side by side across the width, in the row at top, less a gap
        /// all round.
        /// </summary>
        private static Rectangle2D Cell(float width, float top, float height, int index, int count)
        {
            float cell = width / count, gap = Math.Min(cell, height) * 0.08f;
            return new Rectangle2D(index * cell + gap, top + gap, cell - 2 * gap, height - 2 * gap);
        }

        /// <summary>
        /// A round gauge: graduations from zero to maximum over three quarters of a turn, the
        /// maximum at the end of the scale, the value as a needle and as text, and the label.
        /// </summary>
        private void DrawDial(SinglePrecisionScreen screen, Point2D centre, float radius, int value, int maximum, string label)
        {
            screen.DrawCircle(centre, radius, Grey, radius * 0.04f);
            for (int k = 0; k < GraduationsAmount; k++)
            {
                float angle = DialStart + (GraduationsAmount == 1 ? 0 : DialSweep * k / (GraduationsAmount - 1));
                screen.DrawLine(OnCircle(centre, radius * (k % 5 == 0 ? 0.74f : 0.84f), angle), OnCircle(centre, radius * 0.93f, angle),
                    White, radius * 0.02f);
            }
            screen.DrawText(maximum.ToString(), OnCircle(centre, radius * 0.5f, DialStart + DialSweep - 25), radius * 0.16f, White);
            screen.DrawText(value.ToString(), new Point2D(centre.X, centre.Y + radius * 0.5f), radius * 0.28f, White);
            screen.DrawText(label, new Point2D(centre.X, centre.Y + radius * 0.78f), radius * 0.14f, Grey);
            screen.DrawLine(centre, OnCircle(centre, radius * 0.8f, DialStart + DialSweep * Fraction(value, maximum)), Red, radius * 0.04f);
            screen.FillCircle(centre, radius * 0.08f, Grey);
        }

        /// <summary>
        /// A bar gauge filled from the left to value of maximum, green or, on alarm, red, with a mark
        /// at the threshold and the label.
        /// </summary>
        private static void DrawBar(SinglePrecisionScreen screen, Rectangle2D bar, string label, int value, int maximum, int threshold, bool alarm)
        {
            screen.FillRectangle(bar, Off);
            screen.FillRectangle(new Rectangle2D(bar.X, bar.Y, bar.Width * Fraction(value, maximum), bar.Height), alarm ? Red : Green);
            float mark = bar.X + bar.Width * Fraction(threshold, maximum);
            screen.DrawLine(new Point2D(mark, bar.Y - bar.Height * 0.2f), new Point2D(mark, bar.Y + bar.Height * 1.2f), Amber, Math.Max(1, bar.Height * 0.08f));
            screen.DrawText(label, new Point2D(bar.X + bar.Height * 0.2f, bar.Y + bar.Height * 0.68f),
                Math.Min(bar.Height * 0.5f, bar.Width * 0.16f), White, TextAlignment.Left);
        }

        /// <summary>
        /// A lamp: its colour while lit, dark otherwise, with its symbol.
        /// </summary>
        private static void DrawLamp(SinglePrecisionScreen screen, Rectangle2D lamp, bool lit, Color color, ImageWrapper symbol)
        {
            screen.FillRectangle(lamp, lit ? color : Off);
            DrawSymbol(screen, symbol, lamp);
        }

        /// <summary>
        /// A button: its face, lighter while pressed, a light strip along the top, green while the
        /// light is on, and its symbol below.
        /// </summary>
        private static void DrawButton(SinglePrecisionScreen screen, Rectangle2D button, bool isLightOn, bool isPressed, ImageWrapper symbol)
        {
            screen.FillRectangle(button, isPressed ? PressedFace : Face);
            screen.FillRectangle(new Rectangle2D(button.X + button.Width * 0.2f, button.Y + button.Height * 0.08f, button.Width * 0.6f,
                button.Height * 0.12f), isLightOn ? Green : Off);
            DrawSymbol(screen, symbol, new Rectangle2D(button.X, button.Y + button.Height * 0.25f, button.Width, button.Height * 0.7f));
        }

        /// <summary>
        /// Draws the symbol as large as fits in the area, centred, its proportions kept.
        /// </summary>
        private static void DrawSymbol(SinglePrecisionScreen screen, ImageWrapper symbol, Rectangle2D area)
        {
            float aspect = symbol.Width / (float)symbol.Height, width = Math.Min(area.Width, area.Height * aspect), height = width / aspect;
            screen.DrawImage(symbol, new Rectangle2D(area.X + (area.Width - width) / 2, area.Y + (area.Height - height) / 2, width, height));
        }

        private static Point2D OnCircle(Point2D centre, float radius, float degrees)
        {
            double radians = degrees * Math.PI / 180;
            return new Point2D(centre.X + radius * (float)Math.Cos(radians), centre.Y + radius * (float)Math.Sin(radians));
        }

        /// <summary>
        /// The share of maximum that value reaches, held between 0 and 1; 0 when maximum is not
        /// positive.
        /// </summary>
        private static float Fraction(int value, int maximum) => maximum <= 0 ? 0 : Math.Max(0, Math.Min(1, value / (float)maximum));
    }
}
