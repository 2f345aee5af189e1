/*
 * Hosts a map of telemetry layers as a Xamarin.Forms bindable component, wrapping a
 * MapaRelatorioLayers object that holds point, segment (intermitente) and polygon (continua) data.
 * Each geometry item is paired with a Sensors reading set and a legend strategy. Most public
 * methods forward to that object through a null-conditional call, and the add methods first push
 * the view's current Width and Height so the layers object knows its pixel size. The layers object
 * lives in a bindable property, is created by default in the constructor and is resized in
 * OnSizeAllocated. LoadTelemetria builds a fixed sample set, and the point-size zoom methods clear
 * every layer and reload that set with the new SizePoint.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Drawing.Engine.SkiaSharp;
using Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Drawing.Presentation.XF;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Presentation.View.Components.Relatorio;
using Solribex.Presentation.View.Components.Relatorio.Strategies;
using Xamarin.Forms;

namespace Solribex.Presentation.View.Components.XamarinForms;

public class MapaUI : XamarinComponent
{
    /// <summary>
    /// Changes go through OnMapaChanged. Bindings write with SetValue and skip the CLR setter
    /// below, so for bound changes that callback is the path that raises the notification.
    /// </summary>
    public static readonly BindableProperty MapaRelatorioLayersProperty =
        BindableProperty.Create(nameof(MapaRelatorioLayers), typeof(MapaRelatorioLayers), typeof(MapaUI),
            propertyChanged: OnMapaChanged);

    /// <summary>
    /// Hidden from the debugger because SizePoint shows the same value. It starts at 1 and is the
    /// size LoadTelemetria passes when it adds points.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private float sizePoint = 1f;

    public MapaUI() : base(useOpenGl: false)
    {
        // Gives the component a default layers object, built with the Skia single-precision screen
        // factory and image factory, so calls have a target before any binding replaces it. The
        // assignment goes through the setter, so its notifications fire here too.
        MapaRelatorioLayers = new MapaRelatorioLayers(new SkiaSinglePrecisionScreenFactory(), new SkiaImageFactory());
    }

    public MapaRelatorioLayers MapaRelatorioLayers
    {
        get => (MapaRelatorioLayers)GetValue(MapaRelatorioLayersProperty);
        set
        {
            // Assigning the instance already held returns early, which skips SetValue and both
            // notifications.
            if (Equals(MapaRelatorioLayers, value)) return;

            SetValue(MapaRelatorioLayersProperty, value);
            // BareComponent returns this property, so its listeners must hear of the swap as well.
            OnPropertyChanged(nameof(BareComponent));
            OnPropertyChanged(nameof(MapaRelatorioLayers));
        }
    }

    public float SizePoint
    {
        get => sizePoint;
        set
        {
            // Exact float comparison, so only a different value notifies. Setting the value does
            // not redraw anything; the zoom-point methods reload the data so the new size is used.
            if (sizePoint == value) return;

            sizePoint = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// The base class is handed the layers object through this override, so replacing
    /// MapaRelatorioLayers changes the component it works with.
    /// </summary>
    protected override Component BareComponent => MapaRelatorioLayers;

    public void LoadTelemetria()
    {
        // Twenty sample positions in drawing order, each built from two ArcDegree values.
        Collection<Position2D> points = new()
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
            new Position2D(new ArcDegree(63.9914230047998), new ArcDegree(-22.6060271634361)),
            new Position2D(new ArcDegree(63.9914677443131), new ArcDegree(-22.6060749216678)),
            new Position2D(new ArcDegree(63.9915120404391), new ArcDegree(-22.6061044758938)),
            new Position2D(new ArcDegree(63.9915573732691), new ArcDegree(-22.6061229417795)),
            new Position2D(new ArcDegree(63.9916021284576), new ArcDegree(-22.606131844057)),
            new Position2D(new ArcDegree(63.9916497767171), new ArcDegree(-22.6061329784185)),
            new Position2D(new ArcDegree(63.9916949853604), new ArcDegree(-22.6061293033426)),
            new Position2D(new ArcDegree(63.9917459769487), new ArcDegree(-22.606116654579)),
            new Position2D(new ArcDegree(63.9918390844397), new ArcDegree(-22.6059998970819)),
            new Position2D(new ArcDegree(63.9918228920508), new ArcDegree(-22.6057829723848)),
            new Position2D(new ArcDegree(63.9917854727244), new ArcDegree(-22.6057133867083)),
        };

        // One Sensors per point, twenty in total and matched by position. Each holds two readings,
        // and the call below selects index 0 of each for the legend.
        Collection<Sensors> vertexState = new()
        {
            new Sensors(new Collection<float>(new List<float> { 0, 5 })),
            new Sensors(new Collection<float>(new List<float> { 5, 10 })),
            new Sensors(new Collection<float>(new List<float> { 10, 11 })),
            new Sensors(new Collection<float>(new List<float> { 5, 9 })),
            new Sensors(new Collection<float>(new List<float> { 5, 4 })), new Sensors(new Collection<float>(new List<float> { 2, 3 })),
            new Sensors(new Collection<float>(new List<float> { 1, 6 }))
            , new Sensors(new Collection<float>(new List<float> { 7, 9 })),
            new Sensors(new Collection<float>(new List<float> { 2, 5 })),
            new Sensors(new Collection<float>(new List<float> { 6, 12 })),
            new Sensors(new Collection<float>(new List<float> { 9, 11 }))
            , new Sensors(new Collection<float>(new List<float> { 10, 16 })),
            new Sensors(new Collection<float>(new List<float> { 6, 8 })),
            new Sensors(new Collection<float>(new List<float> { 8, 17 })),
            new Sensors(new Collection<float>(new List<float> { 3, 20 }))
            , new Sensors(new Collection<float>(new List<float> { 4, 13 })),
            new Sensors(new Collection<float>(new List<float> { 4, 16 })),
            new Sensors(new Collection<float>(new List<float> { 9, 18 }))
            , new Sensors(new Collection<float>(new List<float> { 10, 10 })),
            new Sensors(new Collection<float>(new List<float> { 4, 2 }))
        };

        // Five two-point polylines joining consecutive pairs of the first six sample points. For
        // example, the first runs from point 0 to point 1 and the fifth from point 4 to point 5.
        Collection<GeoPolyLine2D> segments = new()
        {
            new GeoPolyLine2D(new[]
            {
                new Position2D(new ArcDegree(63.9915941425806), new ArcDegree(-22.6055033727519)),
                new Position2D(new ArcDegree(63.9915567073094), new ArcDegree(-22.6054455902061))
            }),
            new GeoPolyLine2D(new[]
            {
                new Position2D(new ArcDegree(63.9915567073094), new ArcDegree(-22.6054455902061)),
                new Position2D(new ArcDegree(63.9915100150272), new ArcDegree(-22.6054160448891))
            }),
            new GeoPolyLine2D(new[]
            {
                new Position2D(new ArcDegree(63.9915100150272), new ArcDegree(-22.6054160448891)),
                new Position2D(new ArcDegree(63.9914627696708), new ArcDegree(-22.6054228785733))
            }),
            new GeoPolyLine2D(new[]
            {
                new Position2D(new ArcDegree(63.9914627696708), new ArcDegree(-22.6054228785733)),
                new Position2D(new ArcDegree(63.9914207613776), new ArcDegree(-22.6054619844821))
            }),
            new GeoPolyLine2D(new[]
            {
                new Position2D(new ArcDegree(63.9914207613776), new ArcDegree(-22.6054619844821)),
                new Position2D(new ArcDegree(63.9913847121242), new ArcDegree(-22.6055328701972))
            })
        };


        // One Sensors per segment, five in total, matched by position.
        Collection<Sensors> edgeState = new Collection<Sensors>
        {
            new Sensors(new Collection<float>(new List<float> { 19, 1 })),
            new Sensors(new Collection<float>(new List<float> { 4, 2 })),
            new Sensors(new Collection<float>(new List<float> { 6, 5 })),
            new Sensors(new Collection<float>(new List<float> { 8, 10 })),
            new Sensors(new Collection<float>(new List<float> { 6, 15 })),
        };

        // A single polygon whose vertices are the first nine sample points, in order.
        Collection<GeoPolygon2D> polygons = new()
        {
            new GeoPolygon2D(new[]
            {
                new Position2D(new ArcDegree(63.9915941425806), new ArcDegree(-22.6055033727519)),
                new Position2D(new ArcDegree(63.9915567073094), new ArcDegree(-22.6054455902061)),
                new Position2D(new ArcDegree(63.9915100150272), new ArcDegree(-22.6054160448891)),
                new Position2D(new ArcDegree(63.9914627696708), new ArcDegree(-22.6054228785733)),
                new Position2D(new ArcDegree(63.9914207613776), new ArcDegree(-22.6054619844821)),
                new Position2D(new ArcDegree(63.9913847121242), new ArcDegree(-22.6055328701972)),
                new Position2D(new ArcDegree(63.9913613417076), new ArcDegree(-22.6056228190624)),
                new Position2D(new ArcDegree(63.9913512897725), new ArcDegree(-22.6057310308251)),
                new Position2D(new ArcDegree(63.9913582477318), new ArcDegree(-22.6058463080453))
            })
        };

        // One Sensors for the one polygon.
        Collection<Sensors> surfaceState = new()
        {
            new Sensors(new Collection<float>(new List<float> { 8, 10 }))
        };

        // Passes SizePoint as the point size, which is how ZoomInPoint and ZoomOutPoint change the
        // drawn size after a reload. The strategy is built from Colors.Yellow, Colors.Red, 0 and
        // 15.
        AddTelemetriaPontoal(points, vertexState,
            new LegendaAscendingCustomStrategy(Colors.Yellow, Colors.Red, 0, 15), 0, SizePoint);


        // Each add call builds its own strategy instance instead of sharing one.
        AddTelemetriaIntermitente(segments, edgeState,
            new LegendaAscendingCustomStrategy(Colors.Yellow, Colors.Red, 0, 15));


        AddTelemetriaContinua(polygons, surfaceState,
            new LegendaAscendingCustomStrategy(Colors.Yellow, Colors.Red, 0, 15));
    }

    /// <summary>
    /// legendaSensorIndex picks which reading inside each Sensors drives the legend. It defaults to
    /// 0, and size defaults to 1.
    /// </summary>
    public void AddTelemetriaPontoal(
        Collection<Position2D> points,
        Collection<Sensors> sensoresPoints,
        LegendWithPaint legendaStrategy,
        int legendaSensorIndex = 0,
        float size = 1)
    {
        // Before the first layout pass, Xamarin.Forms reports -1 for Width and Height, so that is
        // what is pushed if points are added that early. When MapaRelatorioLayers is null, both
        // calls are skipped without error.
        MapaRelatorioLayers?.SetPixelWidthAndHeight(Width, Height);
        MapaRelatorioLayers?.AddTelemetriaPontoal(points, sensoresPoints, legendaStrategy, legendaSensorIndex, size);
    }

    public void AddTelemetriaIntermitente(
        Collection<GeoPolyLine2D> geoPolyLine,
        Collection<Sensors> sensoresArestas,
        LegendWithPaint legendaStrategy,
        int legendaSensorIndex = 0)
    {
        MapaRelatorioLayers?.SetPixelWidthAndHeight(Width, Height);
        MapaRelatorioLayers?.AddTelemetriaIntermitente(geoPolyLine, sensoresArestas, legendaStrategy,
            legendaSensorIndex);
    }

    public void AddTelemetriaContinua(
        Collection<GeoPolygon2D> geoPoly,
        Collection<Sensors> sensoresPolygonos,
        LegendWithPaint legendaStrategy,
        int legendaSensorIndex = 0)
    {
        MapaRelatorioLayers?.SetPixelWidthAndHeight(Width, Height);
        MapaRelatorioLayers?.AddTelemetriaContinua(geoPoly, sensoresPolygonos, legendaStrategy, legendaSensorIndex);
    }

    /// <summary>
    /// Unlike AddTelemetriaPontoal, this takes no legend strategy, and size has no default.
    /// </summary>
    public void AddToLayerPontos(Collection<Position2D> points, Collection<Sensors> sensoresPoints, float size)
    {
        MapaRelatorioLayers?.SetPixelWidthAndHeight(Width, Height);
        MapaRelatorioLayers?.AddToLayerPontos(points, sensoresPoints, size);
    }

    public void AddToLayerPolygonos(Collection<GeoPolygon2D> geoPoly, Collection<Sensors> sensoresPolygonos)
    {
        MapaRelatorioLayers?.SetPixelWidthAndHeight(Width, Height);
        MapaRelatorioLayers?.AddToLayerPolygonos(geoPoly, sensoresPolygonos);
    }

    public void CrearOuModificarEscala(float width, float height, float thickness)
    {
        // The scale is created or modified first, then InvalidateDraw requests a redraw. This is
        // the only wrapper here that invalidates by itself.
        MapaRelatorioLayers?.CrearOuModificarEscala(width, height, thickness);
        MapaRelatorioLayers?.InvalidateDraw();
    }

    public void Centralize()
    {
        MapaRelatorioLayers?.Centralize();
    }

    public void ZoomIn()
    {
        MapaRelatorioLayers?.ZoomIn();
    }

    public void ZoomOut()
    {
        MapaRelatorioLayers?.ZoomOut();
    }

    /// <summary>
    /// Growth has no upper limit. Every layer is cleared and the sample set is reloaded, so the
    /// shown data is always the built-in set.
    /// </summary>
    public void ZoomInPoint()
    {
        // Each call adds 0.2, so the size goes 1, 1.2, 1.4 and so on. The size is set before
        // LoadTelemetria runs, because the reload reads SizePoint when it adds the points.
        SizePoint = SizePoint + 0.2f;
        ClearAllTelemetriasPontual();
        ClearAllTelemetriasIntermitente();
        ClearAllTelemetriasContinua();
        LoadTelemetria();
    }

    public void ZoomOutPoint()
    {
        // Traced from 1, the size goes 0.8, 0.6, 0.4, then about 0.2. At that point 0.2 <= 0.3, so
        // the call returns without clearing or reloading. The 0.3 threshold sits between steps, so
        // float rounding near each value does not change which call stops.
        if (SizePoint <= 0.3f) return;
        ClearAllTelemetriasPontual();
        ClearAllTelemetriasIntermitente();
        ClearAllTelemetriasContinua();
        // The size is lowered after clearing but before the reload, which reads the new value.
        SizePoint = SizePoint - 0.2f;
        LoadTelemetria();
    }

    /// <summary>
    /// Sets the pixel size directly without adding data or invalidating the drawing.
    /// </summary>
    public void SetPixelWidthAndHeight(double pixelWidth, double pixelHeight)
    {
        MapaRelatorioLayers?.SetPixelWidthAndHeight(pixelWidth, pixelHeight);
    }

    public void SetLegendaToTelemetriasPontoal(
        int layerPontosIndex,
        LegendWithPaint legendaStrategy,
        int legendaSensorIndex = 0)
    {
        // The wrapper takes the layer index first, but the layers method receives it last, so
        // argument order matters when editing. The same reordering appears in the two methods
        // below.
        MapaRelatorioLayers?.SetLegendaToTelemetriasPontoal(legendaStrategy, legendaSensorIndex, layerPontosIndex);
    }

    public void SetLegendaToTelemetriasIntermitente(
        int layerArestasIndex,
        LegendWithPaint legendaStrategy,
        int legendaSensorIndex = 0)
    {
        MapaRelatorioLayers?.SetLegendaToTelemetriasIntermitente(legendaStrategy, legendaSensorIndex,
            layerArestasIndex);
    }

    public void SetLegendaToTelemetriasContinua(
        int layerArestasIndex,
        LegendWithPaint legendaStrategy,
        int legendaSensorIndex = 0)
    {
        MapaRelatorioLayers?.SetLegendaToTelemetriasContinua(legendaStrategy, legendaSensorIndex,
            layerArestasIndex);
    }

    public void SetLegendaToAllTelemetriasPontoal(
        LegendWithPaint legendaStrategy,
        int legendaSensorIndex = 0)
    {
        // Applies one strategy and sensor index to every point layer, instead of the one selected
        // by index.
        MapaRelatorioLayers?.SetLegendaToAllTelemetriasPontoal(legendaStrategy, legendaSensorIndex);
    }

    public void SetLegendaToAllTelemetriasIntermitente(
        LegendWithPaint legendaStrategy,
        int legendaSensorIndex = 0)
    {
        MapaRelatorioLayers?.SetLegendaToAllTelemetriasIntermitente(legendaStrategy, legendaSensorIndex);
    }

    public void SetLegendaToAllTelemetriasContinua(
        LegendWithPaint legendaStrategy,
        int legendaSensorIndex = 0)
    {
        MapaRelatorioLayers?.SetLegendaToAllTelemetriasContinua(legendaStrategy, legendaSensorIndex);
    }

    public Collection<Legenda> GetDadosParaHistogramaTelemetriaPontoal(int telemetriaIndex)
    {
        // There is no null-conditional here, so MapaRelatorioLayers must be set. A null value
        // throws NullReferenceException, unlike the void wrappers, which skip silently. The same
        // holds for every histogram getter below.
        return MapaRelatorioLayers.GetDadosParaHistogramaTelemetriaPontoal(telemetriaIndex);
    }

    public Collection<Legenda> GetDadosParaHistogramaAllTelemetriaPontoal()
    {
        return MapaRelatorioLayers.GetDadosParaHistogramaAllTelemetriaPontoal();
    }

    public Collection<Legenda> GetDadosParaHistogramaTelemetriaIntermitente(int telemetriaIndex)
    {
        return MapaRelatorioLayers.GetDadosParaHistogramaTelemetriaIntermitente(telemetriaIndex);
    }

    public Collection<Legenda> GetDadosParaHistogramaAllTelemetriaIntermitente()
    {
        return MapaRelatorioLayers.GetDadosParaHistogramaAllTelemetriaIntermitente();
    }

    public Collection<Legenda> GetDadosParaHistogramaTelemetriaContinua(int telemetriaIndex)
    {
        return MapaRelatorioLayers.GetDadosParaHistogramaTelemetriaContinua(telemetriaIndex);
    }

    public Collection<Legenda> GetDadosParaHistogramaAllTelemetriaContinua()
    {
        return MapaRelatorioLayers.GetDadosParaHistogramaAllTelemetriaContinua();
    }

    public void ClearAllTelemetriasPontual()
    {
        // Clears only the point layers; segment and polygon layers stay as they are.
        MapaRelatorioLayers?.ClearAllTelemetriasPontual();
    }

    public void ClearAllTelemetriasIntermitente()
    {
        MapaRelatorioLayers?.ClearAllTelemetriasIntermitente();
    }

    public void ClearAllTelemetriasContinua()
    {
        MapaRelatorioLayers?.ClearAllTelemetriasContinua();
    }

    private static void OnMapaChanged(BindableObject? bindable, object oldValue, object newValue)
    {
        // The pattern match ignores bindables of other types. Because oldValue and newValue are
        // typed object, != compares references, so a different instance that is Equals to the old
        // one still raises the notification.
        if (bindable is MapaUI component && oldValue != newValue) component.OnPropertyChanged(nameof(MapaRelatorioLayers));
    }

    protected override void OnSizeAllocated(double width, double height)
    {
        // The layers object gets the new size before the base handling runs, using the same pixel
        // setter the add methods call.
        MapaRelatorioLayers?.SetPixelWidthAndHeight(width, height);
        base.OnSizeAllocated(width, height);
    }
}
