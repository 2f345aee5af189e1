using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Solribex.Mathematics.Model.Geographic;

using Xamarin.Forms;
using Solribex.Mathematics.Model.GeoMapping;
using Solribex.Presentation.View.Components.MapaShape;

namespace Solribex.Presentation.View.Components.XamarinForms
{
    /// <summary>
    /// Controle em xamarin para desenhar em tempo real
    /// </summary>
    public class SoilUI : Drawing.Presentation.XF.XamarinComponent
    {
       
        #region ***** Metodos e Propriedades normais *****

        private event Action<string, string> SetLatitudeAndLongitudeTextDelegate;
        private event Action<string, string> SetLatitudeAndLongitudeTextClickPointActionDelegate;


        public static readonly BindableProperty MapaComponentProperty = BindableProperty.Create("MapaComponent", typeof(MapaComponent), typeof(MapaComponent), default(MapaComponent), BindingMode.TwoWay, null, MapaComponentChanged);
        public static readonly BindableProperty ShapeMapProperty = BindableProperty.Create("ShapeMap", typeof(ShapeMap), typeof(ShapeMap), default(ShapeMap), BindingMode.TwoWay, null, ShapeMapPropertyChanged);
        public static readonly BindableProperty ShapeMapKdTreeProperty = BindableProperty.Create("ShapeMapKdTree", typeof(ShapeMap), typeof(ShapeMap), default(ShapeMap), BindingMode.TwoWay, null, ShapeMapKdTreePropertyChanged);        
        public static readonly BindableProperty LatitudeTextProperty = BindableProperty.Create("LatitudeText", typeof(string), typeof(string), default(string), BindingMode.TwoWay, null, LatitudeTextPropertyChanged);
        public static readonly BindableProperty LongitudeTextProperty = BindableProperty.Create("LongitudeText", typeof(string), typeof(string), default(string), BindingMode.TwoWay, null, LongitudeTextPropertyChanged);
        public static readonly BindableProperty ClickPointLatitudeTextProperty = BindableProperty.Create("ClickPointLatitudeText", typeof(string), typeof(string), default(string), BindingMode.TwoWay, null, ClickPointLatitudeTextPropertyChanged);
        public static readonly BindableProperty ClickPointLongitudeTextProperty = BindableProperty.Create("ClickPointLongitudeText", typeof(string), typeof(string), default(string), BindingMode.TwoWay, null, ClickPointLongitudeTextPropertyChanged);
        public static readonly BindableProperty NavigationModeProperty = BindableProperty.Create("NavigationMode", typeof(bool), typeof(bool), null, BindingMode.TwoWay, null, NavigationModePropertyChanged);
        public static readonly BindableProperty PerspectiveModeProperty = BindableProperty.Create("PerspectiveMode", typeof(bool), typeof(bool), null, BindingMode.TwoWay, null, PerspectiveModePropertyChanged);

        public MapaComponent MapaComponent
        {
            get { return (MapaComponent)GetValue(MapaComponentProperty); }
            set
            {
                // The equality check avoids redundant SetValue calls and duplicate change
                // notifications when the same component is assigned again.
                if (Object.Equals(this.MapaComponent, value)) return;
                SetValue(MapaComponentProperty, value);
                // BareComponent returns MapaComponent, so the base class is also told that the
                // drawn component changed.
                OnPropertyChanged("BareComponent");
                OnPropertyChanged("MapaComponent");
            }
        }
        public ShapeMap ShapeMap
        {
            get { return (ShapeMap)GetValue(ShapeMapProperty); }
            set
            {
                if (Object.Equals(this.ShapeMap, value)) return;
                SetValue(ShapeMapProperty, value);
                OnPropertyChanged("ShapeMap");
            }
        }

        public ShapeMap ShapeMapKdTree
        {
            get { return (ShapeMap)GetValue(ShapeMapKdTreeProperty); }
            set
            {
                if (Object.Equals(this.ShapeMapKdTree, value)) return;
                SetValue(ShapeMapKdTreeProperty, value);
                OnPropertyChanged("ShapeMapKdTree");
            }
        }
        public string LatitudeText
        {
            get { return (string)GetValue(LatitudeTextProperty); }
            set
            {
                // An ordinal string comparison skips the update when the text is unchanged. Two
                // nulls count as equal.
                if (string.Equals(this.LatitudeText, value)) return;
                SetValue(LatitudeTextProperty, value);
                OnPropertyChanged("LatitudeText");
            }
        }

        public string LongitudeText
        {
            get { return (string)GetValue(LongitudeTextProperty); }
            set
            {
                if (string.Equals(this.LongitudeText, value)) return;
                SetValue(LongitudeTextProperty, value);
                OnPropertyChanged("LongitudeText");
            }
        }

        public string ClickPointLatitudeText
        {
            get { return (string)GetValue(ClickPointLatitudeTextProperty); }
            set
            {
                if (string.Equals(this.ClickPointLatitudeText, value)) return;
                SetValue(ClickPointLatitudeTextProperty, value);
                OnPropertyChanged("ClickPointLatitudeText");
            }
        }

        public string ClickPointLongitudeText
        {
            get { return (string)GetValue(ClickPointLongitudeTextProperty); }
            set
            {
                if (string.Equals(this.ClickPointLongitudeText, value)) return;
                SetValue(ClickPointLongitudeTextProperty, value);
                OnPropertyChanged("ClickPointLongitudeText");
            }
        }
        public bool NavigationMode
        {
            get { return (bool)GetValue(NavigationModeProperty); }
            set
            {
                // A bool compare prevents the mode from being re-applied to the component when it
                // is unchanged.
                if (this.NavigationMode == value) return;
                SetValue(NavigationModeProperty, value);
                OnPropertyChanged("NavigationMode");
            }
        }

        public bool PerspectiveMode
        {
            get { return (bool)GetValue(PerspectiveModeProperty); }
            set
            {
                if (this.PerspectiveMode == value) return;
                SetValue(PerspectiveModeProperty, value);
                OnPropertyChanged("PerspectiveMode");
            }
        }


        public SoilUI() : base(true)
        {
            // The coordinate setters are stored in this control's own events. They are set before
            // the component, so MapaComponentChanged hands them to it.
            SetLatitudeAndLongitudeTextDelegate = SetLatitudeAndLongitudeText;
            SetLatitudeAndLongitudeTextClickPointActionDelegate = SetClickPointLatitudeAndLongitudeText;            
            // The component is created with the SkiaSharp single-precision screen and image
            // factories. Every forwarding method below assumes that MapaComponent is not null.
            MapaComponent = new MapaComponent(new Drawing.Engine.SkiaSharp.Screens.SinglePrecision.SkiaSinglePrecisionScreenFactory(), new Drawing.Engine.SkiaSharp.SkiaImageFactory());
        }

        /// <summary>
        /// The base drawing control renders whatever this returns, which makes the current
        /// MapaComponent the surface that is drawn.
        /// </summary>
        protected override Drawing.Presentation.Component BareComponent
        {
            get { return MapaComponent; }
        }

        /// <summary>
        /// Limpa todos os pontos criados em memória
        /// </summary>
        public void ClearAllPontos()
        {
            // This only forwards the call. Point layers added by the ShapeMap handlers are cleared
            // too, because they live in the same component.
            MapaComponent.ClearAllPontos();
        }
        /// <summary>
        /// Limpa todos as arestas criados em memória
        /// </summary>
        public void ClearAllArestas()
        {
            MapaComponent.ClearAllPolyLines();
        }
        /// <summary>
        /// Limpa todos os polígonos criados em memória
        /// </summary>
        public void ClearAllPolygonos()
        {
            MapaComponent.ClearAllPolygonos();

        }

        /// <summary>
        ///Adiciona os dados da leitura de telemetria pontal que serão mostrados no mapa.
        /// </summary>
        /// <param name="points">Pontos referente as leituras.</param>
        /// <param name="sensoresPoints">Valor medidos pelo sensor.</param>
        /// <param name="legendaStrategy">Estrategia para a legenda de saber qual é color-range será passado para o point representadando o sensor.</param>        
        /// <param name="legendaSensorIndex">Indice do sensor que será usado para os calculos da legenda com as regras de <paramref name="legendaStrategy"/>.</param>
        /// <param name="size">representa o tamanho do ponto, caso os ponto demorem um pouco para aparecer, o size deve aumentar</param>
        public void AddTelemetriaPontoal(Collection<Position2D> points, Collection<Relatorio.Sensors> sensoresPoints, Relatorio.LegendWithPaint legendaStrategy, int legendaSensorIndex = 0, float size = 1)
        {
            // The points and their sensor readings are passed through unchanged, so pairing the
            // readings with the points is left to the component.
            MapaComponent.AddTelemetriaPontoal(points, sensoresPoints, legendaStrategy, legendaSensorIndex, size);
        }
        /// <summary>
        /// Adiciona os dados da leitura de telemetria intermitente que serão mostrados no mapa.
        /// </summary>
        /// <param name="arestas">Arestas referente as leituras.</param>
        /// <param name="sensoresArestas">Valor medidos pelo sensor.</param>
        /// <param name="legendaStrategy">Estrategia para a legenda de saber qual é color-range será passado para a aresta representadando o sensor.</param>
        /// <param name="legendaSensorIndex">Indice do sensor que será usado para os calculos da legenda com as regras de <paramref name="legendaStrategy"/>.</param>
        public void AddTelemetriaIntermitente(Collection<GeoPolyLine2D> arestas, Collection<Relatorio.Sensors> sensoresArestas, Relatorio.LegendWithPaint legendaStrategy, int legendaSensorIndex = 0)
        {
            MapaComponent.AddTelemetriaIntermitente(arestas, sensoresArestas, legendaStrategy, legendaSensorIndex);
        }
        /// <summary>
        /// Adiciona os dados da leitura de telemetria continua que serão mostrados no mapa.
        /// </summary>
        /// <param name="geoPoly">Poligono referente as leituras.</param>
        /// <param name="sensoresPolygonos">Valor medidos pelo sensor.</param>
        /// <param name="legendaStrategy">Estrategia para a legenda de saber qual é color-range será passado para o poligono representadando o sensor.</param>
        /// <param name="legendaSensorIndex">Indice do sensor que será usado para os calculos da legenda com as regras de <paramref name="legendaStrategy"/>.</param>
        public void AddTelemetriaContinua(Collection<GeoPolygon2D> geoPoly, Collection<Relatorio.Sensors> sensoresPolygonos, Relatorio.LegendWithPaint legendaStrategy, int legendaSensorIndex = 0)
        {
            MapaComponent.AddTelemetriaContinua(geoPoly, sensoresPolygonos, legendaStrategy, legendaSensorIndex);
        }


        /// <summary>
        ///Adiciona os pontos que serão apresentados no mapa
        /// </summary>
        /// <param name="points">Pontos referente a posição.</param>
        /// <param name="sensoresPoints">Valores medidos pelo sensor.</param>
        /// <param name="size">representa o tamanho do ponto, caso os ponto demorem um pouco para aparecer, o size deve aumentar</param>
        public void AddToLayerPontos(Collection<Position2D> points, Collection<Relatorio.Sensors> sensoresPoints, float size)
        {
            MapaComponent.AddToLayerPontos(points, sensoresPoints, size);
        }

        /// <summary>
        ///Adiciona os pontos que serão apresentados no mapa
        /// </summary>
        /// <param name="geoEdge">Arestas referente a posição.</param>
        /// <param name="sensoresArestas">Valores medidos pelo sensor.</param>
        public void AddToLayerArestas(Collection<GeoPolyLine2D> geoEdge, Collection<Relatorio.Sensors> sensoresArestas)
        {
            MapaComponent.AddToLayerPolyLine(geoEdge, sensoresArestas);
        }

        /// <summary>
        ///Adiciona os pontos que serão apresentados no mapa
        /// </summary>
        /// <param name="geoPoly">Polígonos que são utilizados para posição com um range de latitude e longetude.</param>
        /// <param name="sensoresPolygonos">Valores medidos pelo sensor.</param>
        public void AddToLayerPolygonos(Collection<GeoPolygon2D> geoPoly, Collection<Relatorio.Sensors> sensoresPolygonos)
        {
            MapaComponent.AddToLayerPolygonos(geoPoly, sensoresPolygonos);
        }


        /// <summary>
        ///Adiciona os pontos que serão apresentados no mapa, utilizando KDTree para filtrar os pontos
        /// </summary>
        /// <param name="points">Pontos referente a posição.</param>
        /// <param name="sensoresPoints">Valores medidos pelo sensor.</param>
        /// <param name="size">representa o tamanho do ponto, caso os ponto demorem um pouco para aparecer, o size deve aumentar</param>
        public void AddToLayerPontosKdTree(Collection<Position2D> points, Collection<Relatorio.Sensors> sensoresPoints, float size)
        {
            MapaComponent.CriarLayerShapePontosKdTree(points, sensoresPoints, null, 0, false, -1, size);
        }

        /// <summary>
        ///Adiciona os pontos que serão apresentados no mapa, utilizando KDTree para filtrar os pontos
        /// </summary>
        /// <param name="geoEdge">Arestas referente a posição.</param>
        /// <param name="sensoresArestas">Valores medidos pelo sensor.</param>
        public void AddToLayerArestasKdTree(Collection<GeoPolyLine2D> geoEdge, Collection<Relatorio.Sensors> sensoresArestas)
        {
            MapaComponent.CriarLayerShapePolyLineKdTree(geoEdge, sensoresArestas, null, 0, false, -1);
        }

        /// <summary>
        ///Adiciona os pontos que serão apresentados no mapa, utilizando KDTree para filtrar os pontos
        /// </summary>
        /// <param name="geoPoly">Polígonos que são utilizados para posição com um range de latitude e longetude.</param>
        /// <param name="sensoresPolygonos">Valores medidos pelo sensor.</param>
        public void AddToLayerPolygonosKdTree(Collection<GeoPolygon2D> geoPoly, Collection<Relatorio.Sensors> sensoresPolygonos)
        {
            MapaComponent.CriarLayerShapePolygonosKdTree(geoPoly, sensoresPolygonos, null, 0, false, -1);
        }


        /// <summary>
        ///Adiciona os dados da leitura de telemetria pontal que serão mostrados no mapa, utilizando KDTree para filtrar os pontos
        /// </summary>
        /// <param name="points">Pontos referente as leituras.</param>
        /// <param name="sensoresPoints">Valor medidos pelo sensor.</param>
        /// <param name="legendaStrategy">Estrategia para a legenda de saber qual é color-range será passado para o point representadando o sensor.</param>        
        /// <param name="legendaSensorIndex">Indice do sensor que será usado para os calculos da legenda com as regras de <paramref name="legendaStrategy"/>.</param>
        /// <param name="size">representa o tamanho do ponto, caso os ponto demorem um pouco para aparecer, o size deve aumentar</param>
        public void AddTelemetriaPontoalKdTree(Collection<Position2D> points, Collection<Relatorio.Sensors> sensoresPoints, Relatorio.LegendWithPaint legendaStrategy, int legendaSensorIndex = 0, float size=1)
        {
            MapaComponent.CriarLayerShapePontosKdTree(points, sensoresPoints, legendaStrategy, legendaSensorIndex, false, -1, size);
        }
        /// <summary>
        /// Adiciona os dados da leitura de telemetria intermitente que serão mostrados no mapa, utilizando KDTree para filtrar os pontos
        /// </summary>
        /// <param name="arestas">Arestas referente as leituras.</param>
        /// <param name="sensoresArestas">Valor medidos pelo sensor.</param>
        /// <param name="legendaStrategy">Estrategia para a legenda de saber qual é color-range será passado para a aresta representadando o sensor.</param>
        /// <param name="legendaSensorIndex">Indice do sensor que será usado para os calculos da legenda com as regras de <paramref name="legendaStrategy"/>.</param>
        public void AddTelemetriaIntermitenteKdTree(Collection<GeoPolyLine2D> arestas, Collection<Relatorio.Sensors> sensoresArestas, Relatorio.LegendWithPaint legendaStrategy, int legendaSensorIndex = 0)
        {
            MapaComponent.CriarLayerShapePolyLineKdTree(arestas, sensoresArestas, legendaStrategy, legendaSensorIndex, false, -1);
        }
        /// <summary>
        /// Adiciona os dados da leitura de telemetria continua que serão mostrados no mapa, utilizando KDTree para filtrar os pontos
        /// </summary>
        /// <param name="geoPoly">Poligono referente as leituras.</param>
        /// <param name="sensoresPolygonos">Valor medidos pelo sensor.</param>
        /// <param name="legendaStrategy">Estrategia para a legenda de saber qual é color-range será passado para o poligono representadando o sensor.</param>
        /// <param name="legendaSensorIndex">Indice do sensor que será usado para os calculos da legenda com as regras de <paramref name="legendaStrategy"/>.</param>
        public void AddTelemetriaContinuaKdTree(Collection<GeoPolygon2D> geoPoly, Collection<Relatorio.Sensors> sensoresPolygonos, Relatorio.LegendWithPaint legendaStrategy, int legendaSensorIndex = 0)
        {
            MapaComponent.CriarLayerShapePolygonosKdTree(geoPoly, sensoresPolygonos, legendaStrategy, legendaSensorIndex, false, -1);
        }

        /// <summary>
        /// Centraliza a camera no plano
        /// </summary>
        public void Centralize()
        {
            // This forwards to the component, which does all of the camera work.
            MapaComponent.Centralize();
        }

        /// <summary>
        /// Seta a posição de um veiculo usado como referência no campo virtual.
        /// </summary>
        /// <param name="position">Posição do veiculo</param>
        /// <param name="vehicleIndex">Indice do veiculo que deve ser alterado </param>
        public void SetVehiclePosition(Position2D position, int vehicleIndex)
        {
            // The vehicle index must refer to a vehicle already added with AddVehicle. It is
            // passed on without being checked.
            MapaComponent.SetVehiclePosition(position, vehicleIndex);
        }

        /// <summary>
        /// Gira a roda a bussola de direção do veiculo
        /// </summary>
        /// <param name="angle"> Angulo de giro, com base no norte, positivo a direita e negativo a esquerda. O angulo não é acumulativo, ou seja, a roda zera o angulo apos uma volta.</param>
        /// <param name="vehicleIndex">Indice do veiculo que deve ser alterado </param>
        public void RotateVehicleCompas(Mathematics.Model.Dimensions.PlaneAngle.ArcDegree angle, int vehicleIndex)
        {
            MapaComponent.RotateVehicleCompasAbsoluteAngle(angle, vehicleIndex);
        }

        /// <summary>
        /// Vira as rodas que representa o(s) trator(es) no mapa. Não precisa usar o vetor, converter o grau do volante direto em grau normal
        /// </summary>
        /// <param name="angle"> Angulo de giro, com base no norte, positivo a direita e negativo a esquerda. O angulo não é acumulativo, ou seja, a roda zera o angulo apos uma volta.</param>
        /// <param name="vehicleIndex">Indice do veiculo que deve ser alterado </param>
        public void TurnVehicleWheels(Mathematics.Model.Dimensions.PlaneAngle.ArcDegree angle, int vehicleIndex)
        {
            MapaComponent.TurnVehicleWheels(angle, vehicleIndex);
        }

        /// <summary>
        /// Adiciona um veiculo que sera utilizado para localização do equipamento no plano virtual.
        /// </summary>
        /// <param name="implementWidth"> Largura da ferramenta(equipemanto) que esta acoplado no veiculo</param>
        /// <param name="numberOfSections">Numero de seções que o equipamento possui para que possa ser desenhada separadamente</param>
        /// <param name="position">Posição do veiculo</param>
        public void AddVehicle(float implementWidth, int numberOfSections, Position2D position)
        {
            // Sections and width are passed on unchanged. The overload without a position leaves
            // placement to the component.
            MapaComponent.AddVehicle(implementWidth, numberOfSections);
            MapaComponent.SetSelectedVehiclePosition(position);
        }

        /// <summary>
        /// Adiciona um veiculo que sera utilizado para localização do equipamento no plano virtual.
        /// </summary>
        /// <param name="implementWidth"> Largura da ferramenta(equipemanto) que esta acoplado no veiculo</param>
        /// <param name="numberOfSections">Numero de seções que o equipamento possui para que possa ser desenhada separadamente</param>

        public void AddVehicle(float implementWidth, int numberOfSections)
        {
            MapaComponent.AddVehicle(implementWidth, numberOfSections);
        }

        /// <summary>
        /// Limpa todas as informações de um veiculo utilizado como referência no campo.
        /// </summary>
        /// <param name="vehicleIndex">Indice do veiculo que deve ser alterado</param>
        public void ClearSpecificVehicle(int vehicleIndex)
        {
            // The index is forwarded without a range check.
            MapaComponent.ClearSpecificVehicle(vehicleIndex);
        }
        /// <summary>
        /// Limpa todos veiculos usados como referecia no campo.
        /// </summary>
        public void ClearAllVehicles()
        {
            MapaComponent.ClearAllVehicles();
        }

        /// <summary>
        /// Seta o angulo em que a câmera observa o plano 
        /// </summary>
        /// <param name="perspectiveAngle">Angulo de perspectiva, 90 graus significa que foi o maior angulo de visão que a câmera pode ter, logo será visão do topo, abaixo de 45 darão a mesma visão. </param>
        public void SetPerspectiveAngle(Mathematics.Model.Dimensions.PlaneAngle.ArcDegree perspectiveAngle)
        {
            // The angle is assigned directly without going through a bindable property, so
            // bindings are not notified when it changes.
            MapaComponent.PerspectiveAngle = perspectiveAngle;
        }

        #region Propriedades Bindables

        /// <summary>
        /// This runs after SetValue has already stored newValue, so soilUI.MapaComponent here is
        /// the new component. Assigning it again in the setter returns early at the Equals check,
        /// so it does not loop.
        /// </summary>
        private static void MapaComponentChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SoilUI soilUI = bindable as SoilUI;

            if (soilUI == null || oldValue == newValue) return;
            // The coordinate callbacks are attached only when the new component is not null.
            // Assigning null leaves nothing to wire.
            if (soilUI.MapaComponent != null)
            {
                soilUI.MapaComponent = (MapaComponent)newValue;
                // These are the events that the constructor points at this control's setters.
                // They let the component push cursor and click coordinates back into the bindable
                // text properties.
                soilUI.MapaComponent.SetLatitudeAndLongitudeTextAction = soilUI.SetLatitudeAndLongitudeTextDelegate;
                soilUI.MapaComponent.SetLatitudeAndLongitudeTextClickPointAction = soilUI.SetLatitudeAndLongitudeTextClickPointActionDelegate;
            }
            soilUI.OnPropertyChanged("MapaComponent");
        }

        private static void ShapeMapPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SoilUI soilUI = bindable as SoilUI;

            // The shape map is read only when it is assigned. Changing the Shapes of the same
            // instance later does not redraw it, because the reference check stops here.
            if (soilUI == null || oldValue == newValue) return;
            // A null or non-ShapeMap value returns here, and nothing is removed from the map. The
            // layers already added stay until they are cleared explicitly.
            if (!(newValue is ShapeMap shapeMap)) return;
            // Shape points are turned into map positions with Y passed first and X second. Every
            // shape kind below is converted the same way, and the size maths reads the results
            // back through Longitude and Latitude.
            List<Mathematics.Model.Geometry.DoublePrecision.Point2D> pointList = shapeMap.Shapes.OfType<PointShape>().Select(point => point.Point).ToList();

            // A map that has no point shapes skips the size calculation completely, so Min and Max
            // are never called on an empty sequence.
            if (pointList.Count > 0)
            {
                Collection<Position2D> points = new Collection<Position2D>();

                foreach (var point in pointList)
                {
                    points.Add(new Position2D(point.Y, point.X));
                }

                var minLongitude = points.Min(x => x.Longitude.Metre.Value);
                var maxLongitude = points.Max(x => x.Longitude.Metre.Value);
                var minLatitude = points.Min(y => y.Latitude.Metre.Value);
                var maxLatitude = points.Max(y => y.Latitude.Metre.Value);

                // The point size is set by the larger of the two extents of the point cloud, against
                // the control's side along it.
                var maxDistance = Math.Max(maxLongitude - minLongitude, maxLatitude - minLatitude);

                float sizeFloat;
                // The wider extent is divided by the control's Width, and the taller one by its
                // Height. For example, a longitude span of 400 and a latitude span of 100 on a
                // control 800 wide give 400 / 800 * 4 = 2. The factor 4 scales the size up
                // uniformly.
                if (maxLongitude - minLongitude > maxLatitude - minLatitude)
                {
                    sizeFloat = (float)((maxDistance / soilUI.Width) * 4);
                }
                else
                {
                    sizeFloat = (float)((maxDistance / soilUI.Height) * 4);
                }
                // A lone point, or a control not laid out yet (Width and Height -1), gives no
                // size; the points then take the default of 1 metre.
                if (!(sizeFloat > 0)) sizeFloat = 1;

                // Points from a shape map carry no sensor readings, so an empty sensor collection
                // is passed.
                soilUI.AddToLayerPontos(points, new Collection<Relatorio.Sensors>(), sizeFloat);
            }

            // Each polyline part becomes one polyline through all of its positions.
            var polyLineShapes = shapeMap.Shapes.OfType<PolyLineShape>().ToList();
            if (polyLineShapes.Count > 0)
            {
                Collection<GeoPolyLine2D> geoEdge = new Collection<GeoPolyLine2D>();
                foreach (var polyLineShape in polyLineShapes)
                {
                    foreach (var line in polyLineShape.PolyLines)
                    {
                        Collection<Position2D> points = new Collection<Position2D>();

                        foreach (var point in line)
                        {
                            points.Add(new Position2D(point.Y, point.X));
                        }
                        geoEdge.Add(new GeoPolyLine2D(points.ToArray()));
                    }
                }
                soilUI.AddToLayerArestas(geoEdge, new Collection<Relatorio.Sensors>());
            }

            // Every ring of every polygon shape becomes its own GeoPolygon2D, with its positions
            // kept in their original order.
            var polygonShapes = shapeMap.Shapes.OfType<PolygonShape>().ToList();

            if (polygonShapes.Count > 0)
            {
                Collection<GeoPolygon2D> geoPoly = new Collection<GeoPolygon2D>();

                foreach (var polygonShape in polygonShapes)
                {
                    foreach (var poly in polygonShape.Polygons)
                    {
                        Collection<Position2D> points = new Collection<Position2D>();

                        foreach (var point in poly)
                        {
                            points.Add(new Position2D(point.Y, point.X));
                        }
                        geoPoly.Add(new GeoPolygon2D(points.ToArray()));
                    }
                }
                soilUI.AddToLayerPolygonos(geoPoly, new Collection<Relatorio.Sensors>());

            }
        }

        /// <summary>
        /// This mirrors ShapeMapPropertyChanged, but each layer goes to its KdTree variant. Keep
        /// the two handlers in step when the conversion rules change.
        /// </summary>
        private static void ShapeMapKdTreePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SoilUI soilUI = bindable as SoilUI;

            if (soilUI == null || oldValue == newValue) return;
            if (!(newValue is ShapeMap shapeMap)) return;
            List<Mathematics.Model.Geometry.DoublePrecision.Point2D> pointList = shapeMap.Shapes.OfType<PointShape>().Select(point => point.Point).ToList();

            if (pointList.Count > 0)
            {
                Collection<Position2D> points = new Collection<Position2D>();

                foreach (var point in pointList)
                {
                    points.Add(new Position2D(point.Y, point.X));
                }

                var minLongitude = points.Min(x => x.Longitude.Metre.Value);
                var maxLongitude = points.Max(x => x.Longitude.Metre.Value);
                var minLatitude = points.Min(y => y.Latitude.Metre.Value);
                var maxLatitude = points.Max(y => y.Latitude.Metre.Value);

                var maxDistance = Math.Max(maxLongitude - minLongitude, maxLatitude - minLatitude);

                float sizeFloat;
                if (maxLongitude - minLongitude > maxLatitude - minLatitude)
                {
                    sizeFloat = (float)((maxDistance / soilUI.Width) * 4);
                }
                else
                {
                    sizeFloat = (float)((maxDistance / soilUI.Height) * 4);
                }
                if (!(sizeFloat > 0)) sizeFloat = 1;

                // The point size is computed exactly as in the plain handler, so both kinds of
                // layer draw points at the same scale.
                soilUI.AddToLayerPontosKdTree(points, new Collection<Relatorio.Sensors>(), sizeFloat);
            }

            var polyLineShapes = shapeMap.Shapes.OfType<PolyLineShape>().ToList();
            if (polyLineShapes.Count > 0)
            {
                Collection<GeoPolyLine2D> geoEdge = new Collection<GeoPolyLine2D>();
                foreach (var polyLineShape in polyLineShapes)
                {
                    foreach (var line in polyLineShape.PolyLines)
                    {
                        Collection<Position2D> points = new Collection<Position2D>();

                        foreach (var point in line)
                        {
                            points.Add(new Position2D(point.Y, point.X));
                        }
                        geoEdge.Add(new GeoPolyLine2D(points.ToArray()));
                    }
                }
                soilUI.AddToLayerArestasKdTree(geoEdge, new Collection<Relatorio.Sensors>());
            }

            var polygonShapes = shapeMap.Shapes.OfType<PolygonShape>().ToList();

            if (polygonShapes.Count > 0)
            {
                Collection<GeoPolygon2D> geoPoly = new Collection<GeoPolygon2D>();

                foreach (var polygonShape in polygonShapes)
                {
                    foreach (var poly in polygonShape.Polygons)
                    {
                        Collection<Position2D> points = new Collection<Position2D>();

                        foreach (var point in poly)
                        {
                            points.Add(new Position2D(point.Y, point.X));
                        }
                        geoPoly.Add(new GeoPolygon2D(points.ToArray()));
                    }
                }
                soilUI.AddToLayerPolygonosKdTree(geoPoly, new Collection<Relatorio.Sensors>());

            }
        }

        /// <summary>
        /// The text properties only relay notifications. They have no effect on what the map draws.
        /// </summary>
        private static void LatitudeTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SoilUI soilUI = bindable as SoilUI;

            if (soilUI == null || oldValue == newValue) return;
            soilUI.OnPropertyChanged("LatitudeText");
        }

        private static void LongitudeTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SoilUI soilUI = bindable as SoilUI;

            if (soilUI == null || oldValue == newValue) return;

            soilUI.OnPropertyChanged("LongitudeText");
        }
        private static void ClickPointLatitudeTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SoilUI soilUI = bindable as SoilUI;

            if (soilUI == null || oldValue == newValue) return;
            soilUI.OnPropertyChanged("ClickPointLatitudeText");
        }

        private static void ClickPointLongitudeTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SoilUI soilUI = bindable as SoilUI;

            if (soilUI == null || oldValue == newValue) return;

            soilUI.OnPropertyChanged("ClickPointLongitudeText");
        }

        /// <summary>
        /// Only real changes reach the component, because both the setter and the reference check
        /// here skip unchanged values.
        /// </summary>
        private static void NavigationModePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SoilUI soilUI = bindable as SoilUI;

            if (soilUI == null || oldValue == newValue) return;

            // This call depends on MapaComponent being set. The constructor guarantees that unless
            // it is later bound to null.
            soilUI.MapaComponent.SetNavigationMode((bool)newValue);
            soilUI.OnPropertyChanged("NavigationMode");
        }

        private static void PerspectiveModePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SoilUI soilUI = bindable as SoilUI;
            if (soilUI == null || oldValue == newValue) return;

            soilUI.MapaComponent.SetPerspectiveMode((bool)newValue);
            soilUI.OnPropertyChanged("PerspectiveMode");
        }

        /// <summary>
        /// This is raised from the component through this control's event. Both properties go
        /// through their setters, so an unchanged string raises no notification.
        /// </summary>
        private void SetLatitudeAndLongitudeText(string latitudeText, string longitudeText)
        {
            LatitudeText = latitudeText;
            LongitudeText = longitudeText;
        }

        /// <summary>
        /// This works like SetLatitudeAndLongitudeText, but for the point the user clicked instead
        /// of the cursor.
        /// </summary>
        private void SetClickPointLatitudeAndLongitudeText(string latitudeText, string longitudeText)
        {
            ClickPointLatitudeText = latitudeText;
            ClickPointLongitudeText = longitudeText;
        }

        #endregion

        #endregion
    }
}
