using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Solribex.Drawing.Application;
using Solribex.Drawing.Engine.SkiaSharp;
using Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision;
using Solribex.Drawing.Presentation.XF;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;
using Solribex.Mathematics.Model.GeoMapping;
using Solribex.Presentation.View.Components.Guide;
using Solribex.Presentation.View.Components.Relatorio;
using Solribex.Presentation.View.Components.Relatorio.Strategies;
using Xamarin.Forms;

namespace Solribex.Presentation.View.Components.XamarinForms
{
    /// <summary>
    /// A componente guide que pode ser usada no Xamarin.Forms com suporte para o XAML.
    /// </summary>
    public class GuideUI : XamarinComponent
    {
        /// <summary>
        /// The declaring type is given as typeof(bool) rather than GuideUI. The change callbacks
        /// still reach the control through the "bindable is GuideUI" check.
        /// </summary>
        public static readonly BindableProperty VehicleVisibilityProperty = BindableProperty.Create(
                                nameof(VehicleVisibility),
                                typeof(bool),
                                typeof(bool),
                                defaultValue: default(bool),
                                propertyChanged: VisibilityPropertyChanged);

        public static readonly BindableProperty VehiclePositionProperty = BindableProperty.Create(
                                nameof(VehiclePosition),
                                typeof(Position2D),
                                typeof(Position2D),
                                defaultValue: Position2D.Zero,
                                propertyChanged: PositionPropertyChanged);

        public static readonly BindableProperty VehicleAngleCompasProperty = BindableProperty.Create(
                                nameof(VehicleAngleCompas),
                                typeof(ArcDegree),
                                typeof(ArcDegree),
                                defaultValue: ArcDegree.Zero,
                                propertyChanged: AngleCompasPropertyChanged);

        public static readonly BindableProperty ShapeMapProperty = BindableProperty.Create(
                                nameof(ShapeMap),
                                typeof(ShapeMap),
                                typeof(ShapeMap),
                                defaultValue: default(ShapeMap),
                                propertyChanged: ShapeMapPropertyChanged);

        public static readonly BindableProperty ZoomProperty = BindableProperty.Create(
                                nameof(Zoom),
                                typeof(int),
                                typeof(int),
                                defaultValue: default(int),
                                propertyChanged: ZoomPropertyChanged);

        public static readonly BindableProperty VehicleOnCenterProperty = BindableProperty.Create(
                                nameof(VehicleOnCenter),
                                typeof(bool),
                                typeof(bool),
                                defaultValue: default(bool),
                                propertyChanged: VehicleOnCenterPropertyChanged);

        public static readonly BindableProperty CentralizeVehicleProperty = BindableProperty.Create(
                                nameof(CentralizeVehicle),
                                typeof(bool),
                                typeof(bool),
                                defaultValue: default(bool),
                                propertyChanged: CentralizeVehiclePropertyChanged);

        private GuideLayers guideLayers;
        private Collection<Position2D> positionsTest;

        /// <summary>
        /// Construtor padrão que representa uma nova instância da classe Guide.
        /// </summary>
        public GuideUI()
             : base(useOpenGl: false)
        {
            // Single-precision Skia screens back the layers; the base class paints them without
            // OpenGL.
            this.guideLayers = new GuideLayers(new SkiaSinglePrecisionScreenFactory(), new SkiaImageFactory());
            // The collection starts with one zero position, so a binding to it is never empty.
            this.positionsTest = new Collection<Position2D>
            {
                Position2D.Zero,
            };
        }

        /// <summary>
        /// Obtém as posições de teste de denominação.
        /// </summary>
        /// <exemplo>
        /// Pode ser usado para bindar por XAML e preencher o binding do PositionsPoint
        /// </exemplo>
        public Collection<Position2D> PositionsTest
        {
            get => this.positionsTest;
        }

        /// <summary>
        /// Obtém o GuideLayers (esse objeto que desenha os poligonos, linhas e pontos da telemetria no na janela de guide)
        /// </summary>
        public GuideLayers GuideLayers
        {
            get => this.guideLayers;
        }

        /// <summary>
        /// Obtém ou define um valor que indica se o veículo está visivel ou não.
        /// </summary>
        public bool VehicleVisibility
        {
            get
            {
                return (bool)this.GetValue(VehicleVisibilityProperty);
            }

            set
            {
                // The early return stops a binding loop: SetValue with an unchanged value raises
                // no change, and PropertyChanged is raised again only when the value really
                // changes.
                if (this.VehicleVisibility == value)
                {
                    return;
                }

                this.SetValue(VehicleVisibilityProperty, value);
                this.OnPropertyChanged(nameof(this.VehicleVisibility));
            }
        }

        /// <summary>
        /// Obtém ou define a posição geografica que o veículo está.
        /// </summary>
        public Position2D VehiclePosition
        {
            get
            {
                return (Position2D)this.GetValue(VehiclePositionProperty);
            }

            set
            {
                // Equality is checked through the default comparer, so Position2D's own Equals
                // decides whether the setter returns early.
                if (EqualityComparer<Position2D>.Default.Equals(this.VehiclePosition, value))
                {
                    return;
                }

                this.SetValue(VehiclePositionProperty, value);
                this.OnPropertyChanged(nameof(this.VehiclePosition));
            }
        }

        /// <summary>
        /// Obtém ou define o angulo da bussula do ve´iculo
        /// </summary>
        public ArcDegree VehicleAngleCompas
        {
            get
            {
                return (ArcDegree)this.GetValue(VehicleAngleCompasProperty);
            }

            set
            {
                if (this.VehicleAngleCompas == value)
                {
                    return;
                }

                this.SetValue(VehicleAngleCompasProperty, value);
                this.OnPropertyChanged(nameof(this.VehicleAngleCompas));
            }
        }

        /// <summary>
        /// Obtém ou define o shapemap onde o mapa xml sera transformado nas telemetrias para exibição.
        /// </summary>
        public ShapeMap ShapeMap
        {
            get
            {
                return (ShapeMap)this.GetValue(ShapeMapProperty);
            }

            set
            {
                // object.Equals handles null on either side, so setting null twice, or a map equal
                // to the current one, does not reload the layers.
                if (object.Equals(this.ShapeMap, value))
                {
                    return;
                }

                this.SetValue(ShapeMapProperty, value);
                this.OnPropertyChanged(nameof(this.ShapeMap));
            }
        }

        /// <summary>
        /// Obtém ou define o Zoom da guidewindow, aumenta ou deminui o zoom a partir do numero atribuido, maior numero mais aumenta, menor numero mais diminui
        /// </summary>
        public int Zoom
        {
            get
            {
                return (int)this.GetValue(ZoomProperty);
            }

            set
            {
                if (this.Zoom == value)
                {
                    return;
                }

                this.SetValue(ZoomProperty, value);
                this.OnPropertyChanged(nameof(this.Zoom));
            }
        }

        /// <summary>
        /// Obtém ou define um value que indica que a navegação deve estar centralizada no veículo.
        /// </summary>
        public bool VehicleOnCenter
        {
            get
            {
                return (bool)this.GetValue(VehicleOnCenterProperty);
            }

            set
            {
                if (this.VehicleOnCenter == value)
                {
                    return;
                }

                this.SetValue(VehicleOnCenterProperty, value);
                this.OnPropertyChanged(nameof(this.VehicleOnCenter));
            }
        }

        /// <summary>
        /// Obtém ou define um value que indica que o veículo deve estar centralizado na janela.
        /// </summary>
        public bool CentralizeVehicle
        {
            get
            {
                return (bool)this.GetValue(CentralizeVehicleProperty);
            }

            set
            {
                if (this.CentralizeVehicle == value)
                {
                    return;
                }

                this.SetValue(CentralizeVehicleProperty, value);
                this.OnPropertyChanged(nameof(this.CentralizeVehicle));
            }
        }

        /// <summary>
        /// The base class draws and hosts guideLayers as the component under this control.
        /// </summary>
        protected override Drawing.Presentation.Component BareComponent => this.guideLayers;

        /// <summary>
        /// Carrega telemetrias de teste (pontos, linhas e polígonos) e as adiciona às camadas.
        /// </summary>
        public void LoadTelemetria()
        {
            // Sample data: twenty points with twenty sensor pairs, five line segments with five
            // pairs, and one polygon with one pair. Each sensor list lines up one-to-one with its
            // shapes.
            var points = this.LoadPoints();

            var sensoresPoints = new Collection<Sensors>();
            sensoresPoints.Add(new Sensors(new Collection<float>(new List<float> { 0f, 5f })));
            sensoresPoints.Add(new Sensors(new Collection<float>(new List<float> { 5f, 10f })));
            sensoresPoints.Add(new Sensors(new Collection<float>(new List<float> { 10f, 11f })));
            sensoresPoints.Add(new Sensors(new Collection<float>(new List<float> { 5f, 9f })));
            sensoresPoints.Add(new Sensors(new Collection<float>(new List<float> { 5f, 4f })));
            sensoresPoints.Add(new Sensors(new Collection<float>(new List<float> { 2f, 3f })));
            sensoresPoints.Add(new Sensors(new Collection<float>(new List<float> { 1f, 6f })));
            sensoresPoints.Add(new Sensors(new Collection<float>(new List<float> { 7f, 9f })));
            sensoresPoints.Add(new Sensors(new Collection<float>(new List<float> { 2f, 5f })));
            sensoresPoints.Add(new Sensors(new Collection<float>(new List<float> { 6f, 12f })));
            sensoresPoints.Add(new Sensors(new Collection<float>(new List<float> { 9f, 11f })));
            sensoresPoints.Add(new Sensors(new Collection<float>(new List<float> { 10f, 16f })));
            sensoresPoints.Add(new Sensors(new Collection<float>(new List<float> { 6f, 8f })));
            sensoresPoints.Add(new Sensors(new Collection<float>(new List<float> { 8f, 17f })));
            sensoresPoints.Add(new Sensors(new Collection<float>(new List<float> { 3f, 20f })));
            sensoresPoints.Add(new Sensors(new Collection<float>(new List<float> { 4f, 13f })));
            sensoresPoints.Add(new Sensors(new Collection<float>(new List<float> { 4f, 16f })));
            sensoresPoints.Add(new Sensors(new Collection<float>(new List<float> { 9f, 18f })));
            sensoresPoints.Add(new Sensors(new Collection<float>(new List<float> { 10f, 10f })));
            sensoresPoints.Add(new Sensors(new Collection<float>(new List<float> { 4f, 2f })));
            // Each segment starts where the previous one ends, so together they trace the first
            // six points of LoadPoints as a chain.
            var linesLine = new Collection<GeoPolyLine2D>();
            linesLine.Add(new GeoPolyLine2D(new[]
            {
                new Position2D(new ArcDegree(63.9915941425806), new ArcDegree(-22.6055033727519)),
                new Position2D(new ArcDegree(63.9915567073094), new ArcDegree(-22.6054455902061)),
            }));
            linesLine.Add(new GeoPolyLine2D(new[]
            {
                new Position2D(new ArcDegree(63.9915567073094), new ArcDegree(-22.6054455902061)),
                new Position2D(new ArcDegree(63.9915100150272), new ArcDegree(-22.6054160448891)),
            }));
            linesLine.Add(new GeoPolyLine2D(new[]
            {
                new Position2D(new ArcDegree(63.9915100150272), new ArcDegree(-22.6054160448891)),
                new Position2D(new ArcDegree(63.9914627696708), new ArcDegree(-22.6054228785733)),
            }));

            linesLine.Add(new GeoPolyLine2D(new[]
            {
                new Position2D(new ArcDegree(63.9914627696708), new ArcDegree(-22.6054228785733)),
                new Position2D(new ArcDegree(63.9914207613776), new ArcDegree(-22.6054619844821)),
            }));
            linesLine.Add(new GeoPolyLine2D(new[]
            {
                new Position2D(new ArcDegree(63.9914207613776), new ArcDegree(-22.6054619844821)),
                new Position2D(new ArcDegree(63.9913847121242), new ArcDegree(-22.6055328701972)),
            }));

            var sensoresLine = new Collection<Sensors>();
            sensoresLine.Add(new Sensors(new Collection<float>(new List<float> { 19f, 1f })));
            sensoresLine.Add(new Sensors(new Collection<float>(new List<float> { 4f, 2f })));
            sensoresLine.Add(new Sensors(new Collection<float>(new List<float> { 6f, 5f })));
            sensoresLine.Add(new Sensors(new Collection<float>(new List<float> { 8f, 10f })));
            sensoresLine.Add(new Sensors(new Collection<float>(new List<float> { 6f, 15f })));

            var polys = new Collection<GeoPolygon2D>();
            polys.Add(new GeoPolygon2D(new[]
            {
                new Position2D(new ArcDegree(63.9915941425806), new ArcDegree(-22.6055033727519)),
                new Position2D(new ArcDegree(63.9915567073094), new ArcDegree(-22.6054455902061)),
                new Position2D(new ArcDegree(63.9915100150272), new ArcDegree(-22.6054160448891)),
                new Position2D(new ArcDegree(63.9914627696708), new ArcDegree(-22.6054228785733)),
                new Position2D(new ArcDegree(63.9914207613776), new ArcDegree(-22.6054619844821)),
                new Position2D(new ArcDegree(63.9913847121242), new ArcDegree(-22.6055328701972)),
                new Position2D(new ArcDegree(63.9913613417076), new ArcDegree(-22.6056228190624)),
                new Position2D(new ArcDegree(63.9913512897725), new ArcDegree(-22.6057310308251)),
                new Position2D(new ArcDegree(63.9913582477318), new ArcDegree(-22.6058463080453)),
            }));

            var sensoresPoly = new Collection<Sensors>();
            sensoresPoly.Add(new Sensors(new Collection<float>(new List<float> { 8f, 10f })));

            // points
            this.AddTelemetriaPontoal(points, sensoresPoints, new LegendaAscendingCustomStrategy(Colors.Yellow, Colors.Red, 0, 15), 0, 1f);

            // Line
            this.AddTelemetriaIntermitente(linesLine, sensoresLine, new LegendaAscendingCustomStrategy(Colors.Yellow, Colors.Red, 0, 15), 0);

            // Poly
            this.AddTelemetriaContinua(polys, sensoresPoly, new LegendaAscendingCustomStrategy(Colors.Yellow, Colors.Red, 0, 15), 0);
        }

        /// <summary>
        /// Carrega e adiciona pontos em uma coleção de posições2d a partir de coordenadas fornecidas.
        /// </summary>
        /// <returns>Uma coleção de posições2d.</returns>
        public Collection<Position2D> LoadPoints()
        {
            Collection<Position2D> points = new Collection<Position2D>();
            points.Add(new Position2D(new ArcDegree(63.9915941425806), new ArcDegree(-22.6055033727519)));
            points.Add(new Position2D(new ArcDegree(63.9915567073094), new ArcDegree(-22.6054455902061)));
            points.Add(new Position2D(new ArcDegree(63.9915100150272), new ArcDegree(-22.6054160448891)));
            points.Add(new Position2D(new ArcDegree(63.9914627696708), new ArcDegree(-22.6054228785733)));
            points.Add(new Position2D(new ArcDegree(63.9914207613776), new ArcDegree(-22.6054619844821)));
            points.Add(new Position2D(new ArcDegree(63.9913847121242), new ArcDegree(-22.6055328701972)));
            points.Add(new Position2D(new ArcDegree(63.9913613417076), new ArcDegree(-22.6056228190624)));
            points.Add(new Position2D(new ArcDegree(63.9913512897725), new ArcDegree(-22.6057310308251)));
            points.Add(new Position2D(new ArcDegree(63.9913582477318), new ArcDegree(-22.6058463080453)));
            points.Add(new Position2D(new ArcDegree(63.9914230047998), new ArcDegree(-22.6060271634361)));
            points.Add(new Position2D(new ArcDegree(63.9914677443131), new ArcDegree(-22.6060749216678)));
            points.Add(new Position2D(new ArcDegree(63.9915120404391), new ArcDegree(-22.6061044758938)));
            points.Add(new Position2D(new ArcDegree(63.9915573732691), new ArcDegree(-22.6061229417795)));
            points.Add(new Position2D(new ArcDegree(63.9916021284576), new ArcDegree(-22.606131844057)));
            points.Add(new Position2D(new ArcDegree(63.9916497767171), new ArcDegree(-22.6061329784185)));
            points.Add(new Position2D(new ArcDegree(63.9916949853604), new ArcDegree(-22.6061293033426)));
            points.Add(new Position2D(new ArcDegree(63.9917459769487), new ArcDegree(-22.606116654579)));
            points.Add(new Position2D(new ArcDegree(63.9918390844397), new ArcDegree(-22.6059998970819)));
            points.Add(new Position2D(new ArcDegree(63.9918228920508), new ArcDegree(-22.6057829723848)));
            points.Add(new Position2D(new ArcDegree(63.9917854727244), new ArcDegree(-22.6057133867083)));
            return points;
        }

        /// <summary>
        /// Adiciona pontos de telemetria à lista de pontos e seus respectivos sensores com a legenda definida e tamanho opcional.
        /// </summary>
        /// <param name="points">Pontos a serem adicionados.</param>
        /// <param name="sensoresPoints">Sensores associados aos pontos.</param>
        /// <param name="legendaStrategy">Estratégia de legenda.</param>
        /// <param name="legendaSensorIndex">Índice da legenda do sensor (padrão é 0).</param>
        /// <param name="size">Tamanho dos pontos de teste (padrão é 1f).</param>
        public void AddTelemetriaPontoal(Collection<Position2D> points, Collection<Sensors> sensoresPoints, LegendWithPaint legendaStrategy, int legendaSensorIndex = 0, float size = 1f)
        {
            // The current control size is pushed to the layers before every add, so any
            // pixel-based sizing is done with the size at call time. Calling this before layout
            // passes -1 for both width and height.
            this.guideLayers.SetPixelWidthAndHeight(this.Width, this.Height);
            this.guideLayers.AddTelemetriaPontoal(points, sensoresPoints, legendaStrategy, legendaSensorIndex, size);
        }

        /// <summary>
        /// Método para adicionar dados de telemetria à lista de linhas de telemetria.
        /// Faz a atribuição dos novos pontos de telemetria e chama o singleprecisionComponent.InvalidateDraw para atualizar a tela.
        /// </summary>
        /// <param name="geoPolyLine">Lista de linhas de telemetria.</param>
        /// <param name="sensoresArestas">Lista de sensores de telemetria.</param>
        /// <param name="legendaStrategy">Estratégia de legenda a ser usada.</param>
        /// <param name="legendaSensorIndex">Índice da legenda de sensor a ser usado.</param>
        public void AddTelemetriaIntermitente(Collection<GeoPolyLine2D> geoPolyLine, Collection<Sensors> sensoresArestas, LegendWithPaint legendaStrategy, int legendaSensorIndex = 0)
        {
            // The current size is pushed before every add, as in AddTelemetriaPontoal.
            this.guideLayers.SetPixelWidthAndHeight(this.Width, this.Height);
            this.guideLayers.AddTelemetriaIntermitente(geoPolyLine, sensoresArestas, legendaStrategy, legendaSensorIndex);
        }

        /// <summary>
        /// Método para adicionar dados de telemetria à lista de polígonos de telemetria.
        /// Faz a atribuição dos novos pontos de telemetria e chama o singleprecisionComponent.InvalidateDraw para atualizar a tela.
        /// </summary>
        /// <param name="geoPoly">Lista de polígonos de telemetria.</param>
        /// <param name="sensoresPolygonos">Lista de sensores de telemetria.</param>
        /// <param name="legendaStrategy">Estratégia de legenda a ser usada.</param>
        /// <param name="legendaSensorIndex">Índice da legenda de sensor a ser usado.</param>
        public void AddTelemetriaContinua(Collection<GeoPolygon2D> geoPoly, Collection<Sensors> sensoresPolygonos, LegendWithPaint legendaStrategy, int legendaSensorIndex = 0)
        {
            // The current size is pushed before every add, as in AddTelemetriaPontoal.
            this.guideLayers.SetPixelWidthAndHeight(this.Width, this.Height);
            this.guideLayers.AddTelemetriaContinua(geoPoly, sensoresPolygonos, legendaStrategy, legendaSensorIndex);
        }

        /// <summary>
        /// Adiciona pontos de telemetria à lista de pontos.
        /// Faz a atribuição dos novos pontos de telemetria e chama o singleprecisionComponent.InvalidateDraw para atualizar a tela.
        /// </summary>
        /// <param name="points">Lista de pontos de telemetria.</param>
        /// <param name="sensoresPoints">Lista dos sensores associados aos pontos, contendo o valor e o número máximo de sensores.</param>
        /// <param name="size">Tamanho dos pontos.</param>
        public void AddToLayerPontos(Collection<Position2D> points, Collection<Sensors> sensoresPoints, float size)
        {
            // The current size is pushed before adding, so the point size is worked out against
            // the size at call time.
            this.guideLayers.SetPixelWidthAndHeight(this.Width, this.Height);
            this.guideLayers.AddToLayerPontos(points, sensoresPoints, size);
        }

        /// <summary>
        /// Método para adicionar dados de telemetria à lista de linhas de telemetria.
        /// Faz a atribuição dos novos pontos de telemetria e chama o singleprecisionComponent.InvalidateDraw para atualizar a tela.
        /// </summary>
        /// <param name="geoPolyLine">Lista de linhas de telemetria.</param>
        /// <param name="sensoresArestas">Lista de sensores de telemetria.</param>
        public void AddToLayerPolyLine(Collection<GeoPolyLine2D> geoPolyLine, Collection<Sensors> sensoresArestas)
        {
            // The current size is pushed before every add, as in AddTelemetriaPontoal.
            this.guideLayers.SetPixelWidthAndHeight(this.Width, this.Height);
            this.guideLayers.AddToLayerPolyLine(geoPolyLine, sensoresArestas);
        }

        /// <summary>
        /// Método para adicionar dados de telemetria à lista de polígonos de telemetria.
        /// Faz a atribuição dos novos pontos de telemetria e chama o singleprecisionComponent.InvalidateDraw para atualizar a tela.
        /// </summary>
        /// <param name="geoPoly">Lista de polígonos de telemetria.</param>
        /// <param name="sensoresPolygonos">Lista de sensores de telemetria.</param>
        public void AddToLayerPolygonos(Collection<GeoPolygon2D> geoPoly, Collection<Sensors> sensoresPolygonos)
        {
            // The current size is pushed before every add, as in AddTelemetriaPontoal.
            this.guideLayers.SetPixelWidthAndHeight(this.Width, this.Height);
            this.guideLayers.AddToLayerPolygonos(geoPoly, sensoresPolygonos);
        }

        /// <summary>
        /// Cria ou modifica a escala da grid no formato especificado.
        /// Faz a conversão do tamanho em metros para pixels e atualiza os atributos.
        /// </summary>
        /// <param name="width">Largura da grid em metros.</param>
        /// <param name="height">Altura da grid em metros.</param>
        /// <param name="thickness">Espessura das linhas da grid em metros.</param>
        public void CrearOuModificarEscala(float width, float height, float thickness)
        {
            this.guideLayers.CrearOuModificarEscala(width, height, thickness);
            // The grid is redrawn right away, though changing the scale asks for a new frame itself.
            this.guideLayers.InvalidateDraw();
        }

        /// <summary>
        /// Centraliza a visualização.
        /// </summary>
        public void Centralize()
        {
            this.guideLayers.Centralize();
        }

        /// <summary>
        /// Realiza o zoom in no conjunto de imagens.
        /// </summary>
        public void ZoomIn()
        {
            this.guideLayers.ZoomIn();
        }

        /// <summary>
        /// Realiza o zoom out nos mapas.
        /// </summary>
        public void ZoomOut()
        {
            this.guideLayers.ZoomOut();
        }

        /// <summary>
        /// Define a largura e a altura da janela de pixels.
        /// </summary>
        /// <param name="pixelWidth">Largura da janela em pixels.</param>
        /// <param name="pixelHeight">Altura da janela em pixels.</param>
        public void SetPixelWidthAndHeight(double pixelWidth, double pixelHeight)
        {
            this.guideLayers.SetPixelWidthAndHeight(pixelWidth, pixelHeight);
        }

        /// <summary>
        /// Define a estratégia de legenda para telemetria ponto a ponto.
        /// </summary>
        /// <param name="legendaStrategy">Estratégia de legenda a ser definida.</param>
        /// <param name="legendaSensorIndex">Índice da legenda do sensor (padrão é 0).</param>
        public void SetLegendaToAllTelemetriasPontoal(LegendWithPaint legendaStrategy, int legendaSensorIndex = 0)
        {
            this.guideLayers.SetLegendaToAllTelemetriasPontoal(legendaStrategy, legendaSensorIndex);
        }

        /// <summary>
        /// Define a estratégia de legenda para todas as telemetrias intermitentes.
        /// </summary>
        /// <param name="legendaStrategy">Estratégia de legenda a ser utilizada.</param>
        /// <param name="legendaSensorIndex">Índice da legenda do sensor a ser utilizado (padrão é 0).</param>
        public void SetLegendaToAllTelemetriasIntermitente(LegendWithPaint legendaStrategy, int legendaSensorIndex = 0)
        {
            this.guideLayers.SetLegendaToAllTelemetriasIntermitente(legendaStrategy, legendaSensorIndex);
        }

        /// <summary>
        /// Define a estratégia de legenda para todas as telemetrias contínuas.
        /// </summary>
        /// <param name="legendaStrategy">Estratégia de legenda a ser utilizada.</param>
        /// <param name="legendaSensorIndex">Índice do sensor da legenda a ser exibida (padrão é 0).</param>
        public void SetLegendaToAllTelemetriasContinua(LegendWithPaint legendaStrategy, int legendaSensorIndex = 0)
        {
            this.guideLayers.SetLegendaToAllTelemetriasContinua(legendaStrategy, legendaSensorIndex);
        }

        /// <summary>
        /// Limpa todas as posições de pontos gravados.
        /// </summary>
        public void ClearAllPontos()
        {
            this.guideLayers.ClearAllPontos();
        }

        /// <summary>
        /// Limpa todas as polilinhas.
        /// </summary>
        public void ClearAllPolyLines()
        {
            this.guideLayers.ClearAllPolyLines();
        }

        /// <summary>
        /// Limpa todos os polígonos armazenados.
        /// </summary>
        public void ClearAllPolygonos()
        {
            this.guideLayers.ClearAllPolygonos();
        }

        /// <summary>
        /// Exibe ou oculta o veículo na visualização.
        /// </summary>
        /// <param name="showVehicle">Valor indicando se o veículo deve ser exibido.</param>
        public void ShowVehicle(bool showVehicle)
        {
            this.guideLayers.ShowVehicle(showVehicle);
        }

        /// <summary>
        /// Atualiza a posição do veículo.
        /// </summary>
        /// <param name="position">Nova posição geográfica do veículo.</param>
        public void UpdateVehiclePosition(Position2D position)
        {
            this.guideLayers.SetVehiclePosition(position);
        }

        /// <summary>
        /// Atualiza a posição e o ângulo do veículo.
        /// </summary>
        /// <param name="position">Nova posição geográfica do veículo.</param>
        /// <param name="angle">Novo ângulo de bússola do veículo em graus.</param>
        public void SetVehiclePositionAndAngle(Position2D position, ArcDegree angle)
        {
            this.guideLayers.SetVehiclePositionAndAngle(position, angle);
        }

        /// <summary>
        /// Rotaciona a bússola do veículo.
        /// </summary>
        /// <param name="angle">Valor de arco em graus a ser rotacionado.</param>
        public void RotateVehicleCompas(ArcDegree angle)
        {
            this.guideLayers.RotateVehicleCompas(angle);
        }

        /// <summary>
        /// true turns on the mode where navigation follows the vehicle, and it is driven by
        /// VehicleOnCenter.
        /// </summary>
        public void SetNavigationMode(bool mode)
        {
            this.guideLayers.SetNavigationMode(mode);
        }

        /// <summary>
        /// Callbacks for values set through the bindable properties. Each one forwards the new
        /// value to guideLayers.
        /// </summary>
        private static void VisibilityPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is GuideUI comp)
            {
                // oldValue and newValue are boxed objects, so != compares references, not the bool
                // values they hold.
                if (oldValue != newValue)
                {
                    comp.guideLayers.ShowVehicle((bool)newValue);
                }
            }
        }

        private static void PositionPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is GuideUI comp)
            {
                // Position2D values come in boxed, so this reference comparison is almost always
                // true and SetVehiclePosition runs on every assignment that reaches here.
                if (oldValue != newValue)
                {
                    comp.guideLayers.SetVehiclePosition((Position2D)newValue);
                }
            }
        }

        private static void ZoomPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Only an increase or decrease matters here, not the size of the step: a jump from 1
            // to 5 still gives one ZoomIn. Any change that is not an increase, including a drop to
            // a lower value, gives one ZoomOut.
            if (!(bindable is GuideUI comp) || oldValue == newValue)
            {
                return;
            }

            // A null old value counts as zero, so the first positive value gives a zoom in and a
            // first negative value gives a zoom out.
            int oldZoom = oldValue == null ? 0 : (int)oldValue;
            int newZoom = (int)newValue;
            // Equal values never reach this point, because the early return compares the boxed
            // values. Boxed ints are compared by reference with ==, though, so two equal values in
            // separate boxes can get past it and fall through to ZoomOut.
            if (newZoom > oldZoom)
            {
                comp.ZoomIn();
            }
            else
            {
                comp.ZoomOut();
            }
        }

        private static void VehicleOnCenterPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Boxed bools are compared by reference here. The guarded call has no braces, so only
            // SetNavigationMode depends on the check.
            if (bindable is GuideUI comp)
            {
                if (oldValue != newValue)
                comp.SetNavigationMode((bool)newValue);
            }
        }

        private static void CentralizeVehiclePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A new value that equals the old one leaves the view where it is. Only a change, in
            // either direction, re-centers it, so setting false after true also centralizes.
            if (!(bindable is GuideUI comp) || oldValue == newValue)
            {
                return;
            }

            // try catch para caso o component nao esteja ligado no momento.
            try
            {
                comp.Centralize();
            }
            catch (InvalidOperationException)
            {
            }
        }

        private static void ShapeMapPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is GuideUI comp) || oldValue == newValue)
            {
                return;
            }

            // All three layers are emptied before anything is added, so a new map replaces the
            // shapes of the previous one instead of stacking on top of them, and a null map takes
            // them away.
            comp.ClearAllPolygonos();
            comp.ClearAllPontos();
            comp.ClearAllPolyLines();

            if (!(newValue is ShapeMap shapemap))
            {
                return;
            }

            // points
            var points = shapemap.Shapes.OfType<PointShape>().Select(point => point.Point).ToList();
            if (points.Count > 0)
            {
                Collection<Position2D> positionsPoints = new Collection<Position2D>();
                foreach (var point in points)
                {
                    // Shape coordinates are stored as X = longitude and Y = latitude, so Y goes
                    // first here to match the (latitude, longitude) order used by Position2D
                    // elsewhere in this class.
                    positionsPoints.Add(new Position2D(new ArcDegree(point.Y), new ArcDegree(point.X)));
                }

                // fiz uma escala 4 vezes maior do que o necessario para poder centrlizar bem o arquivo
                double minLongitude = positionsPoints.Min(x => x.Longitude.Metre.Value);
                double maxLongitude = positionsPoints.Max(x => x.Longitude.Metre.Value);
                double minLatitude = positionsPoints.Min(y => y.Latitude.Metre.Value);
                double maxLatitude = positionsPoints.Max(y => y.Latitude.Metre.Value);
                double maxWidthOrHeight = Math.Max(maxLongitude - minLongitude, maxLatitude - minLatitude);
                float width;
                // When the longitude spread is the larger one it is divided by Width, and
                // otherwise by Height.
                if (maxLongitude - minLongitude > maxLatitude - minLatitude)
                {
                    width = (float)(maxWidthOrHeight / comp.Width * 4);
                }
                else
                {
                    width = (float)(maxWidthOrHeight / comp.Height * 4);
                }
                // A single point, or points all at one spot, gives an extent of 0, and before
                // layout Width and Height are -1 in Xamarin.Forms; the points then take the
                // default size of 1 metre.
                if (!(width > 0)) width = 1;

                // Points from a shape map have no sensor readings, so an empty sensor collection
                // is passed.
                comp.AddToLayerPontos(positionsPoints, new Collection<Sensors>(), width);
            }

            // lines
            var lines = shapemap.Shapes.OfType<PolyLineShape>().ToList();
            if (lines.Count > 0)
            {
                var geoLines = new Collection<GeoPolyLine2D>();
                // A single PolyLineShape can hold several polylines, and each becomes its own
                // GeoPolyLine2D.
                foreach (var line in lines.SelectMany(lineShape => lineShape.PolyLines))
                {
                    var positions = new Collection<Position2D>();
                    foreach (var position in line)
                    {
                        positions.Add(new Position2D(new ArcDegree(position.Y), new ArcDegree(position.X)));
                    }

                    geoLines.Add(new GeoPolyLine2D(positions.ToArray()));
                }

                comp.AddToLayerPolyLine(geoLines, new Collection<Sensors>());
            }

            // polygons
            var polygons = shapemap.Shapes.OfType<PolygonShape>().ToList();
            if (polygons.Any())
            {
                Collection<GeoPolygon2D> geopolygons = new Collection<GeoPolygon2D>();
                foreach (var polygon in polygons)
                {
                    // Each ring in polygon.Polygons is added as a separate GeoPolygon2D. Rings of
                    // the same shape are not joined, so inner rings are drawn as polygons of their
                    // own.
                    foreach (var line in polygon.Polygons)
                    {
                        var positions = new Collection<Position2D>();
                        foreach (var position in line)
                        {
                            positions.Add(new Position2D(new ArcDegree(position.Y), new ArcDegree(position.X)));
                        }

                        geopolygons.Add(new GeoPolygon2D(positions.ToArray()));
                    }
                }

                comp.AddToLayerPolygonos(geopolygons, new Collection<Sensors>());
            }

            // The vehicle is shown with the map as VehicleVisibility says.
            comp.ShowVehicle(comp.VehicleVisibility);
        }

        private static void AngleCompasPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is GuideUI comp)
            {
                // ArcDegree arrives boxed, so != compares references. The new angle is passed as
                // the absolute heading to RotateVehicleCompas.
                if (oldValue != newValue)
                {
                    comp.guideLayers.RotateVehicleCompas((ArcDegree)newValue);
                }
            }
        }
    }
}
