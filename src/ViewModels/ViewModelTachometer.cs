/*
 * Holds a tachometer's minimum angle, maximum angle and percentage for binding. Starting a run
 * sets the angles to 70 and 290, a span of 220, and the percentage to 0; finishing does nothing.
 */
using System.Threading.Tasks;
using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Presentation.View;
using Solribex.Presentation.View.Components.Graficos;
using Solribex.Presentation.View.UseCase;

namespace Solribex.Presentation.View.Components.XamarinForms.ViewModels
{
    public class ViewModelTachometer : PresentationModelBase<SinglePrecisionScreenFactory, Void>
    {
        private float minAngle;
        private float maxAngle;
        private float percentage;
        public ViewModelTachometer() { }

        public float MinAngle
        {
            get => minAngle;
            set
            {
                if (minAngle == value) return;
                minAngle = value;
                OnPropertyChanged();
            }
        }
        public float MaxAngle
        {
            get => maxAngle;
            set
            {
                if (maxAngle == value) return;
                maxAngle = value;
                OnPropertyChanged();
            }
        }

        public float Percentage
        {
            get => percentage;
            set
            {
                // The setter accepts any float; no range is enforced here.
                if (percentage == value) return;
                percentage = value;
                OnPropertyChanged();
            }
        }

        protected override Task OnRunFinishing()
        {
            return Task.CompletedTask;
        }

        protected override Task OnRunStarting(SinglePrecisionScreenFactory input)
        {
            MinAngle = 70f;
            MaxAngle = 290f;
            // The field already starts at 0, so this assignment returns early and raises no
            // notification, while the two angle assignments above do notify.
            Percentage = 0f;
            return Task.CompletedTask;
        }
    }

}
