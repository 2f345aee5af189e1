/*
 * Supplies the list of labelled, coloured values a chart binds to. Each entry is a tuple of a
 * label, a float value and a Color. Starting a run appends three fixed entries, and finishing does
 * nothing.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Presentation.View.UseCase;

namespace Solribex.Presentation.View.Components.XamarinForms.ViewModels
{
    public class ViewModelChart : PresentationModelBase<SinglePrecisionScreenFactory, Void>
    {
        public ObservableCollection<Tuple<string, float, Color>> Elements
        {
            get => elements;
            set
            {
                // Replacing the collection notifies through PropertyChanged. Items added to it are
                // announced by the ObservableCollection itself.
                if (Equals(Elements, value)) return;
                elements = value;
                OnPropertyChanged();
            }
        }
        private ObservableCollection<Tuple<string, float, Color>> elements = new ObservableCollection<Tuple<string, float, Color>>();
        public ViewModelChart() { }


        protected override Task OnRunFinishing()
        {
            return Task.CompletedTask;
        }

        protected override Task OnRunStarting(SinglePrecisionScreenFactory input)
        {
            // Entries are appended with no clearing, so each OnRunStarting on the same instance
            // adds three more. Each Add raises its own CollectionChanged.
            Elements.Add(new Tuple<string, float, Color>("Trabalhado", 125, new Color(120, 151, 32)));
            Elements.Add(new Tuple<string, float, Color>("Translado", 320, new Color(246, 165, 0)));
            Elements.Add(new Tuple<string, float, Color>("Parado", 320, new Color(226, 6, 19)));
            return Task.CompletedTask;
        }
    }
}
