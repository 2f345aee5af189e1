/*
 * Tests that presentation models raise PropertyChanged for what their run sets, that the chart
 * they build paints through the factory given to RunAsync, and that the base class passes the run
 * input to OnRunStarting and calls OnRunFinishing on FinishAsync. Raised attaches a recorder to a
 * model before its run, so the names arrive in the order they were raised. CountingFactory counts
 * the screens it creates while still making working Skia screens.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using SkiaSharp;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision;
using Solribex.Presentation.View.Components.XamarinForms;
using Solribex.Presentation.View.Components.XamarinForms.ViewModels;
using Solribex.Presentation.View.UseCase;
using Xunit;
using static Solribex.Tests.Pixels;

namespace Solribex.Tests
{
    public class PresentationModelTests
    {
        /// <summary>
        /// The handler is attached before the list is returned, so the list keeps filling with each
        /// later notification in the order raised; only events raised after this call are recorded.
        /// </summary>
        private static List<string> Raised(INotifyPropertyChanged model)
        {
            var names = new List<string>();
            model.PropertyChanged += (sender, e) => names.Add(e.PropertyName);
            return names;
        }

        [Fact]
        public async Task ChartModelBuildsAChartThatPaintsOnTheGivenFactory()
        {
            var model = new ModeloApresentacaoGraficoXY();
            var raised = Raised(model);
            var factory = new CountingFactory();
            await model.RunAsync(factory);
            // Exactly one notification, named GraficoXY, must come from the run; an extra or
            // differently named one fails the test.
            Assert.Equal(new[] { "GraficoXY" }, raised);
            Paint(new GraficoXYUI { GraficoXY = model.GraficoXY });
            // A count of one shows the control painted through the factory handed to RunAsync,
            // creating a single screen for a single paint.
            Assert.Equal(1, factory.Screens);
            await model.FinishAsync();
        }

        [Fact]
        public async Task GaugeChartAndMapModelsHoldWhatTheirRunStartSets()
        {
            var factory = new SkiaSinglePrecisionScreenFactory();
            var speed = new ModeloApresentacaoVelocimetro();
            var speedRaised = Raised(speed);
            await speed.RunAsync(factory);
            Assert.Equal((10f, 110f, 0), (speed.VelocidadeMinima, speed.VelocidadeMaxima, speed.VelocidadeAtual));
            // The order is checked too: minimum, then maximum, then the current speed.
            Assert.Equal(new[] { "VelocidadeMinima", "VelocidadeMaxima", "VelocidadeAtual" }, speedRaised);

            var tachometer = new ViewModelTachometer();
            var tachometerRaised = Raised(tachometer);
            await tachometer.RunAsync(factory);
            Assert.Equal((70f, 290f, 0f), (tachometer.MinAngle, tachometer.MaxAngle, tachometer.Percentage));
            // Only the two angles are announced; Percentage is still 0 and raised no notification.
            Assert.Equal(new[] { "MinAngle", "MaxAngle" }, tachometerRaised);

            var chart = new ViewModelChart();
            await chart.RunAsync(factory);
            Assert.Equal(new[] { "Trabalhado", "Translado", "Parado" }, chart.Elements.Select(e => e.Item1));

            var map = new ViewModelMap3D();
            // The map model runs with the default value of its input type and must still start and
            // finish without throwing.
            await map.RunAsync(default);
            await map.FinishAsync();
        }

        [Fact]
        public async Task RunHandsItsInputToOnRunStartingAndFinishRunsOnRunFinishing()
        {
            var model = new Recorder();
            await model.RunAsync("input");
            await model.FinishAsync();
            // The recorded order proves the input reached OnRunStarting before FinishAsync reached
            // OnRunFinishing.
            Assert.Equal(new[] { "input", "finished" }, model.Calls);
        }

        /// <summary>
        /// Records each hook call in order: the run input first, then the word "finished".
        /// </summary>
        private class Recorder : PresentationModelBase<string, Void>
        {
            public List<string> Calls { get; } = new List<string>();

            protected override Task OnRunStarting(string input)
            {
                Calls.Add(input);
                return Task.CompletedTask;
            }

            protected override Task OnRunFinishing()
            {
                Calls.Add("finished");
                return Task.CompletedTask;
            }
        }

        private class CountingFactory : SinglePrecisionScreenFactory
        {
            public int Screens { get; private set; }

            /// <summary>
            /// Counts each call and wraps the surface as an SKCanvas, so it works only where the
            /// surface really is one; any other object throws InvalidCastException on the cast.
            /// </summary>
            public override SinglePrecisionScreen CreateScreen(object surface, float width, float height)
            {
                Screens++;
                return new SkiaSinglePrecisionScreen((SKCanvas)surface, width, height);
            }
        }
    }
}
