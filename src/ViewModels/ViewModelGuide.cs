/*
 * Lets the user load shapefiles into a growing ShapeMaps collection, and exposes Layers and a
 * Color for binding. LoadShapeMap asks its own file dialog for a shp and dbf stream pair and
 * reports a missing file or an InvalidOperationException through its own message dialog. It passes
 * a complete pair to ParseShapeMapFiles, which appends the parsed map. Starting and finishing a
 * run do nothing.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Solribex;
using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Mathematics.Infraestrutura.Shapefile;
using Solribex.Mathematics.Model.GeoMapping;
using Solribex.Presentation.View;
using Solribex.Presentation.View.Components;
using Solribex.Presentation.View.UseCase;
using Xamarin.Forms;

namespace Solribex.Presentation.View.Components.XamarinForms.ViewModels
{
    public class ViewModelGuide : PresentationModelBase<SinglePrecisionScreenFactory, Void>
    {
        private readonly OpenShapeFileDialog openShapeFileDialog = new Solribex.Presentation.View.XamarinForms.XamarinFormsOpenShapeFileDialog();
        /// <summary>
        /// Captures SynchronizationContext.Current on the constructing thread at construction time,
        /// which is null if that thread has none.
        /// </summary>
        private readonly MessageDialog messageDialog = new Solribex.Presentation.View.XamarinForms.XamarinFormsMessageDialog(SynchronizationContext.Current);
        private ObservableCollection<ShapeMap> shapeMaps = new ObservableCollection<ShapeMap>();
        private ObservableCollection<string> layers = new ObservableCollection<string>();
        private Color color;

        public ViewModelGuide() { }

        public ObservableCollection<ShapeMap> ShapeMaps
        {
            get => shapeMaps;
            set
            {
                // Replacing the collection notifies; adding to it is announced by the collection
                // itself.
                if (Equals(ShapeMaps, value)) return;
                shapeMaps = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<string> Layers
        {
            get => layers;
            set
            {
                if (Equals(Layers, value)) return;
                layers = value;
                OnPropertyChanged();
            }
        }
        public Color Color
        {
            get => color;
            set
            {
                if (color == value) return;
                color = value;
                OnPropertyChanged();
            }
        }

        public async void LoadShapeMap()
        {


            try
            {
                // WithSync keeps the code after this await, ShapeMaps.Add included, on the
                // context the load started on, the UI thread's.
                var (shp, dbf) = await openShapeFileDialog.OpenShapeFileAsync().WithSync();

                if (shp == null || dbf == null)
                {
                    shp?.Dispose();
                    dbf?.Dispose();
                    // ConfigureAwait(false) makes no difference here because nothing runs after
                    // this await except the return.
                    await messageDialog.ShowAsync("No Files" , "Selected", EventLevel.High).ConfigureAwait(false);
                    return;
                }

                // This call is not awaited, but that method runs synchronously up to its catch, so
                // the parse and the Add finish inside this call. Its InvalidOperationException is
                // caught there, not below.
                ParseShapeMapFiles((shp, dbf));
            }

            catch (InvalidOperationException)
            {
                // Unlike parse errors, the exception text is not shown here; the message points to
                // missing read permission.
                await messageDialog.ShowAsync("Erro na execução", "App sem permissão de leitura no dispositivo", EventLevel.High).ConfigureAwait(false);
            }
        }

        protected override Task OnRunFinishing()
        {
            return Task.CompletedTask;
        }

        protected override Task OnRunStarting(SinglePrecisionScreenFactory input)
        {


            return Task.CompletedTask;

        }

        /// <summary>
        /// Parse failures show the parser's message and add nothing to ShapeMaps. The streams are
        /// closed either way.
        /// </summary>
        private async void ParseShapeMapFiles((Stream shp, Stream dbf) shape)
        {
            try
            {
                ShapeMap shapeMap;
                using (shape.shp)
                using (shape.dbf)
                    shapeMap = ShapefileParser.ReadShapeFile(shape.shp, shape.dbf);

                // Runs only after a successful parse and after both streams are closed. Loading
                // the same files twice adds two separate maps.
                ShapeMaps.Add(shapeMap);
            }
            catch (InvalidOperationException ex)
            {
                await messageDialog.ShowAsync("Erro na execução", ex.Message, EventLevel.High).ConfigureAwait(false);
            }
        }

    }
}
