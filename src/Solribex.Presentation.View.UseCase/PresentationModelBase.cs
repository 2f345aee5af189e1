using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Solribex.Presentation.View.UseCase
{
    /// <summary>
    /// The model behind a screen: a host starts its run with the input (RunAsync) and finishes it
    /// (FinishAsync); the model tells bindings of its changed values through PropertyChanged.
    /// </summary>
    /// <typeparam name="TInput">What a run starts with.</typeparam>
    /// <typeparam name="TOutput">What a run yields; Void for a run that yields nothing.</typeparam>
    public abstract class PresentationModelBase<TInput, TOutput> : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Starts the run with its input; completes when the model has taken it up.
        /// </summary>
        public Task RunAsync(TInput input) => OnRunStarting(input);

        /// <summary>
        /// Finishes the run; completes when the model has let it go.
        /// </summary>
        public Task FinishAsync() => OnRunFinishing();

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        protected abstract Task OnRunStarting(TInput input);

        protected abstract Task OnRunFinishing();
    }
}
