/*
 * Holds a speedometer's current, minimum and maximum values for binding. Starting a run sets the
 * range to 10 and 110 and the current value to 0; finishing does nothing. Each setter notifies
 * only when its value changes.
 */
using System.Threading.Tasks;
using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Presentation.View;
using Solribex.Presentation.View.Components.Graficos;
using Solribex.Presentation.View.UseCase;

namespace Solribex.Presentation.View.Components.XamarinForms.ViewModels
{
    public class ModeloApresentacaoVelocimetro : PresentationModelBase<SinglePrecisionScreenFactory, Void>
    {
        /// <summary>
        /// Starting at -1 makes OnRunStarting's assignment of 0 a real change, so the view gets a
        /// notification. If the field started at 0, the setter would return early.
        /// </summary>
        private int velocidadeAtual = -1;

        private float velocidadeMaxima, velocidadeMinima;
        public ModeloApresentacaoVelocimetro() { }

        public int VelocidadeAtual
        {
            get => velocidadeAtual;
            set
            {
                if (velocidadeAtual == value) return;
                velocidadeAtual = value;
                OnPropertyChanged();
            }
        }

        public float VelocidadeMaxima
        {
            get => velocidadeMaxima;
            set
            {
                // This is an exact float comparison: any difference, however small, raises a
                // notification.
                if (velocidadeMaxima == value) return;
                velocidadeMaxima = value;
                OnPropertyChanged();
            }
        }

        public float VelocidadeMinima
        {
            get => velocidadeMinima;
            set
            {
                if (velocidadeMinima == value) return;
                velocidadeMinima = value;
                OnPropertyChanged();
            }
        }
        protected override Task OnRunStarting(SinglePrecisionScreenFactory input)
        {
            VelocidadeMinima = 10f;
            VelocidadeMaxima = 110f;
            VelocidadeAtual = 0;
            return Task.CompletedTask;
        }

        protected override Task OnRunFinishing()
        {
            return Task.CompletedTask;
        }

    }
}
