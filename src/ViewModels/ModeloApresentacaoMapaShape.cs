/*
 * Keeps the state a shapefile map screen binds to: position and clicked-point texts, GPS position
 * and heading, mode flags, two ShapeMap instances, icon data and the Banderas list. The
 * BtnLoadShape command runs LoadShape, which gets a shp and dbf stream pair from the file dialog
 * and hands it to ReadShapeFromExternalFolder, whose parse result replaces ShapeMap. Missing files
 * and InvalidOperationException go to the message dialog. Bandeira reads ShapeMapKdTree and
 * appends one vertex to Banderas. NavigationMode, EditLayer, EditShape and EditPontos form a chain
 * kept by their setters: a flag that is switched or forced off clears those below it through their
 * setters, and each of those raises its own notification.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Mathematics.Infraestrutura.Shapefile;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.GeoMapping;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Presentation.View;
using Solribex.Presentation.View.Components.Graficos;
using Solribex.Presentation.View.UseCase;

namespace Solribex.Presentation.View.Components.XamarinForms.ViewModels
{
    public class ModeloApresentacaoMapaShape : PresentationModelBase<(SinglePrecisionScreenFactory screenFactory, ImageFactory imageFactory), Void>
    {
        private readonly OpenShapeFileDialog openShapeFileDialog;
        private readonly MessageDialog messageDialog;
        private readonly SynchronizedCommand commandLoadShape;
        private string latitudeText = string.Empty, longitudeText = string.Empty, clickPointLatitudeText = string.Empty, clickPointLongitudeText = string.Empty;
        /// <summary>
        /// Inside this class, navigationMode, editLayer, editShape and editPontos are written only
        /// by their property setters, which keep the rules between them. saveChanges and
        /// vehicleAngleMode follow no rule.
        /// </summary>
        private bool navigationMode, perspectiveMode, editLayer, editShape, editPontos, saveChanges, vehicleAngleMode;

        /// <summary>
        /// LoadShape fills shapeMap. shapeMapKdTree is set only from outside through
        /// ShapeMapKdTree, and it is the map Bandeira reads.
        /// </summary>
        private ShapeMap shapeMapKdTree, shapeMap;
        private Position2D posicaoGps;

        private ArcDegree gpsHeading;
        private ObservableCollection<IconInformation> iconInformation = new ObservableCollection<IconInformation>();
        private ObservableCollection<Position2D> banderas = new ObservableCollection<Position2D>();

        public ModeloApresentacaoMapaShape(OpenShapeFileDialog openShapeFileDialog, MessageDialog messageDialog)
        {
            this.openShapeFileDialog = openShapeFileDialog;
            this.messageDialog = messageDialog;
            commandLoadShape = new SynchronizedCommand(LoadShape, SynchronizationBehavior.SynchronousMainThreadWithBusyIndicatorAndCommandManager, true);
        }
        #region Propriedades

        public string LatitudeText
        {
            get => latitudeText;
            set
            {
                if (string.Equals(latitudeText, value, StringComparison.Ordinal)) return;
                latitudeText = value;
                OnPropertyChanged();
            }
        }
        public string LongitudeText
        {
            get => longitudeText;
            set
            {
                if (string.Equals(longitudeText, value, StringComparison.Ordinal)) return;
                longitudeText = value;
                OnPropertyChanged();
            }
        }

        public string ClickPointLatitudeText
        {
            get => clickPointLatitudeText;
            set
            {
                if (string.Equals(clickPointLatitudeText, value, StringComparison.Ordinal)) return;
                clickPointLatitudeText = value;
                OnPropertyChanged();
            }
        }
        public string ClickPointLongitudeText
        {
            get => clickPointLongitudeText;
            set
            {
                if (string.Equals(clickPointLongitudeText, value, StringComparison.Ordinal)) return;
                clickPointLongitudeText = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Turning navigation on ends layer, shape and point editing, which navigation mode
        /// refuses; turning it off clears shape and point editing left without a layer.
        /// </summary>
        public bool NavigationMode
        {
            get => navigationMode;
            set
            {
                if (navigationMode == value) return;
                navigationMode = value;

                // The field is written first so the EditLayer setter below already sees the new
                // navigation state. Each of the three setters returns early when its flag is
                // already false, so only flags that actually change notify, and they do so before
                // NavigationMode itself notifies.
                if (navigationMode || !editLayer)
                {
                    EditLayer = false;
                    EditShape = false;
                    EditPontos = false;
                }
                OnPropertyChanged();
            }
        }
        public bool PerspectiveMode
        {
            get => perspectiveMode;
            set
            {
                if (perspectiveMode == value) return;
                // Perspective can only be on while navigation is on. Example: with NavigationMode
                // false, setting true leaves the field false but still raises the notification, so
                // a bound toggle reads back false.
                perspectiveMode = NavigationMode && value;
                OnPropertyChanged();
            }
        }
        public bool EditLayer
        {
            get => editLayer;
            set
            {
                if (editLayer == value) return;
                editLayer = value;
                // Navigation mode wins. With navigationMode true, a request for true is turned
                // back to false, yet the notification below still fires so the view re-reads
                // false.
                if (navigationMode)
                {
                    editLayer = false;
                }

                // EditPontos is cleared here as well because EditShape's setter returns early when
                // editShape is already false and would not reach its own clearing of points.
                if (!editLayer)
                {
                    EditShape = false;
                    EditPontos = false;
                }

                OnPropertyChanged();
            }
        }

        public bool EditShape
        {
            get => editShape;
            set
            {
                if (editShape == value) return;
                editShape = value;
                // Shape editing needs layer editing. Without it, a true request ends as false but
                // still notifies.
                if (!editLayer)
                {
                    editShape = false;
                }
                // Turning shape editing off also ends point editing.
                if (!editShape)
                {
                    EditPontos = false;
                }
                OnPropertyChanged();
            }
        }
        public bool EditPontos
        {
            get => editPontos;
            set
            {
                if (editPontos == value) return;
                // This setter applies no rule of its own. Only the EditShape, EditLayer and
                // NavigationMode setters switch it off.
                editPontos = value;

                OnPropertyChanged();
            }
        }

        public bool SaveChanges
        {
            get => saveChanges;
            set
            {
                if (saveChanges == value) return;
                saveChanges = value;
                OnPropertyChanged();
            }
        }
        public bool VehicleAngleMode
        {
            get => vehicleAngleMode;
            set
            {
                if (vehicleAngleMode == value) return;
                vehicleAngleMode = value;
                OnPropertyChanged();
            }
        }
        public ShapeMap ShapeMapKdTree
        {
            get => shapeMapKdTree;
            set
            {
                if (Equals(this.shapeMapKdTree, value)) return;
                this.shapeMapKdTree = value;
                OnPropertyChanged();
            }
        }
        public ShapeMap ShapeMap
        {
            get => shapeMap;
            set
            {
                if (Equals(this.shapeMap, value)) return;
                this.shapeMap = value;
                OnPropertyChanged();
            }
        }

        public Position2D PosicaoGps
        {
            get => posicaoGps;
            set
            {
                if (Equals(posicaoGps, value)) return;
                posicaoGps = value;
                OnPropertyChanged();
            }
        }

        public ArcDegree GpsHeading
        {
            get => gpsHeading;
            set
            {
                if (gpsHeading == value) return;
                gpsHeading = value;
                OnPropertyChanged();
            }
        }
        public ICommand BtnLoadShape => commandLoadShape;

        public ObservableCollection<IconInformation> IconInformation
        {
            get => iconInformation;
            set
            {
                // Replacing the collection raises PropertyChanged. Changes inside the collection
                // are announced by the ObservableCollection itself.
                if (Equals(IconInformation, value)) return;
                iconInformation = value;
                OnPropertyChanged();
            }
        }
        public ObservableCollection<Position2D> Banderas
        {
            get => banderas;
            set
            {
                if (Equals(Banderas, value)) return;
                banderas = value;
                OnPropertyChanged();
            }
        }
        #endregion


        #region MétodosEventos
        public void Bandeira()
        {
            // With no kd-tree map there is nothing to mark. ShapeMap, which LoadShape fills, is
            // not consulted.
            if (ShapeMapKdTree == null) return;
            var shapes = ShapeMapKdTree.Shapes.OfType<PolygonShape>().ToList();
            // This is lazy: First below builds only the first polygon. Each vertex becomes a
            // Position2D from the point's Y, then its X, each wrapped in an ArcDegree.
            var polygons = shapes.SelectMany(p => p.Polygons.Select(x =>
            {

                return new GeoPolygon2D(x.PolyLine2D.Points.Select(
                    point => new Position2D(new ArcDegree(point.Y), new ArcDegree(point.X))).ToArray());
            }));
            // Appends the first vertex of the first polygon of the first polygon shape. With no
            // polygon at all, First throws InvalidOperationException. When Banderas is null, the
            // null-conditional call skips evaluating its argument, so no polygon is built.
            Banderas?.Add(polygons.First()[0]);
        }
        #endregion
        #region Metodos pai
        protected override Task OnRunStarting((SinglePrecisionScreenFactory screenFactory, ImageFactory imageFactory) input)
        {
            // Neither factory from the input is used. The map state is filled later by the command
            // and by external setters.
            return Task.CompletedTask;
        }

        protected override Task OnRunFinishing()
        {
            return Task.CompletedTask;
        }
        #endregion
        #region Metodos Filhos
        private async void LoadShape()
        {
            try
            {
                // A null stream means the user did not pick both the geometry and attribute files.
                var (shp, dbf) = await openShapeFileDialog.OpenShapeFileAsync().WithSync();
                // Whichever stream was returned is still disposed before the message, so a
                // half-picked pair leaves nothing open.
                if (shp == null || dbf == null)
                {
                    shp?.Dispose();
                    dbf?.Dispose();
                    await messageDialog.ShowAsync("No Files", "Selected", EventLevel.High).WithSync();
                    return;
                }

                // This call is not awaited. The parse and the ShapeMap assignment run
                // synchronously inside it, because that method's only await is in its catch. Its
                // parse errors are handled there, not by the catch below.
                ReadShapeFromExternalFolder((shp, dbf));

            }
            catch (InvalidOperationException ex)
            {
                // The interpolation uses ex.ToString(), so the exception type and stack trace go
                // into the message text.
                await messageDialog.ShowAsync($"Erro na execução {ex}", "App sem permissão de leitura no dispositivo", EventLevel.High).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Replaces the current ShapeMap with the parsed one; a parse error leaves the previous map
        /// in place. The streams are closed either way.
        /// </summary>
        private async void ReadShapeFromExternalFolder((Stream shp, Stream dbf) shape)
        {
            try
            {
                // The using statements dispose dbf first, then shp, whether the parse returns or
                // throws. ShapeMap is assigned only after a successful parse.
                using (shape.shp)
                using (shape.dbf)
                    ShapeMap = ShapefileParser.ReadShapeFile(shape.shp, shape.dbf);
            }

            catch (InvalidOperationException ex)
            {
                await messageDialog.ShowAsync("Erro na execução", ex.Message, EventLevel.High).ConfigureAwait(false);
            }
        }

        #endregion
    }

}
