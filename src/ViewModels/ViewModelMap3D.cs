/*
 * Takes no input and produces no output; starting and finishing a run both complete immediately
 * without touching any state.
 */
using System.Threading.Tasks;
using Solribex.Presentation.View.UseCase;

namespace Solribex.Presentation.View.Components.XamarinForms.ViewModels
{
    public class ViewModelMap3D : PresentationModelBase<Void, Void>
    {
        protected override Task OnRunFinishing()
        {
            return Task.CompletedTask;
        }

        protected override Task OnRunStarting(Void input)
        {
            return Task.CompletedTask;
        }

    }
}
