/*
 * Presents a SkiaSharp-drawn map component as a Xamarin.Forms view whose bindable properties
 * control it. The MapaComponent is either received by the constructor or created with Skia screen
 * and image factories. Each property's change callback forwards the new value to that
 * MapaComponent, and most public and protected methods pass straight through to the same object.
 * Three observable lists of points, polylines and polygons become layers through the
 * CriarLayer*KdTree helpers. These keep one layer number per list, so later edits rebuild that
 * layer in place. Vehicle and image counters start at -1 and follow adds and clears. Named images
 * are recorded in the component's ImageIndexDictionary, so a later position moves the existing
 * image instead of adding another.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Drawing.Engine.SkiaSharp;
using Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Drawing.Presentation.XF;
using Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.Geometry.SinglePrecision;
using Solribex.Presentation.View.Components.MapaShape;
using Xamarin.Forms;

namespace Solribex.Presentation.View.Components.XamarinForms
{
	/// <summary>
	/// Every bindable property below is TwoWay. Each CLR wrapper returns early on an equal value,
	/// so an equal assignment through the wrapper never reaches SetValue or the change callback
	/// that drives MapaComponent.
	/// </summary>
	public class MapaShapeUI : XamarinComponent
	{
		/// <summary>
		/// PontoA and PontoB do more than store a value. Their callbacks add a marker image on the
		/// first value and move that same image on every later value; see AddPontoA and AddPontoB.
		/// </summary>
		public static readonly BindableProperty PontoAProperty = BindableProperty.Create("PontoA", typeof(Position2D),
			typeof(MapaShapeUI), null, BindingMode.TwoWay, null, PontoAPropertyChanged);
		public static readonly BindableProperty PontoBProperty = BindableProperty.Create("PontoB", typeof(Position2D),
			typeof(MapaShapeUI), null, BindingMode.TwoWay, null, PontoBPropertyChanged);
		/// <summary>
		/// The latitude and longitude texts are never passed to MapaComponent. Their callbacks only
		/// raise PropertyChanged, so these two properties just carry text for bindings.
		/// </summary>
		public static readonly BindableProperty LatitudeTextProperty = BindableProperty.Create("LatitudeText",
			typeof(string), typeof(MapaShapeUI), null , BindingMode.TwoWay, null, LatitudeTextPropertyChanged);
		public static readonly BindableProperty LongitudeTextProperty = BindableProperty.Create("LongitudeText",
			typeof(string), typeof(MapaShapeUI), null, BindingMode.TwoWay, null, LongitudeTextPropertyChanged);
		/// <summary>
		/// The defaults of 0 for both background scales and 15 for the zoom are not pushed to
		/// MapaComponent. Xamarin.Forms runs the change callback only when a new value differs from
		/// the current one. So setting BackgroundScaleX to 0 on a fresh view does nothing, and
		/// setting it to 2 forwards 2.
		/// </summary>
		public static readonly BindableProperty BackgroundScaleXProperty = BindableProperty.Create("BackgroundScaleX",
			typeof(float), typeof(MapaShapeUI), 0.0f, BindingMode.TwoWay, null, BackgroundScaleXPropertyChanged);
		public static readonly BindableProperty BackgroundScaleYProperty = BindableProperty.Create("BackgroundScaleY",
			typeof(float), typeof(MapaShapeUI), 0.0f, BindingMode.TwoWay, null, BackgroundScaleYPropertyChanged);
		public static readonly BindableProperty ZoomValueDefaultProperty = BindableProperty.Create("ZoomValueDefault",
			typeof(float), typeof(MapaShapeUI), 15.0f, BindingMode.TwoWay, null, ZoomValueDefaultPropertyChanged);
		/// <summary>
		/// Forwarded unchanged to MapaComponent.SetInvalidateDrawBoolean by its callback.
		/// </summary>
		public static readonly BindableProperty InvalidateDrawBooleanProperty = BindableProperty.Create("InvalidateDrawBoolean",
			typeof(bool), typeof(MapaShapeUI), null, BindingMode.TwoWay, null, InvalidateDrawBooleanPropertyChanged);
		/// <summary>
		/// Forwarded through SetNavigationMode. The heading callback reads
		/// MapaComponent.NavigationMode to choose its rotation, so when both change, this one has
		/// to be set first for the heading to use the new mode.
		/// </summary>
		public static readonly BindableProperty NavigationModeProperty = BindableProperty.Create("NavigationMode",
			typeof(bool), typeof(MapaShapeUI), null, BindingMode.TwoWay, null, NavigationModePropertyChanged);
		public static readonly BindableProperty PerspectiveModeProperty = BindableProperty.Create("PerspectiveMode",
			typeof(bool), typeof(MapaShapeUI), null, BindingMode.TwoWay, null, PerspectiveModePropertyChanged);
		/// <summary>
		/// Besides its own callback, this property is also written directly by the EditShape setter
		/// when the component has no editable layer yet.
		/// </summary>
		public static readonly BindableProperty EditLayerProperty = BindableProperty.Create("EditLayer", typeof(bool),
			typeof(MapaShapeUI), null, BindingMode.TwoWay, null, EditLayerPropertyChanged);

		/// <summary>
		/// Its setter can force EditLayer to false before the new value is stored; see the
		/// EditShape property below.
		/// </summary>
		public static readonly BindableProperty EditShapeProperty = BindableProperty.Create("EditShape", typeof(bool),
			typeof(MapaShapeUI), null, BindingMode.TwoWay, null, EditShapePropertyChanged);

		/// <summary>
		/// Each value goes to SetEditPontosMode.
		/// </summary>
		public static readonly BindableProperty EditPontosProperty = BindableProperty.Create("EditPontos",
			typeof(bool), typeof(MapaShapeUI), null, BindingMode.TwoWay, null, EditPontosPropertyChanged);
		/// <summary>
		/// Unlike the mode flags, this value is assigned to the component's SaveChanges property
		/// rather than passed to a Set method.
		/// </summary>
		public static readonly BindableProperty SaveChangesProperty = BindableProperty.Create("SaveChanges",
			typeof(bool), typeof(MapaShapeUI), null, BindingMode.TwoWay, null, SaveChangesPropertyChanged);

		/// <summary>
		/// Assigning a list subscribes to its CollectionChanged event and builds a layer for it. A
		/// null assignment clears that layer. The same pattern applies to the polyline and polygon
		/// lists below.
		/// </summary>
		public static readonly BindableProperty ListaMarcacaoDePontosProperty = BindableProperty.Create(
			"ListaMarcacaoDePontos", typeof(ObservableCollection<Position2D>), typeof(MapaShapeUI), null,
			BindingMode.TwoWay, null, ListaMarcacaoDePontosPropertyChanged);

		public static readonly BindableProperty ListaMarcacaoDePolilinhasProperty = BindableProperty.Create(
			"ListaMarcacaoDePolilinhas", typeof(ObservableCollection<GeoPolyLine2D>), typeof(MapaShapeUI), null,
			BindingMode.TwoWay, null, ListaMarcacaoDePolilinhasPropertyChanged);

		public static readonly BindableProperty ListaMarcacaoDePoligonosProperty = BindableProperty.Create(
			"ListaMarcacaoDePoligonos", typeof(ObservableCollection<GeoPolygon2D>), typeof(MapaShapeUI), null,
			BindingMode.TwoWay, null, ListaMarcacaoDePoligonosPropertyChanged);

		/// <summary>
		/// The position goes to SetSelectedVehiclePosition. The heading below is applied as a
		/// rotation whose kind depends on the navigation mode.
		/// </summary>
		public static readonly BindableProperty SelectedVehiclePosicaoGpsProperty = BindableProperty.Create(
			"SelectedVehiclePosicaoGps", typeof(Position2D), typeof(MapaShapeUI), null, BindingMode.TwoWay, null,
			SelectedVehiclePosicaoGpsPropertyChanged);
		public static readonly BindableProperty SelectedVehicleGpsHeadingProperty = BindableProperty.Create(
			"SelectedVehicleGpsHeading", typeof(ArcDegree), typeof(MapaShapeUI), null, BindingMode.TwoWay, null,
			SelectedVehicleGpsHeadingPropertyChanged);
		

        /// <summary>
        /// Stays -1 until the points list is first assigned with a non-null value. After that it
        /// holds the layer number used for rebuilds and for the clear on null. The two fields below
        /// do the same for polylines and polygons.
        /// </summary>
        private int listaMarcacaoDePontosIndex = -1;

        private int listaMarcacaoDePolilinhasIndex = -1;

        private int listaMarcacaoDePoligonosIndex = -1;

		/// <summary>
		/// Position wrappers compare with EqualityComparer&lt;Position2D&gt;.Default, so an equal
		/// position is dropped before SetValue. OnPropertyChanged() takes the property name from
		/// CallerMemberName.
		/// </summary>
		public Position2D PontoA
		{
			get => (Position2D)GetValue(PontoAProperty);
			set
			{
                if (EqualityComparer<Position2D>.Default.Equals(PontoA, value)) return;
				SetValue(PontoAProperty, value);
				OnPropertyChanged();
			}
		}

		public Position2D PontoB
		{
			get => (Position2D)GetValue(PontoBProperty);
			set
			{
                if (EqualityComparer<Position2D>.Default.Equals(PontoB, value)) return;
				SetValue(PontoBProperty, value);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Ordinal comparison is case-sensitive, so "abc" replacing "ABC" counts as a change and is
		/// stored.
		/// </summary>
		public string LatitudeText
		{
			get => (string)GetValue(LatitudeTextProperty);
			set
			{
                if (string.Equals(LatitudeText, value, StringComparison.Ordinal)) return;
				SetValue(LatitudeTextProperty, value);
				OnPropertyChanged();
			}
		}

		public string LongitudeText
		{
			get => (string)GetValue(LongitudeTextProperty);
			set
			{
                if (string.Equals(LongitudeText, value, StringComparison.Ordinal)) return;
				SetValue(LongitudeTextProperty, value);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Float values are compared exactly, so 1.0f followed by 1.0000001f is treated as a
		/// change.
		/// </summary>
		public float BackgroundScaleX
		{
			get => (float)GetValue(BackgroundScaleXProperty);
			set
			{
				if (BackgroundScaleX == value)
					return;
				SetValue(BackgroundScaleXProperty, value);
				OnPropertyChanged();
			}
		}

		public float BackgroundScaleY
		{
			get => (float)GetValue(BackgroundScaleYProperty);
			set
			{
                if (BackgroundScaleY == value)
					return;
				SetValue(BackgroundScaleYProperty, value);
				OnPropertyChanged();
			}
		}

		public float ZoomValueDefault
		{
			get => (float)GetValue(ZoomValueDefaultProperty);
			set
			{
                if (ZoomValueDefault == value)
					return;
				SetValue(ZoomValueDefaultProperty, value);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// A plain flag whose every change is forwarded by the callback; the wrapper only filters
		/// equal values.
		/// </summary>
		public bool InvalidateDrawBoolean
		{
			get => (bool)GetValue(InvalidateDrawBooleanProperty);
			set
			{
				if (InvalidateDrawBoolean == value)
					return;
				SetValue(InvalidateDrawBooleanProperty, value);
				OnPropertyChanged();
			}
		}

		public bool NavigationMode
		{
			get => (bool)GetValue(NavigationModeProperty);
			set
			{
				if (NavigationMode == value)
					return;
				SetValue(NavigationModeProperty, value);
				OnPropertyChanged();
			}
		}

		public bool PerspectiveMode
		{
			get => (bool)GetValue(PerspectiveModeProperty);
			set
			{
				if (PerspectiveMode == value)
					return;
				SetValue(PerspectiveModeProperty, value);
				OnPropertyChanged();
			}
		}

		public bool EditLayer
		{
			get => (bool)GetValue(EditLayerProperty);
			set
			{
				if (EditLayer == value)
					return;
				SetValue(EditLayerProperty, value);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// The setter does its own check before storing the value, unlike the other flag wrappers.
		/// </summary>
		public bool EditShape
        {
            get => (bool)GetValue(EditShapeProperty);
            set
            {
                if (EditShape == value)
                    return;
                // When no editable layer exists yet, EditLayer is set to false through SetValue,
                // which bypasses its wrapper. If EditLayer was true, this runs
                // EditLayerPropertyChanged, so SetEditLayerMode(false) reaches the component
                // before SetEditShapeMode gets the new value. This happens whether EditShape is
                // being turned on or off.
                if (!MapaComponent.LayerEditableCreated)
                {
                    // O layer nao foi criado ainda
                    SetValue(EditLayerProperty, false);
                }
                SetValue(EditShapeProperty, value);
                OnPropertyChanged();
            }
        }

		public bool EditPontos
		{
			get => (bool)GetValue(EditPontosProperty);
			set
			{
				if (EditPontos == value)
					return;
				SetValue(EditPontosProperty, value);
				OnPropertyChanged();
			}
		}

		public bool SaveChanges
		{
			get => (bool)GetValue(SaveChangesProperty);
			set
			{
				if (SaveChanges == value)
					return;
				SetValue(SaveChangesProperty, value);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// ObservableCollection does not override Equals, so this is reference equality.
		/// Reassigning the same instance returns early and does not rebuild its layer; edits inside
		/// the list arrive through CollectionChanged instead.
		/// </summary>
		public ObservableCollection<Position2D> ListaMarcacaoDePontos
        {
            get => (ObservableCollection<Position2D>) GetValue(ListaMarcacaoDePontosProperty);
            set
            {
                if (Equals(ListaMarcacaoDePontos, value))
                    return;
                SetValue(ListaMarcacaoDePontosProperty, value);
                OnPropertyChanged();
            }
        }

        public ObservableCollection<GeoPolyLine2D> ListaMarcacaoDePolilinhas
        {
            get => (ObservableCollection<GeoPolyLine2D>) GetValue(ListaMarcacaoDePolilinhasProperty);
            set
            {
                if (Equals(ListaMarcacaoDePolilinhas, value))
                    return;
                SetValue(ListaMarcacaoDePolilinhasProperty, value);
                OnPropertyChanged();
            }
        }

        public ObservableCollection<GeoPolygon2D> ListaMarcacaoDePoligonos
        {
            get => (ObservableCollection<GeoPolygon2D>) GetValue(ListaMarcacaoDePoligonosProperty);
            set
            {
                if (Equals(ListaMarcacaoDePoligonos, value))
                    return;
                SetValue(ListaMarcacaoDePoligonosProperty, value);
                OnPropertyChanged();
            }
        }

		public Position2D SelectedVehiclePosicaoGps
		{
			get => (Position2D)GetValue(SelectedVehiclePosicaoGpsProperty);
			set
			{
				if (EqualityComparer<Position2D>.Default.Equals(SelectedVehiclePosicaoGps, value))
					return;
				SetValue(SelectedVehiclePosicaoGpsProperty, value);
				OnPropertyChanged();
			}
        }
        public ArcDegree SelectedVehicleGpsHeading
        {
            get => (ArcDegree)GetValue(SelectedVehicleGpsHeadingProperty);
            set
            {
                if (SelectedVehicleGpsHeading == value)
                    return;
                SetValue(SelectedVehicleGpsHeadingProperty, value);
                OnPropertyChanged();
            }
        }

		/// <summary>
		/// Builds its own MapaComponent with SkiaSharp single-precision screen and image factories,
		/// and passes true to the base class as useOpenGl.
		/// </summary>
		public MapaShapeUI() : this(new MapaShape.MapaComponent(new SkiaSinglePrecisionScreenFactory(), new SkiaImageFactory()), true)
        {
		}

        /// <summary>
        /// Set once by the constructor. Layers, vehicles, images and modes all live in this object,
        /// and this view only forwards to it.
        /// </summary>
        public MapaComponent MapaComponent { get; }

        /// <summary>
        /// Lets a subclass supply its own component and OpenGL choice. The SizeChanged subscription
        /// keeps TelaWidth and TelaHeight on the component in step with the view's bounds.
        /// </summary>
        protected MapaShapeUI(MapaComponent mapaComponent, bool useOpenGl) : base(useOpenGl)
        {
            this.MapaComponent = mapaComponent;
            this.SizeChanged += OnSizeChanged;
        }
        /// <summary>
        /// The six Clear*Primitives wrappers pass the telemetria flag through unchanged to the
        /// component method of the same name.
        /// </summary>
        protected void ClearPontosPrimitives(bool telemetria) => MapaComponent.ClearPontosPrimitives(telemetria);

        protected void ClearPolyLinePrimitives(bool telemetria) => MapaComponent.ClearPolyLinePrimitives(telemetria);

        protected void ClearPolygonoPrimitives(bool telemetria) => MapaComponent.ClearPolygonoPrimitives(telemetria);

        protected void ClearPontosArrayPrimitives(bool telemetria) => MapaComponent.ClearPontosArrayPrimitives(telemetria);

        protected void ClearPolylinesArrayPrimitives(bool telemetria) => MapaComponent.ClearPolylinesArrayPrimitives(telemetria);

        protected void ClearPolygonArrayPrimitives(bool telemetria) => MapaComponent.ClearPolygonArrayPrimitives(telemetria);

        private void OnSizeChanged(object sender, EventArgs e)
        {
            // The handler is attached only to this view's own SizeChanged. Bounds are double, and
            // MapaComponent stores them as float.
            MapaComponent.TelaWidth = (float)Bounds.Width;
            MapaComponent.TelaHeight = (float)Bounds.Height;
        }
        
		/// <summary>
		/// Starts at -1 and rises by one on each AddVehicle, so after three adds it is 2, one less
		/// than the vehicles added since the last clear. ClearAllVehicles sets it back to -1.
		/// </summary>
		protected int CurrentVehiclesIndex
		{
			get => currentVehiclesIndex;
			set
			{
				if (currentVehiclesIndex == value)
					return;
				currentVehiclesIndex = value;
				OnPropertyChanged();
			}
		}

        /// <summary>
        /// Starts at -1 and rises by one whenever AddImage adds an image, and when AddBandeira,
        /// AddPontoA or AddPontoB add theirs for the first time. ClearAllImages resets it. The
        /// named methods store the raised value as that image's number.
        /// </summary>
        protected int CurrentImageIndex
        {
            get => currentImageIndex;
            set
            {
                if (currentImageIndex == value)
                    return;
                currentImageIndex = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Follows the same -1 start and change notification as the two counters above.
        /// </summary>
        protected int CurrentImplementIndex
        {
            get => currentImplementIndex;
            set
            {
                if (currentImplementIndex == value)
                    return;
                currentImplementIndex = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The base XamarinComponent reaches the map through this override, which returns the same
        /// MapaComponent the constructor stored.
        /// </summary>
        protected override Component BareComponent => MapaComponent;

        /// <summary>
        /// Hides the backing fields in debugger views so that only the notifying properties show
        /// up.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int currentVehiclesIndex = -1;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int currentImageIndex = -1;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int currentImplementIndex = -1;

        /// <summary>
        /// InvalidateDraw is called after centring; VistaAerea below makes no such call.
        /// </summary>
        public void Centralize()
        {
            this.MapaComponent.Centralize();
            this.MapaComponent.InvalidateDraw();
        }
        public void VistaAerea()
        {
            this.MapaComponent.VistaAerea();
        }

        /// <summary>
        /// The counter is raised after the component's add, so it tracks the number of vehicles
        /// added since the last clear, minus one.
        /// </summary>
        public void AddVehicle(float implementWidth, int numberOfSections)
        {
            this.MapaComponent.AddVehicle(implementWidth, numberOfSections);
            this.CurrentVehiclesIndex++;
        }

		/// <summary>
		/// Zoom steps are handled entirely by the component; this view keeps no zoom state apart
		/// from the ZoomValueDefault property.
		/// </summary>
		public void ZoomIn() => this.MapaComponent.ZoomIn();

		public void ZoomOut() =>  this.MapaComponent.ZoomOut();

		/// <summary>
		/// Primitives are cleared first, then vehicles through the virtual ClearAllVehicles, so a
		/// subclass override of that method also runs here.
		/// </summary>
		public void ClearAllPrimitivesAndVehicles()
		{
            this.MapaComponent.ClearAllPrimitives();
			this.ClearAllVehicles();
        }

        /// <summary>
        /// Perspective steps go straight to the component. The on/off state comes separately
        /// through the PerspectiveMode property.
        /// </summary>
        public void SetPerspectivePlus() => MapaComponent.SetPerspectivePlus();

        public void SetPerspectiveMinus() => MapaComponent.SetPerspectiveMinus();

        /// <summary>
        /// These four rotation wrappers pass their arguments through unchanged, including the
        /// default vehicleIndex of -1 on the compass variants.
        /// </summary>
        public void RotateVehicleNavigationModeOnAngleIncrement(double angleIncrement) => MapaComponent.RotateVehicleNavigationModeOnAngleIncrement(angleIncrement);

        public void RotateVehicleNavigationModeAbsoluteAngle(ArcDegree angle) => MapaComponent.RotateVehicleNavigationModeAbsoluteAngle(angle);

        public void RotateVehicleCompasAbsoluteAngle(ArcDegree angle, int vehicleIndex = -1) => MapaComponent.RotateVehicleCompasAbsoluteAngle(angle, vehicleIndex);

        public void RotateVehicleCompasAngleIncrement(ArcDegree angleIncrement, int vehicleIndex = -1) => MapaComponent.RotateVehicleCompasAngleIncrement(angleIncrement, vehicleIndex);

        /// <summary>
        /// This overload takes a Position2D and the direita flag; the Esquerda and Direita methods
        /// below take a Point2D and no flag.
        /// </summary>
        public void SetManobra(Metre size, Paint paint, Position2D point, ArcDegree angle, bool direita)
        {
            this.MapaComponent.SetManobra(size, paint, point, angle, direita);
        }

        public void SetManobraEsquerda(Metre size, Paint paint, Point2D point, ArcDegree angle)
		{
			this.MapaComponent.SetManobraEsquerda(size, paint, point, angle);
		}

		public void SetManobraDireita(Metre size, Paint paint, Point2D point, ArcDegree angle)
		{
			this.MapaComponent.SetManobraDireita(size, paint, point, angle);
		}

		/// <summary>
		/// An override has to call this base method, or CurrentVehiclesIndex is not reset and later
		/// adds count on from the old value.
		/// </summary>
		protected virtual void ClearAllVehicles() 
		{
			this.MapaComponent.ClearAllVehicles();
			this.CurrentVehiclesIndex = -1;
		}

		/// <summary>
		/// Several of these wrappers call component methods with different names: Pontos goes to
		/// ShowHideSpecificLayerPontual, PontosArray to ShowHideSpecificPontosArray, and
		/// PolylineArray to ShowHideSpecificColecaoPolylineArray.
		/// </summary>
		protected void ShowHideSpecificLayerPontos(int index, bool isVisible) => this.MapaComponent.ShowHideSpecificLayerPontual(index, isVisible);

        protected void ShowHideSpecificLayerPolyline(int index, bool isVisible) =>  this.MapaComponent.ShowHideSpecificLayerPolyline(index, isVisible);

        protected void ShowHideSpecificLayerPolygono(int index, bool isVisible) => this.MapaComponent.ShowHideSpecificLayerPolygono(index, isVisible);

        protected void ShowHideSpecificLayerPontosArray(int index, bool isVisible) => this.MapaComponent.ShowHideSpecificPontosArray(index, isVisible);

        protected void ShowHideSpecificLayerPolylineArray(int index, bool isVisible) => this.MapaComponent.ShowHideSpecificColecaoPolylineArray(index, isVisible);

        protected void ShowHideSpecificLayerPolygonResumido(int index, bool isVisible) => this.MapaComponent.ShowHideSpecificLayerPolygonResumido(index, isVisible);

        /// <summary>
        /// The index is passed through unchanged. PontosArray maps to
        /// ClearSpecificColecaoTelemetriaPontualArray, and PolylineArray maps to
        /// ClearSpecificColecaoTelemetriaIntermitenteArray.
        /// </summary>
        protected void ClearSpecificLayerPontos(int index) => this.MapaComponent.ClearSpecificLayerPontos(index);

        protected void ClearSpecificLayerPolyline(int index) => this.MapaComponent.ClearSpecificLayerPolyline(index);

        protected void ClearSpecificLayerPolygon(int index) => this.MapaComponent.ClearSpecificLayerPolygon(index);

        protected void ClearSpecificLayerPontosArray(int index) => this.MapaComponent.ClearSpecificColecaoTelemetriaPontualArray(index);

        protected void ClearSpecificLayerPolylineArray(int index) => this.MapaComponent.ClearSpecificColecaoTelemetriaIntermitenteArray(index);

        protected void ClearSpecificLayerPolygonResumido(int index) => this.MapaComponent.ClearSpecificLayerPolygonResumido(index);

        protected void ClearSpecificColecaoApontamentoAlarme(int index) => this.MapaComponent.ClearSpecificColecaoApontamentoAlarme(index);

        protected void ClearSpecificColecaoApontamentoAlarmeResumido(int index) => this.MapaComponent.ClearSpecificColecaoApontamentoAlarmeResumido(index);

        /// <summary>
        /// The Mutable clear and show/hide wrappers forward their index, and the visibility flag
        /// where there is one, to the component method of the same name.
        /// </summary>
        protected void ClearSpecificLayerPontosMutable(int index) => this.MapaComponent.ClearSpecificLayerPontosMutable(index);

        protected void ClearSpecificLayerPolylineMutable(int index) => this.MapaComponent.ClearSpecificLayerPolylineMutable(index);

        protected void ClearSpecificLayerPolygonMutable(int index) => this.MapaComponent.ClearSpecificLayerPolygonMutable(index);

        protected void ClearSpecificLayerPontosMutablePontos(int index) => this.MapaComponent.ClearSpecificLayerPontosMutablePontos(index);

        protected void ClearSpecificLayerPolylineMutablePolyline(int index) => this.MapaComponent.ClearSpecificLayerPolylineMutablePolyline(index);

        protected void ClearSpecificLayerPolygonMutablePolygon(int index) => this.MapaComponent.ClearSpecificLayerPolygonMutablePolygon(index);

        protected void ShowHideSpecificLayerPontualMutable(int index, bool isVisible) => this.MapaComponent.ShowHideSpecificLayerPontualMutable(index, isVisible);

        protected void ShowHideSpecificLayerPolylineMutable(int index, bool isVisible) => this.MapaComponent.ShowHideSpecificLayerPolylineMutable(index, isVisible);

        protected void ShowHideSpecificLayerPolygonoMutable(int index, bool isVisible) => this.MapaComponent.ShowHideSpecificLayerPolygonoMutable(index, isVisible);


        /// <summary>
        /// Resetting to -1 means the next image added is counted as 0.
        /// </summary>
        protected void ClearAllImages() 
        {
            MapaComponent.ClearAllImages();
            CurrentImageIndex = -1;
        }

        /// <summary>
        /// The first call adds the flag image and records the raised counter under "Bandeira". For
        /// example, if PontoA was added first as 0, the flag becomes 1. Every later call only moves
        /// image 1 to the new position.
        /// </summary>
        protected void AddBandeira(Position2D position2D)
        {
			if (!MapaComponent.ImageIndexDictionary.ContainsKey("Bandeira"))
			{
				MapaComponent.AddBandeira(position2D);
				CurrentImageIndex++;
				MapaComponent.ImageIndexDictionary.Add("Bandeira", CurrentImageIndex);
			}
			else
			{
                MapaComponent.SetSpecificImagePosition(position2D, MapaComponent.ImageIndexDictionary["Bandeira"]);
			}
        }

        /// <summary>
        /// Xamarin.Forms calls this after storing the value. The new position goes to AddPontoA,
        /// which adds or moves the PontoA image, and then PropertyChanged is raised for PontoA.
        /// </summary>
        private static void PontoAPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (!(bindable is MapaShapeUI xamarinMapView) || oldValue == newValue)
				return;
			xamarinMapView.AddPontoA((Position2D) newValue);
			xamarinMapView.OnPropertyChanged(nameof (PontoA));
		}
        
		/// <summary>
		/// Same flow as PontoA, using AddPontoB and the "PontoB" image.
		/// </summary>
		private static void PontoBPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (!(bindable is MapaShapeUI xamarinMapView) || oldValue == newValue)
				return;
			xamarinMapView.AddPontoB((Position2D) newValue);
			xamarinMapView.OnPropertyChanged(nameof (PontoB));
		}

		/// <summary>
		/// Raises PropertyChanged only; no component call follows.
		/// </summary>
		private static void LatitudeTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
            if (!(bindable is MapaShapeUI xamarinMapView) || oldValue == newValue)
                return;
            xamarinMapView.OnPropertyChanged(nameof(LatitudeText));
        }

		private static void LongitudeTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
            if (!(bindable is MapaShapeUI xamarinMapView) || oldValue == newValue)
                return;
            xamarinMapView.OnPropertyChanged(nameof(LongitudeText));
		}

        /// <summary>
        /// The boxed new value is unboxed as float and assigned to the component's
        /// BackgroundScaleX; the Y variant below does the same.
        /// </summary>
        private static void BackgroundScaleXPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is MapaShapeUI xamarinMapView) || oldValue == newValue)
                return;
            xamarinMapView.MapaComponent.BackgroundScaleX = (float)newValue;
            xamarinMapView.OnPropertyChanged(nameof(BackgroundScaleX));
        }

        private static void BackgroundScaleYPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is MapaShapeUI xamarinMapView) || oldValue == newValue)
                return;
            xamarinMapView.MapaComponent.BackgroundScaleY = (float)newValue;
            xamarinMapView.OnPropertyChanged(nameof(BackgroundScaleY));
        }
		/// <summary>
		/// The zoom value is stored on the component's ZoomValueDefault property; no zoom step is
		/// taken here.
		/// </summary>
		private static void ZoomValueDefaultPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (!(bindable is MapaShapeUI xamarinMapView) || oldValue == newValue)
				return;
            xamarinMapView.MapaComponent.ZoomValueDefault = (float)newValue;
			xamarinMapView.OnPropertyChanged(nameof (ZoomValueDefault));
		}

		/// <summary>
		/// The boolean is handed to SetInvalidateDrawBoolean before PropertyChanged is raised.
		/// </summary>
		private static void InvalidateDrawBooleanPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (!(bindable is MapaShapeUI xamarinMapView) || oldValue == newValue)
				return;
            xamarinMapView.MapaComponent.SetInvalidateDrawBoolean((bool)newValue);
			xamarinMapView.OnPropertyChanged(nameof (InvalidateDrawBoolean));
		}

		/// <summary>
		/// Changing this mode also changes which rotation later heading values use.
		/// </summary>
		private static void NavigationModePropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (!(bindable is MapaShapeUI xamarinMapView) || oldValue == newValue)
				return;
            xamarinMapView.MapaComponent.SetNavigationMode((bool)newValue);
			xamarinMapView.OnPropertyChanged(nameof (NavigationMode));
		}

		private static void PerspectiveModePropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (!(bindable is MapaShapeUI xamarinMapView) || oldValue == newValue)
				return;
            xamarinMapView.MapaComponent.SetPerspectiveMode((bool)newValue);
            xamarinMapView.OnPropertyChanged(nameof(PerspectiveMode));
        }

		/// <summary>
		/// Also reached from the EditShape setter when it forces EditLayer to false.
		/// </summary>
		private static void EditLayerPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (!(bindable is MapaShapeUI xamarinMapView) || oldValue == newValue)
				return;
            xamarinMapView.MapaComponent.SetEditLayerMode((bool)newValue);
			xamarinMapView.OnPropertyChanged(nameof (EditLayer));
		}

        /// <summary>
        /// Runs after any forced EditLayer change made in the EditShape setter.
        /// </summary>
        private static void EditShapePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is MapaShapeUI xamarinMapView) || oldValue == newValue)
                return;
            xamarinMapView.MapaComponent.SetEditShapeMode((bool)newValue);
            xamarinMapView.OnPropertyChanged(nameof(EditShape));
        }

		private static void EditPontosPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (!(bindable is MapaShapeUI xamarinMapView) || oldValue == newValue)
				return;
            xamarinMapView.MapaComponent.SetEditPontosMode((bool)newValue);
			xamarinMapView.OnPropertyChanged(nameof (EditPontos));
		}

		/// <summary>
		/// The flag is assigned to the component's property, not passed to a Set method.
		/// </summary>
		private static void SaveChangesPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (!(bindable is MapaShapeUI xamarinMapView) || oldValue == newValue)
				return;
            xamarinMapView.MapaComponent.SaveChanges = (bool)newValue;
            xamarinMapView.OnPropertyChanged(nameof(SaveChanges));
		}
        /// <summary>
        /// The new position goes to SetSelectedVehiclePosition before notification.
        /// </summary>
        private static void SelectedVehiclePosicaoGpsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is MapaShapeUI xamarinMapView) || oldValue == newValue)
                return;
            xamarinMapView.MapaComponent.SetSelectedVehiclePosition((Position2D)newValue);
            xamarinMapView.OnPropertyChanged(nameof(SelectedVehiclePosicaoGps));
        }

		private static void SelectedVehicleGpsHeadingPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
            if (!(bindable is MapaShapeUI xamarinMapView) || oldValue == newValue)
                return;

            // The branch uses the component's current NavigationMode. In navigation mode the
            // heading becomes an absolute navigation rotation; otherwise it becomes an absolute
            // compass rotation with the default vehicle index of -1.
            if (xamarinMapView.MapaComponent.NavigationMode)
            {
                xamarinMapView.RotateVehicleNavigationModeAbsoluteAngle((ArcDegree)newValue);
            }
            else
            {
                xamarinMapView.RotateVehicleCompasAbsoluteAngle((ArcDegree)newValue);
            }
            xamarinMapView.OnPropertyChanged(nameof(SelectedVehicleGpsHeading));
        }

        /// <summary>
        /// Unlike the other callbacks, this one does no oldValue/newValue check. Any reported
        /// change swaps the subscription and rebuilds or clears the layer.
        /// </summary>
        private static void ListaMarcacaoDePontosPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is MapaShapeUI xamarinMapView))
                return;
            
			// Detaching the old list first stops its later edits from rebuilding the layer, which
			// from now on belongs to the new list.
			if (oldValue is INotifyCollectionChanged oldCollection)
			{
				oldCollection.CollectionChanged -= xamarinMapView.ListaMarcacaoDePontos_CollectionChanged;
			}
            xamarinMapView.OnPropertyChanged(nameof(ListaMarcacaoDePontos));
			if (newValue is INotifyCollectionChanged newCollection)
			{
				newCollection.CollectionChanged += xamarinMapView.ListaMarcacaoDePontos_CollectionChanged;
			}

			// The getter already returns newValue at this point. So null means the list was
			// removed, and its layer is cleared at the stored number, which the field keeps.
			if (xamarinMapView.ListaMarcacaoDePontos == null)
			{
				xamarinMapView.ClearSpecificLayerPontos(xamarinMapView.listaMarcacaoDePontosIndex);
			}
            else
            {
                // A non-null assignment builds the list's layer without centring: a new one the
                // first time, whose number the field then takes from the counter as advanced by
                // CriarLayerPontosKdTree, and after that in place of the previous list's layer.
                // Later rebuilds and the null clear use that number.
                xamarinMapView.CriarLayerPontosKdTree(xamarinMapView.ListaMarcacaoDePontos, false, xamarinMapView.listaMarcacaoDePontosIndex);
                xamarinMapView.listaMarcacaoDePontosIndex = xamarinMapView.MapaComponent.CurrentLayerPontosIndex;
            }
            xamarinMapView.OnPropertyChanged(nameof(ListaMarcacaoDePontos));
        }

        /// <summary>
        /// Same flow as the points list, with CriarLayerPolyLineKdTree, ClearSpecificLayerPolyline
        /// and CurrentLayerPolylineIndex.
        /// </summary>
        private static void ListaMarcacaoDePolilinhasPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is MapaShapeUI xamarinMapView))
                return;
			if (oldValue is INotifyCollectionChanged oldCollection)
			{
				oldCollection.CollectionChanged -= xamarinMapView.ListaMarcacaoDePolilinhas_CollectionChanged;
			}
			xamarinMapView.OnPropertyChanged(nameof(ListaMarcacaoDePolilinhas));
			if (newValue is INotifyCollectionChanged newCollection)
			{
				newCollection.CollectionChanged += xamarinMapView.ListaMarcacaoDePolilinhas_CollectionChanged;
			}

			if (xamarinMapView.ListaMarcacaoDePolilinhas == null)
			{
				xamarinMapView.ClearSpecificLayerPolyline(xamarinMapView.listaMarcacaoDePolilinhasIndex);
			}
			else
            {
                xamarinMapView.CriarLayerPolyLineKdTree(xamarinMapView.ListaMarcacaoDePolilinhas, false, xamarinMapView.listaMarcacaoDePolilinhasIndex);
                // The field takes the polyline counter after the build; on the first build that is
                // the value CriarLayerPolyLineKdTree has just raised.
                xamarinMapView.listaMarcacaoDePolilinhasIndex = xamarinMapView.MapaComponent.CurrentLayerPolylineIndex;
            }
            xamarinMapView.OnPropertyChanged(nameof(ListaMarcacaoDePolilinhas));
        }

        /// <summary>
        /// Same flow as the points list, with CriarLayerPolygonosKdTree, ClearSpecificLayerPolygon
        /// and CurrentLayerPolygonIndex.
        /// </summary>
        private static void ListaMarcacaoDePoligonosPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is MapaShapeUI xamarinMapView))
                return;
			if (oldValue is INotifyCollectionChanged oldCollection)
			{
				oldCollection.CollectionChanged -= xamarinMapView.ListaMarcacaoDePoligonos_CollectionChanged;
			}
			xamarinMapView.OnPropertyChanged(nameof(ListaMarcacaoDePoligonos));
			if (newValue is INotifyCollectionChanged newCollection)
			{
				newCollection.CollectionChanged += xamarinMapView.ListaMarcacaoDePoligonos_CollectionChanged;
			}

			if (xamarinMapView.ListaMarcacaoDePoligonos == null)
			{
				xamarinMapView.ClearSpecificLayerPolygon(xamarinMapView.listaMarcacaoDePoligonosIndex);
			}
            else
            {
                xamarinMapView.CriarLayerPolygonosKdTree(xamarinMapView.ListaMarcacaoDePoligonos, false, xamarinMapView.listaMarcacaoDePoligonosIndex);
                // The field takes the polygon counter after the build; on the first build that is
                // the value CriarLayerPolygonosKdTree has just raised.
                xamarinMapView.listaMarcacaoDePoligonosIndex = xamarinMapView.MapaComponent.CurrentLayerPolygonIndex;
            }
            xamarinMapView.OnPropertyChanged(nameof(ListaMarcacaoDePoligonos));
        }

        /// <summary>
        /// The event arguments are ignored, so any add, remove, replace, move or reset rebuilds the
        /// whole layer from the current list without centring. The stored number is non-negative by
        /// then, so the layer counter does not move.
        /// </summary>
        private void ListaMarcacaoDePontos_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (ListaMarcacaoDePontos == null)
                return;
            CriarLayerPontosKdTree(ListaMarcacaoDePontos, false, listaMarcacaoDePontosIndex);
        }

        /// <summary>
        /// Same whole-layer rebuild for the polyline list on any collection change.
        /// </summary>
        private void ListaMarcacaoDePolilinhas_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (ListaMarcacaoDePolilinhas == null)
                return;
            CriarLayerPolyLineKdTree(ListaMarcacaoDePolilinhas, false, listaMarcacaoDePolilinhasIndex);

        }

        /// <summary>
        /// Same whole-layer rebuild for the polygon list on any collection change.
        /// </summary>
        private void ListaMarcacaoDePoligonos_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (ListaMarcacaoDePoligonos == null)
                return;
            CriarLayerPolygonosKdTree(ListaMarcacaoDePoligonos, false, listaMarcacaoDePoligonosIndex);
        }
        
        /// <summary>
        /// Passes one Sensors entry per point. Enumerable.Repeat yields the same instance each
        /// time, so every entry shares one Sensors built from a one-element float array. The legend
        /// comes from ExampleLegenda1, and 0 is passed as given. An empty list gives an empty
        /// sensor collection. A null list would throw at points.Count, which is why callers check
        /// for null first.
        /// </summary>
        private void CriarLayerPontosKdTree(Collection<Position2D> points, bool centralize = true, int layerIndex = -1)
            {
                MapaComponent.CriarLayerShapePontosKdTree(points,
                    new Collection<Presentation.View.Components.Relatorio.Sensors>(Enumerable
                        .Repeat(new Presentation.View.Components.Relatorio.Sensors(new float[1]), points.Count).ToArray()),
                    Presentation.View.Components.Relatorio.Strategies.LegendaAscendingCustomStrategy.ExampleLegenda1(),
                    0, centralize, layerIndex);
                // A non-negative layerIndex rebuilds an existing layer, so the counter stays put.
                // With the default -1 a new layer is made and CurrentLayerPontosIndex rises by
                // one, for example from 4 to 5.
                if (layerIndex >= 0)
                    return;
                MapaComponent.CurrentLayerPontosIndex++;
            }

            /// <summary>
            /// Same construction as the points helper, with one shared Sensors per polyline and the
            /// ExampleLegenda0 legend. CurrentLayerPolylineIndex is raised only when no layer
            /// number is given.
            /// </summary>
            private void CriarLayerPolyLineKdTree(Collection<GeoPolyLine2D> geoPolyline, bool centralize = true, int layerIndex = -1)
            {
                MapaComponent.CriarLayerShapePolyLineKdTree(geoPolyline,
                    new Collection<Presentation.View.Components.Relatorio.Sensors>(Enumerable
                        .Repeat(new Presentation.View.Components.Relatorio.Sensors(new float[1]), geoPolyline.Count).ToArray()),
                    Presentation.View.Components.Relatorio.Strategies.LegendaAscendingCustomStrategy.ExampleLegenda0(),
                    0, centralize, layerIndex);
                if (layerIndex >= 0)
                    return;
                MapaComponent.CurrentLayerPolylineIndex++;
            }

            /// <summary>
            /// Same construction again, with one shared Sensors per polygon and the ExampleLegenda2
            /// legend. CurrentLayerPolygonIndex is raised only when layerIndex is negative.
            /// </summary>
            private void CriarLayerPolygonosKdTree(Collection<GeoPolygon2D> geoPoly, bool centralize = true, int layerIndex = -1)
            {
                MapaComponent.CriarLayerShapePolygonosKdTree(geoPoly,
                    new Collection<Presentation.View.Components.Relatorio.Sensors>(Enumerable
                        .Repeat(new Presentation.View.Components.Relatorio.Sensors(new float[1]), geoPoly.Count).ToArray()),
                    Presentation.View.Components.Relatorio.Strategies.LegendaAscendingCustomStrategy.ExampleLegenda2(),
                    0, centralize, layerIndex);
                if (layerIndex >= 0)
                    return;
                MapaComponent.CurrentLayerPolygonIndex++;
            }

        /// <summary>
        /// The icon wrappers forward the IconInformation, or nothing for the clear, straight to the
        /// component.
        /// </summary>
        private void CreateIcon(Presentation.View.Components.Graficos.IconInformation icon) => MapaComponent.CreateIcon(icon);

        private void RemoveIcon(Presentation.View.Components.Graficos.IconInformation icon) => MapaComponent.RemoveIcon(icon);

        private void ClearIcons() => MapaComponent.ClearIcons();

        /// <summary>
        /// The counter is raised after the add, as with the named images, but no name is recorded.
        /// A later call therefore always adds another image and never moves this one.
        /// </summary>
        private void AddImage(Position2D position2D, ImageWrapper image, Rectangle2D rectangle)
        {
            MapaComponent.AddImage(position2D, image, rectangle);
            CurrentImageIndex++;
        }

        /// <summary>
        /// The first call adds the image and stores the raised counter under "PontoA"; from -1 that
        /// gives 0. Every later call finds the key and only moves image 0 through
        /// SetSpecificImagePosition.
        /// </summary>
        private void AddPontoA(Position2D position2D)
        {
            if (!MapaComponent.ImageIndexDictionary.ContainsKey("PontoA"))
            {
                MapaComponent.AddPontoA(position2D);
                CurrentImageIndex++;
                MapaComponent.ImageIndexDictionary.Add("PontoA", CurrentImageIndex);
            }
            else
            {
                MapaComponent.SetSpecificImagePosition(position2D, MapaComponent.ImageIndexDictionary["PontoA"]);
            }
        }

        /// <summary>
        /// Same as AddPontoA under the key "PontoB". If PontoA was added first as 0, PontoB is
        /// recorded as 1, and later positions move image 1.
        /// </summary>
        private void AddPontoB(Position2D position2D)
        {
            if (!MapaComponent.ImageIndexDictionary.ContainsKey("PontoB"))
            {
                MapaComponent.AddPontoB(position2D);
                CurrentImageIndex++;
                MapaComponent.ImageIndexDictionary.Add("PontoB", CurrentImageIndex);
            }
            else
            {
                MapaComponent.SetSpecificImagePosition(position2D, MapaComponent.ImageIndexDictionary["PontoB"]);
            }
        }
    }
}
