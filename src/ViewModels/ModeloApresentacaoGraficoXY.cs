/*
 * Builds one GraficoXY when a run starts, from the screen factory passed in, with the labels "X"
 * and "Y", the value 2500 and a true flag, and publishes it through a change notification.
 * Finishing a run does nothing.
 */
using System.Threading.Tasks;
using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Presentation.View;
using Solribex.Presentation.View.Components.Graficos;
using Solribex.Presentation.View.UseCase;

namespace Solribex.Presentation.View.Components.XamarinForms.ViewModels
{

    public class ModeloApresentacaoGraficoXY : PresentationModelBase<SinglePrecisionScreenFactory, Void>
    {
        private GraficoXY graficoXY;

        public ModeloApresentacaoGraficoXY() { }
        public GraficoXY GraficoXY
        {
            get => graficoXY;
            private set
            {
                // The comparison is by reference, so assigning the same instance again raises no
                // notification.
                if (ReferenceEquals(graficoXY, value)) return;
                graficoXY = value;
                OnPropertyChanged();
            }
        }
        protected override Task OnRunStarting(SinglePrecisionScreenFactory input)
        {
            GraficoXY = new GraficoXY(input, "X", "Y", 2500f, true);

            return Task.CompletedTask;
        }

        protected override Task OnRunFinishing()
        {
            return Task.CompletedTask;
        }
    }
}
