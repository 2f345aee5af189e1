/*
 * Wraps a WorkManagement drawing component in a Xamarin.Forms control whose bindable properties
 * mirror the worker's settings. Each scalar property has a static change callback that copies the
 * new value into WorkManagement.Worker. The three collection properties instead move their
 * subscriptions from the old collection to the new one and reload the worker's lists from a
 * snapshot. Redraw decisions follow from the names the worker and its items raise, which the
 * partial class's Application_PropertyChanged handles.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Solribex.Drawing.Presentation;
using Solribex.Drawing.Presentation.XF;
using Xamarin.Forms;
using Solribex.Presentation.View.Components.GeoWorker.Types;
using Solribex.Presentation.View.Components.GeoWorker.WorkerSettings;
using Color = Solribex.Mathematics.Model.Drawing.Color;
using Solribex.Presentation.View.Components.GeoWorker;
using Solribex.Presentation.View.XamarinForms;
using Solribex.Drawing.Engine.SkiaSharp.Screens.DoublePrecision;
using Solribex.Drawing.Engine.SkiaSharp;

namespace Solribex.Presentation.View.Components.XamarinForms
{
    public partial class WorkerManagementUI : XamarinComponent
    {
        #region Properties
        /// <summary>
        /// A value that fails the callback's "is CameraView" test, such as null, never reaches the
        /// worker.
        /// </summary>
        public static readonly BindableProperty CameraViewProperty = BindableProperty.Create(propertyName: nameof(CameraView), returnType: typeof(CameraView), declaringType: typeof(WorkerManagementUI), defaultValue: default(CameraView), propertyChanged: CameraViewPropertyChanged);
        /// <summary>
        /// A default value made with new is one shared instance, so the constructor gives each
        /// control a collection of its own.
        /// </summary>
        public static readonly BindableProperty ControllersProperty = BindableProperty.Create(propertyName: nameof(Controllers), returnType: typeof(ObservableCollection<DeviceController>), declaringType: typeof(WorkerManagementUI), defaultValue: new ObservableCollection<DeviceController>(), propertyChanged: ControllersPropertyChanged);
        /// <summary>
        /// Like every scalar property below, this one is paired with its callback through the
        /// propertyChanged argument. That callback copies the value onto the worker member of the
        /// same name.
        /// </summary>
        public static readonly BindableProperty DeviceWorkingApplyingDefaultColorProperty = BindableProperty.Create(propertyName: nameof(DeviceWorkingApplyingDefaultColor), returnType: typeof(Color), declaringType: typeof(WorkerManagementUI), defaultValue: default(Color), propertyChanged: DeviceWorkingApplyingDefaultColorPropertyChanged);
        /// <summary>
        /// Heights and widths are plain doubles on which this control imposes no unit and no range.
        /// </summary>
        public static readonly BindableProperty DeviceWorkingApplyingDefaultHeightProperty = BindableProperty.Create(propertyName: nameof(DeviceWorkingApplyingDefaultHeight), returnType: typeof(double), declaringType: typeof(WorkerManagementUI), defaultValue: default(double), propertyChanged: DeviceWorkingApplyingDefaultHeightPropertyChanged);
        /// <summary>
        /// Sections is an int whose default is 0. Assigning 0 first is dropped by the setter's
        /// guard, so no callback fires and the worker keeps the value it already had.
        /// </summary>
        public static readonly BindableProperty DeviceWorkingApplyingDefaultSectionsProperty = BindableProperty.Create(propertyName: nameof(DeviceWorkingApplyingDefaultSections), returnType: typeof(int), declaringType: typeof(WorkerManagementUI), defaultValue: default(int), propertyChanged: DeviceWorkingApplyingDefaultSectionsPropertyChanged);
        /// <summary>
        /// The name DeviceWorkingApplyingDefaultWidtht appears in nameof, in the callback, in the
        /// worker member and in the case in Application_PropertyChanged, so a rename has to touch
        /// all of them at once.
        /// </summary>
        public static readonly BindableProperty DeviceWorkingApplyingDefaultWidthtProperty = BindableProperty.Create(propertyName: nameof(DeviceWorkingApplyingDefaultWidtht), returnType: typeof(double), declaringType: typeof(WorkerManagementUI), defaultValue: default(double), propertyChanged: DeviceWorkingApplyingDefaultWidthtPropertyChanged);
        public static readonly BindableProperty DeviceWorkingApplyingDefaultWorkColorProperty = BindableProperty.Create(propertyName: nameof(DeviceWorkingApplyingDefaultWorkColor), returnType: typeof(Color), declaringType: typeof(WorkerManagementUI), defaultValue: default(Color), propertyChanged: DeviceWorkingApplyingDefaultWorkColorPropertyChanged);
        /// <summary>
        /// DeviceWorkingDefaultHeight and DeviceWorkingDefaultWidth are separate from the Applying
        /// pair above. Each has its own callback and worker member, so changing one leaves the
        /// other as it was.
        /// </summary>
        public static readonly BindableProperty DeviceWorkingDefaultHeightProperty = BindableProperty.Create(propertyName: nameof(DeviceWorkingDefaultHeight), returnType: typeof(double), declaringType: typeof(WorkerManagementUI), defaultValue: default(double), propertyChanged: DeviceWorkingDefaultHeightPropertyChanged);
        public static readonly BindableProperty DeviceWorkingDefaultWidthProperty = BindableProperty.Create(propertyName: nameof(DeviceWorkingDefaultWidth), returnType: typeof(double), declaringType: typeof(WorkerManagementUI), defaultValue: default(double), propertyChanged: DeviceWorkingDefaultWidthPropertyChanged);
        /// <summary>
        /// Unlike Controllers, DeviceWorkings defaults to null. Until a collection is assigned, the
        /// control passes no DeviceWorking items to the worker and DeviceWorkings_CollectionChanged
        /// is not hooked.
        /// </summary>
        public static readonly BindableProperty DeviceWorkingsProperty = BindableProperty.Create(propertyName: nameof(DeviceWorkings), returnType: typeof(ObservableCollection<DeviceWorking>), declaringType: typeof(WorkerManagementUI), defaultValue: default(ObservableCollection<DeviceWorking>), propertyChanged: DeviceWorkingsPropertyChanged);
        /// <summary>
        /// DrawShapeEdges and DrawSquareGrid default to false, and their names lead only to
        /// TryRedraw, so toggling them never recomposes the drawing.
        /// </summary>
        public static readonly BindableProperty DrawShapeEdgesProperty = BindableProperty.Create(propertyName: nameof(DrawShapeEdges), returnType: typeof(bool), declaringType: typeof(WorkerManagementUI), defaultValue: default(bool), propertyChanged: DrawShapeEdgesPropertyChanged);
        public static readonly BindableProperty DrawSquareGridProperty = BindableProperty.Create(propertyName: nameof(DrawSquareGrid), returnType: typeof(bool), declaringType: typeof(WorkerManagementUI), defaultValue: default(bool), propertyChanged: DrawSquareGridPropertyChanged);
        public static readonly BindableProperty JoystickPositionProperty = BindableProperty.Create(propertyName: nameof(JoystickPosition), returnType: typeof(JoystickPosition), declaringType: typeof(WorkerManagementUI), defaultValue: default(JoystickPosition), propertyChanged: JoystickPositionPropertyChanged);
        public static readonly BindableProperty PerspectiveIncrementProperty = BindableProperty.Create(propertyName: nameof(PerspectiveIncrement), returnType: typeof(double), declaringType: typeof(WorkerManagementUI), defaultValue: default(double), propertyChanged: PerspectiveIncrementPropertyChanged);
        public static readonly BindableProperty PerspectiveValueProperty = BindableProperty.Create(propertyName: nameof(PerspectiveValue), returnType: typeof(double), declaringType: typeof(WorkerManagementUI), defaultValue: default(double), propertyChanged: PerspectiveValuePropertyChanged);
        public static readonly BindableProperty PerspectiveValueMaxProperty = BindableProperty.Create(propertyName: nameof(PerspectiveValueMax), returnType: typeof(double), declaringType: typeof(WorkerManagementUI), defaultValue: default(double), propertyChanged: PerspectiveValueMaxPropertyChanged);
        public static readonly BindableProperty PerspectiveValueMinProperty = BindableProperty.Create(propertyName: nameof(PerspectiveValueMin), returnType: typeof(double), declaringType: typeof(WorkerManagementUI), defaultValue: default(double), propertyChanged: PerspectiveValueMinPropertyChanged);
        public static readonly BindableProperty PointsToRecoverVisibleEdgesProperty = BindableProperty.Create(propertyName: nameof(PointsToRecoverVisibleEdges), returnType: typeof(int), declaringType: typeof(WorkerManagementUI), defaultValue: default(int), propertyChanged: PointsToRecoverVisibleEdgesPropertyChanged);
        public static readonly BindableProperty SectionDefaultActiveColorProperty = BindableProperty.Create(propertyName: nameof(SectionDefaultActiveColor), returnType: typeof(Color), declaringType: typeof(WorkerManagementUI), defaultValue: default(Color), propertyChanged: SectionActiveDefaultColorPropertyChanged);
        public static readonly BindableProperty SectionDefaultHeightProperty = BindableProperty.Create(propertyName: nameof(SectionDefaultHeight), returnType: typeof(double), declaringType: typeof(WorkerManagementUI), defaultValue: default(double), propertyChanged: SectionDefaultHeightPropertyChanged);
        public static readonly BindableProperty SectionDefaultInactiveColorProperty = BindableProperty.Create(propertyName: nameof(SectionDefaultInactiveColor), returnType: typeof(Color), declaringType: typeof(WorkerManagementUI), defaultValue: default(Color), propertyChanged: SectionInactiveDefaultColorPropertyChanged);
        public static readonly BindableProperty SectionDefaultVerticalOffsetProperty = BindableProperty.Create(propertyName: nameof(SectionDefaultVerticalOffset), returnType: typeof(double), declaringType: typeof(WorkerManagementUI), defaultValue: default(double), propertyChanged: SectionDefaultVerticalOffsetPropertyChanged);
        public static readonly BindableProperty SectionDefaultWidthProperty = BindableProperty.Create(propertyName: nameof(SectionDefaultWidth), returnType: typeof(double), declaringType: typeof(WorkerManagementUI), defaultValue: default(double), propertyChanged: SectionDefaultWidthPropertyChanged);
        public static readonly BindableProperty SectionDefaultWorkColorProperty = BindableProperty.Create(propertyName: nameof(SectionDefaultWorkColor), returnType: typeof(Color), declaringType: typeof(WorkerManagementUI), defaultValue: default(Color), propertyChanged: SectionDefaultWorkColorPropertyChanged);
        public static readonly BindableProperty SectionShowManagementBarProperty = BindableProperty.Create(propertyName: nameof(SectionShowManagementBar), returnType: typeof(bool), declaringType: typeof(WorkerManagementUI), defaultValue: default(bool), propertyChanged: SectionShowManagementBarPropertyChanged);
        /// <summary>
        /// Shapes also defaults to null, and its first assignment is what hooks
        /// Shapes_CollectionChanged.
        /// </summary>
        public static readonly BindableProperty ShapesProperty = BindableProperty.Create(propertyName: nameof(Shapes), returnType: typeof(ObservableCollection<ShapeGraph>), declaringType: typeof(WorkerManagementUI), defaultValue: default(ObservableCollection<ShapeGraph>), propertyChanged: ShapesPropertyChanged);
        public static readonly BindableProperty SelectedVehicleProperty = BindableProperty.Create(propertyName: nameof(SelectedVehicle), returnType: typeof(DeviceWorking), declaringType: typeof(WorkerManagementUI), defaultValue: default(DeviceWorking), propertyChanged: SelectedVehiclePropertyChanged);
        /// <summary>
        /// Turning ShowDeviceWorkings off does not unhook or remove any DeviceWorking item; its
        /// name leads only to a redraw.
        /// </summary>
        public static readonly BindableProperty ShowDeviceWorkingsProperty = BindableProperty.Create(propertyName: nameof(ShowDeviceWorkings), returnType: typeof(bool), declaringType: typeof(WorkerManagementUI), defaultValue: default(bool), propertyChanged: ShowDeviceWorkingsPropertyChanged);
        /// <summary>
        /// ShowAlarm, ShowAlarmSummarized and the six ShowTelemetry flags below are forwarded to
        /// the worker like the other properties. Application_PropertyChanged has no case for these
        /// names, though, so a notification carrying one of them causes no redraw from that
        /// handler.
        /// </summary>
        public static readonly BindableProperty ShowAlarmProperty = BindableProperty.Create(propertyName: nameof(ShowAlarm), returnType: typeof(bool), declaringType: typeof(WorkerManagementUI), defaultValue: default(bool), propertyChanged: ShowAlarmPropertyChanged);
        public static readonly BindableProperty ShowAlarmSummarizedProperty = BindableProperty.Create(propertyName: nameof(ShowAlarmSummarized), returnType: typeof(bool), declaringType: typeof(WorkerManagementUI), defaultValue: default(bool), propertyChanged: ShowAlarmSummarizedPropertyChanged);
        public static readonly BindableProperty ShowShapeListProperty = BindableProperty.Create(propertyName: nameof(ShowShapeList), returnType: typeof(bool), declaringType: typeof(WorkerManagementUI), defaultValue: default(bool), propertyChanged: ShowShapeListPropertyChanged);
        public static readonly BindableProperty ShowViewOptionsProperty = BindableProperty.Create(propertyName: nameof(ShowViewOptions), returnType: typeof(bool), declaringType: typeof(WorkerManagementUI), defaultValue: default(bool), propertyChanged: ShowViewOptionsPropertyChanged);
        public static readonly BindableProperty ShowTelemetryContinuosProperty = BindableProperty.Create(propertyName: nameof(ShowTelemetryContinuos), returnType: typeof(bool), declaringType: typeof(WorkerManagementUI), defaultValue: default(bool), propertyChanged: ShowTelemetryContinuosPropertyChanged);
        public static readonly BindableProperty ShowTelemetryIntemittentProperty = BindableProperty.Create(propertyName: nameof(ShowTelemetryIntemittent), returnType: typeof(bool), declaringType: typeof(WorkerManagementUI), defaultValue: default(bool), propertyChanged: ShowTelemetryIntemittentPropertyChanged);
        public static readonly BindableProperty ShowTelemetryPontualProperty = BindableProperty.Create(propertyName: nameof(ShowTelemetryPontual), returnType: typeof(bool), declaringType: typeof(WorkerManagementUI), defaultValue: default(bool), propertyChanged: ShowTelemetryPontualPropertyChanged);
        public static readonly BindableProperty ShowTelemetryContinuosSummarizedProperty = BindableProperty.Create(propertyName: nameof(ShowTelemetryContinuosSummarized), returnType: typeof(bool), declaringType: typeof(WorkerManagementUI), defaultValue: default(bool), propertyChanged: ShowTelemetryContinuosSummarizedPropertyChanged);
        public static readonly BindableProperty ShowTelemetryIntemittentSummarizedProperty = BindableProperty.Create(propertyName: nameof(ShowTelemetryIntemittentSummarized), returnType: typeof(bool), declaringType: typeof(WorkerManagementUI), defaultValue: default(bool), propertyChanged: ShowTelemetryIntemittentSummarizedPropertyChanged);
        public static readonly BindableProperty ShowTelemetryPontualSummarizedProperty = BindableProperty.Create(propertyName: nameof(ShowTelemetryPontualSummarized), returnType: typeof(bool), declaringType: typeof(WorkerManagementUI), defaultValue: default(bool), propertyChanged: ShowTelemetryPontualSummarizedPropertyChanged);
        /// <summary>
        /// SimulationType is one of the names for which Application_PropertyChanged calls
        /// ComposeDrawing before redrawing.
        /// </summary>
        public static readonly BindableProperty SimulationTypeProperty = BindableProperty.Create(propertyName: nameof(SimulationType), returnType: typeof(SimulationType), declaringType: typeof(WorkerManagementUI), defaultValue: default(SimulationType), propertyChanged: SimulationTypePropertyChanged);
        /// <summary>
        /// ViewHeight and ViewWidth default to 0, so the worker gets real dimensions only once a
        /// different value is assigned. Their names make Application_PropertyChanged call
        /// CalculateZoom.
        /// </summary>
        public static readonly BindableProperty ViewHeightProperty = BindableProperty.Create(propertyName: nameof(ViewHeight), returnType: typeof(double), declaringType: typeof(WorkerManagementUI), defaultValue: default(double), propertyChanged: ViewHeightPropertyChanged);
        /// <summary>
        /// ViewMode makes Application_PropertyChanged call SetPerspective, just as the perspective
        /// values do.
        /// </summary>
        public static readonly BindableProperty ViewModeProperty = BindableProperty.Create(propertyName: nameof(ViewMode), returnType: typeof(ViewMode), declaringType: typeof(WorkerManagementUI), defaultValue: default(ViewMode), propertyChanged: ViewModePropertyChanged);
        public static readonly BindableProperty ViewOptionsPositionProperty = BindableProperty.Create(propertyName: nameof(ViewOptionsPosition), returnType: typeof(ViewOptionsPosition), declaringType: typeof(WorkerManagementUI), defaultValue: default(ViewOptionsPosition), propertyChanged: ViewOptionsPositionPropertyChanged);
        public static readonly BindableProperty ViewWidthProperty = BindableProperty.Create(propertyName: nameof(ViewWidth), returnType: typeof(double), declaringType: typeof(WorkerManagementUI), defaultValue: default(double), propertyChanged: ViewWidthPropertyChanged);
        /// <summary>
        /// Zoom and both of its limits default to 0.
        /// </summary>
        public static readonly BindableProperty ZoomProperty = BindableProperty.Create(propertyName: nameof(Zoom), returnType: typeof(double), declaringType: typeof(WorkerManagementUI), defaultValue: default(double), propertyChanged: ZoomPropertyChanged);
        public static readonly BindableProperty ZoomInMaxProperty = BindableProperty.Create(propertyName: nameof(ZoomInMax), returnType: typeof(double), declaringType: typeof(WorkerManagementUI), defaultValue: default(double), propertyChanged: ZoomInMaxPropertyChanged);
        public static readonly BindableProperty ZoomOutMaxProperty = BindableProperty.Create(propertyName: nameof(ZoomOutMax), returnType: typeof(double), declaringType: typeof(WorkerManagementUI), defaultValue: default(double), propertyChanged: ZoomOutMaxPropertyChanged);
        #endregion
        /// <summary>
        /// Creates the WorkManagement component from a screen factory, an image factory and a
        /// shape-file dialog. It then gives the control its own Controllers collection and fixed
        /// display settings.
        /// </summary>
        public WorkerManagementUI() : base(true)
        {
            // WorkManagement is assigned first for two reasons. Its callback subscribes the
            // control to the new worker, and the Controllers callback on the next line hooks the
            // collection only when WorkManagement is not null. Swapping these two lines would
            // leave the Controllers collection unhooked, so controllers added later would never
            // reach the worker.
            WorkManagement = new WorkManagement(new SkiaDoublePrecisionScreenFactory(), new SkiaImageFactory(), new XamarinFormsOpenShapeFileDialog());
            // This replaces the one shared default collection of ControllersProperty. The callback
            // receives that default as its old value, detaches from it and clears the worker's
            // controllers, then hooks this new, empty collection.
            Controllers = new ObservableCollection<DeviceController>();
            // KeepAspectRatio and BackgroundColor are not declared in this class and are not
            // forwarded to the worker. The background is set from fixed RGB components.
            this.KeepAspectRatio = true;
            this.BackgroundColor = Xamarin.Forms.Color.FromRgb(68, 165, 44);
        }
        #region Propriedades
        /// <summary>
        /// Each CLR property follows one pattern. It returns early when the value is unchanged,
        /// stores the value with SetValue (which runs the registered callback), then raises
        /// PropertyChanged under its own name through the caller-name default.
        /// </summary>
        public CameraView CameraView
        {
            get => (CameraView)GetValue(CameraViewProperty);
            set
            {
                if (this.CameraView == value) return;
                // SetValue runs CameraViewPropertyChanged before it returns, so the worker already
                // holds the new view when OnPropertyChanged below is raised.
                base.SetValue(CameraViewProperty, value);
                OnPropertyChanged();
            }
        }
        public ObservableCollection<DeviceController> Controllers
        {
            get => (ObservableCollection<DeviceController>)GetValue(ControllersProperty);
            set
            {
                // ObservableCollection keeps reference Equals. A second collection with the same
                // items therefore still counts as a change, and the callback performs a full
                // unhook and reload.
                if (object.Equals(this.Controllers, value)) return;
                base.SetValue(ControllersProperty, value);
                OnPropertyChanged();
            }
        }
        public Color DeviceWorkingApplyingDefaultColor
        {
            get => (Color)GetValue(DeviceWorkingApplyingDefaultColorProperty);
            set
            {
                if (this.DeviceWorkingApplyingDefaultColor == value) return;
                base.SetValue(DeviceWorkingApplyingDefaultColorProperty, value);
                OnPropertyChanged();
            }
        }
        public double DeviceWorkingApplyingDefaultHeight
        {
            get => (double)GetValue(DeviceWorkingApplyingDefaultHeightProperty);
            set
            {
                // The == guard on a double lets NaN through on every assignment, since NaN never
                // equals itself. Repeated NaN values therefore reach SetValue and raise
                // PropertyChanged each time.
                if (this.DeviceWorkingApplyingDefaultHeight == value) return;
                base.SetValue(DeviceWorkingApplyingDefaultHeightProperty, value);
                OnPropertyChanged();
            }
        }
        public int DeviceWorkingApplyingDefaultSections
        {
            get => (int)GetValue(DeviceWorkingApplyingDefaultSectionsProperty);
            set
            {
                if (this.DeviceWorkingApplyingDefaultSections == value) return;
                base.SetValue(DeviceWorkingApplyingDefaultSectionsProperty, value);
                OnPropertyChanged();
            }
        }
        public double DeviceWorkingApplyingDefaultWidtht
        {
            get => (double)GetValue(DeviceWorkingApplyingDefaultWidthtProperty);
            set
            {
                if (this.DeviceWorkingApplyingDefaultWidtht == value) return;
                base.SetValue(DeviceWorkingApplyingDefaultWidthtProperty, value);
                OnPropertyChanged();
            }
        }
        public Color DeviceWorkingApplyingDefaultWorkColor
        {
            get => (Color)GetValue(DeviceWorkingApplyingDefaultWorkColorProperty);
            set
            {
                if (this.DeviceWorkingApplyingDefaultWorkColor == value) return;
                base.SetValue(DeviceWorkingApplyingDefaultWorkColorProperty, value);
                OnPropertyChanged();
            }
        }
        public double DeviceWorkingDefaultHeight
        {
            get => (double)GetValue(DeviceWorkingDefaultHeightProperty);
            set
            {
                if (this.DeviceWorkingDefaultHeight == value) return;
                base.SetValue(DeviceWorkingDefaultHeightProperty, value);
                OnPropertyChanged();
            }
        }
        public double DeviceWorkingDefaultWidth
        {
            get => (double)GetValue(DeviceWorkingDefaultWidthProperty);
            set
            {
                if (this.DeviceWorkingDefaultWidth == value) return;
                base.SetValue(DeviceWorkingDefaultWidthProperty, value);
                OnPropertyChanged();
            }
        }
        public ObservableCollection<DeviceWorking> DeviceWorkings
        {
            get => (ObservableCollection<DeviceWorking>)GetValue(DeviceWorkingsProperty);
            set
            {
                // Assigning null after a collection makes the callback detach and clear the
                // worker's DeviceWorkings and hook nothing new.
                if (object.Equals(this.DeviceWorkings, value)) return;
                base.SetValue(DeviceWorkingsProperty, value);
                OnPropertyChanged();
            }
        }
        public bool DrawShapeEdges
        {
            get => (bool)GetValue(DrawShapeEdgesProperty);
            set
            {
                if (this.DrawShapeEdges == value) return;
                base.SetValue(DrawShapeEdgesProperty, value);
                OnPropertyChanged();
            }
        }
        public bool DrawSquareGrid
        {
            get => (bool)GetValue(DrawSquareGridProperty);
            set
            {
                if (this.DrawSquareGrid == value) return;
                base.SetValue(DrawSquareGridProperty, value);
                OnPropertyChanged();
            }
        }
        public JoystickPosition JoystickPosition
        {
            get => (JoystickPosition)GetValue(JoystickPositionProperty);
            set
            {
                if (this.JoystickPosition == value) return;
                base.SetValue(JoystickPositionProperty, value);
                OnPropertyChanged();
            }
        }
        public double PerspectiveIncrement
        {
            get => (double)GetValue(PerspectiveIncrementProperty);
            set
            {
                if (this.PerspectiveIncrement == value) return;
                base.SetValue(PerspectiveIncrementProperty, value);
                OnPropertyChanged();
            }
        }
        public double PerspectiveValue
        {
            get => (double)GetValue(PerspectiveValueProperty);
            set
            {
                if (this.PerspectiveValue == value) return;
                base.SetValue(PerspectiveValueProperty, value);
                OnPropertyChanged();
            }
        }
        public double PerspectiveValueMax
        {
            get => (double)GetValue(PerspectiveValueMaxProperty);
            set
            {
                if (this.PerspectiveValueMax == value) return;
                base.SetValue(PerspectiveValueMaxProperty, value);
                OnPropertyChanged();
            }
        }
        public double PerspectiveValueMin
        {
            get => (double)GetValue(PerspectiveValueMinProperty);
            set
            {
                if (this.PerspectiveValueMin == value) return;
                base.SetValue(PerspectiveValueMinProperty, value);
                OnPropertyChanged();
            }
        }
        public int PointsToRecoverVisibleEdges
        {
            get => (int)GetValue(PointsToRecoverVisibleEdgesProperty);
            set
            {
                if (this.PointsToRecoverVisibleEdges == value) return;
                base.SetValue(PointsToRecoverVisibleEdgesProperty, value);
                OnPropertyChanged();
            }
        }
        public Color SectionDefaultActiveColor
        {
            get => (Color)GetValue(SectionDefaultActiveColorProperty);
            set
            {
                if (this.SectionDefaultActiveColor == value) return;
                base.SetValue(SectionDefaultActiveColorProperty, value);
                OnPropertyChanged();
            }
        }
        public double SectionDefaultHeight
        {
            get => (double)GetValue(SectionDefaultHeightProperty);
            set
            {
                if (this.SectionDefaultHeight == value) return;
                base.SetValue(SectionDefaultHeightProperty, value);
                OnPropertyChanged();
            }
        }
        public Color SectionDefaultInactiveColor
        {
            get => (Color)GetValue(SectionDefaultInactiveColorProperty);
            set
            {
                if (this.SectionDefaultInactiveColor == value) return;
                base.SetValue(SectionDefaultInactiveColorProperty, value);
                OnPropertyChanged();
            }
        }
        public double SectionDefaultVerticalOffset
        {
            get => (double)GetValue(SectionDefaultVerticalOffsetProperty);
            set
            {
                if (this.SectionDefaultVerticalOffset == value) return;
                base.SetValue(SectionDefaultVerticalOffsetProperty, value);
                OnPropertyChanged();
            }
        }
        public double SectionDefaultWidth
        {
            get => (double)GetValue(SectionDefaultWidthProperty);
            set
            {
                if (this.SectionDefaultWidth == value) return;
                base.SetValue(SectionDefaultWidthProperty, value);
                OnPropertyChanged();
            }
        }
        public Color SectionDefaultWorkColor
        {
            get => (Color)GetValue(SectionDefaultWorkColorProperty);
            set
            {
                if (this.SectionDefaultWorkColor == value) return;
                base.SetValue(SectionDefaultWorkColorProperty, value);
                OnPropertyChanged();
            }
        }
        public bool SectionShowManagementBar
        {
            get => (bool)GetValue(SectionShowManagementBarProperty);
            set
            {
                if (this.SectionShowManagementBar == value) return;
                base.SetValue(SectionShowManagementBarProperty, value);
                OnPropertyChanged();
            }
        }
        public ObservableCollection<ShapeGraph> Shapes
        {
            get => (ObservableCollection<ShapeGraph>)GetValue(ShapesProperty);
            set
            {
                if (object.Equals(this.Shapes, value)) return;
                base.SetValue(ShapesProperty, value);
                OnPropertyChanged();
            }
        }
        public DeviceWorking SelectedVehicle
        {
            get => (DeviceWorking)GetValue(SelectedVehicleProperty);
            set
            {
                if (object.Equals(this.SelectedVehicle, value)) return;
                base.SetValue(SelectedVehicleProperty, value);
                OnPropertyChanged();
            }
        }
        public bool ShowDeviceWorkings
        {
            get => (bool)GetValue(ShowDeviceWorkingsProperty);
            set
            {
                if (this.ShowDeviceWorkings == value) return;
                base.SetValue(ShowDeviceWorkingsProperty, value);
                OnPropertyChanged();
            }
        }
        public bool ShowAlarm
        {
            get => (bool)GetValue(ShowAlarmProperty);
            set
            {
                if (this.ShowAlarm == value) return;
                base.SetValue(ShowAlarmProperty, value);
                OnPropertyChanged();
            }
        }
        public bool ShowAlarmSummarized
        {
            get => (bool)GetValue(ShowAlarmSummarizedProperty);
            set
            {
                if (this.ShowAlarmSummarized == value) return;
                base.SetValue(ShowAlarmSummarizedProperty, value);
                OnPropertyChanged();
            }
        }
        public bool ShowShapeList
        {
            get => (bool)GetValue(ShowShapeListProperty);
            set
            {
                if (this.ShowShapeList == value) return;
                base.SetValue(ShowShapeListProperty, value);
                OnPropertyChanged();
            }
        }
        public bool ShowViewOptions
        {
            get => (bool)GetValue(ShowViewOptionsProperty);
            set
            {
                if (this.ShowViewOptions == value) return;
                base.SetValue(ShowViewOptionsProperty, value);
                OnPropertyChanged();
            }
        }
        public bool ShowTelemetryContinuos
        {
            get => (bool)GetValue(ShowTelemetryContinuosProperty);
            set
            {
                if (this.ShowTelemetryContinuos == value) return;
                base.SetValue(ShowTelemetryContinuosProperty, value);
                OnPropertyChanged();
            }
        }
        public bool ShowTelemetryIntemittent
        {
            get => (bool)GetValue(ShowTelemetryIntemittentProperty);
            set
            {
                if (this.ShowTelemetryIntemittent == value) return;
                base.SetValue(ShowTelemetryIntemittentProperty, value);
                OnPropertyChanged();
            }
        }
        public bool ShowTelemetryPontual
        {
            get => (bool)GetValue(ShowTelemetryPontualProperty);
            set
            {
                if (this.ShowTelemetryPontual == value) return;
                base.SetValue(ShowTelemetryPontualProperty, value);
                OnPropertyChanged();
            }
        }
        public bool ShowTelemetryContinuosSummarized
        {
            get => (bool)GetValue(ShowTelemetryContinuosSummarizedProperty);
            set
            {
                if (this.ShowTelemetryContinuosSummarized == value) return;
                base.SetValue(ShowTelemetryContinuosSummarizedProperty, value);
                OnPropertyChanged();
            }
        }
        public bool ShowTelemetryIntemittentSummarized
        {
            get => (bool)GetValue(ShowTelemetryIntemittentSummarizedProperty);
            set
            {
                if (this.ShowTelemetryIntemittentSummarized == value) return;
                base.SetValue(ShowTelemetryIntemittentSummarizedProperty, value);
                OnPropertyChanged();
            }
        }
        public bool ShowTelemetryPontualSummarized
        {
            get => (bool)GetValue(ShowTelemetryPontualSummarizedProperty);
            set
            {
                if (this.ShowTelemetryPontualSummarized == value) return;
                base.SetValue(ShowTelemetryPontualSummarizedProperty, value);
                OnPropertyChanged();
            }
        }
        public SimulationType SimulationType
        {
            get => (SimulationType)GetValue(SimulationTypeProperty);
            set
            {
                if (this.SimulationType == value) return;
                base.SetValue(SimulationTypeProperty, value);
                OnPropertyChanged();
            }
        }
        public double ViewHeight
        {
            get => (double)GetValue(ViewHeightProperty);
            set
            {
                if (this.ViewHeight == value) return;
                base.SetValue(ViewHeightProperty, value);
                OnPropertyChanged();
            }
        }
        public ViewMode ViewMode
        {
            get => (ViewMode)GetValue(ViewModeProperty);
            set
            {
                if (this.ViewMode == value) return;
                base.SetValue(ViewModeProperty, value);
                OnPropertyChanged();
            }
        }
        public ViewOptionsPosition ViewOptionsPosition
        {
            get => (ViewOptionsPosition)GetValue(ViewOptionsPositionProperty);
            set
            {
                if (this.ViewOptionsPosition == value) return;
                base.SetValue(ViewOptionsPositionProperty, value);
                OnPropertyChanged();
            }
        }
        public double ViewWidth
        {
            get => (double)GetValue(ViewWidthProperty);
            set
            {
                if (this.ViewWidth == value) return;
                base.SetValue(ViewWidthProperty, value);
                OnPropertyChanged();
            }
        }
        public double Zoom
        {
            get => (double)GetValue(ZoomProperty);
            set
            {
                // Any double passes, including one beyond ZoomInMax or ZoomOutMax; the guard only
                // filters out an unchanged value.
                if (this.Zoom == value) return;
                base.SetValue(ZoomProperty, value);
                OnPropertyChanged();
            }
        }
        public double ZoomInMax
        {
            get => (double)GetValue(ZoomInMaxProperty);
            set
            {
                if (this.ZoomInMax == value) return;
                base.SetValue(ZoomInMaxProperty, value);
                OnPropertyChanged();
            }
        }
        public double ZoomOutMax
        {
            get => (double)GetValue(ZoomOutMaxProperty);
            set
            {
                if (this.ZoomOutMax == value) return;
                base.SetValue(ZoomOutMaxProperty, value);
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// The default is null, and the constructor assigns the component before any other property
        /// so the forwarding callbacks have a worker to write to.
        /// </summary>
        public static readonly BindableProperty WorkManagementProperty = BindableProperty.Create(propertyName: nameof(WorkManagement), returnType: typeof(WorkManagement), declaringType: typeof(WorkerManagementUI), defaultValue: default(WorkManagement), propertyChanged: WorkManagementPropertyChanged);
        public WorkManagement WorkManagement
        {
            // The getter reads the bindable store on each call, so BareComponent and every
            // callback see a replacement at once.
            get => (WorkManagement)GetValue(WorkManagementProperty);
            set
            {
                if (object.Equals(this.WorkManagement, value)) return;
                base.SetValue(WorkManagementProperty, value);
                // BareComponent is raised because its override returns this value, and it is
                // raised before WorkManagement's own name. By then, the callback has already moved
                // the worker subscriptions.
                OnPropertyChanged(nameof(BareComponent));
                OnPropertyChanged();
            }
        }
        #endregion
        #region Manager
        /// <summary>
        /// BareComponent has no storage of its own, so it is null exactly when WorkManagement is
        /// null.
        /// </summary>
        protected override Component BareComponent { get => WorkManagement; }
        #endregion
        #region Callbacks
        /// <summary>
        /// Every scalar callback has the same shape. It confirms that the bindable is this control,
        /// skips when old and new are the same object, and writes to the worker only when the value
        /// has the expected type. Because oldValue != newValue compares object references, it is a
        /// reference test for boxed doubles, bools and enums, and the value comparison happens in
        /// the setter's guard. control.WorkManagement is read on each call, so values go to
        /// whichever component is current.
        /// </summary>
        private static void CameraViewPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is CameraView value)
                control.WorkManagement.Worker.CameraView = value;
        }
        /// <summary>
        /// Moves the control from one Controllers collection to another. It detaches from the old
        /// collection and from every controller the worker holds, clears the worker's list, then
        /// hooks the new collection and loads all of its items into the worker. Only each
        /// controller's top-level PropertyChanged is attached here. The eight group handlers are
        /// attached only by Controllers_CollectionChanged on Add, so controllers already present
        /// when a collection is assigned do not get them.
        /// </summary>
        private static void ControllersPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Once both checks pass, the old and new branches run independently. Going from null
            // to a collection only hooks, and going from a collection to null only unhooks.
            if (!(bindable is WorkerManagementUI control) || oldValue == newValue) return;

            if (oldValue is INotifyCollectionChanged oldCollection && control.WorkManagement != null)
            {
                oldCollection.CollectionChanged -= control.Controllers_CollectionChanged;
                if (control.WorkManagement.Worker.Controllers != null)
                {
                    // Handlers are removed before Clear, because after Clear the worker's list no
                    // longer names the controllers to detach from. The loop walks the worker's
                    // list rather than the old collection, so it detaches whatever the worker
                    // holds at this moment.
                    foreach (DeviceController controller in control.WorkManagement.Worker.Controllers)
                        controller.PropertyChanged -= control.Application_PropertyChanged;
                }
                control.WorkManagement.Worker.Controllers?.Clear();
            }
            if (newValue is ObservableCollection<DeviceController> newCollection && control.WorkManagement != null)
            {
                newCollection.CollectionChanged += control.Controllers_CollectionChanged;
                // ToArray takes a snapshot, so the worker receives the items present at assignment
                // time. Later edits arrive through Controllers_CollectionChanged, which is hooked
                // on the line above; the subscription loop then walks the worker's list, not
                // newCollection.
                control.WorkManagement.Worker.AddRangeDeviceController(newCollection.ToArray());
                if (control.WorkManagement.Worker.Controllers != null)
                {
                    foreach (DeviceController controller in control.WorkManagement.Worker.Controllers)
                        controller.PropertyChanged += control.Application_PropertyChanged;
                }
            }
            // This raise happens whether the value came through the CLR setter or straight through
            // SetValue, as a binding does. When it comes through the setter, the same name is
            // raised again right afterwards.
            control.OnPropertyChanged(nameof(Controllers));
        }
        private static void DeviceWorkingApplyingDefaultColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A null value fails the type test and is not forwarded, so the worker keeps its
            // previous color.
            if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is Color value)
                control.WorkManagement.Worker.DeviceWorkingApplyingDefaultColor = value;
        }
        private static void DeviceWorkingApplyingDefaultHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Doubles pass straight through with no range check, so a negative height or NaN
            // reaches the worker as given.
            if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is double value)
                control.WorkManagement.Worker.DeviceWorkingApplyingDefaultHeight = value;
        }
        private static void DeviceWorkingApplyingDefaultSectionsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The int goes to the worker unchanged, so a value of 0 or a negative count is
            // forwarded as it is.
            if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is int value)
                control.WorkManagement.Worker.DeviceWorkingApplyingDefaultSections = value;
        }
        private static void DeviceWorkingApplyingDefaultWidthtPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is double value)
                control.WorkManagement.Worker.DeviceWorkingApplyingDefaultWidtht = value;
        }
        private static void DeviceWorkingApplyingDefaultWorkColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is Color value)
                control.WorkManagement.Worker.DeviceWorkingApplyingDefaultWorkColor = value;
        }
        private static void DeviceWorkingDefaultHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is double value)
                control.WorkManagement.Worker.DeviceWorkingDefaultHeight = value;
        }
        private static void DeviceWorkingDefaultWidthPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is double value)
                control.WorkManagement.Worker.DeviceWorkingDefaultWidth = value;
        }
        private static void DeviceWorkingsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // This is the same hand-over as the Controllers callback, applied to DeviceWorking
            // items, and only Application_PropertyChanged is attached to each item. Because the
            // default is null, the first assignment skips the old-value branch and does not clear
            // the worker. Items the worker already holds therefore stay in its list and are also
            // subscribed by the loop below.
            if (!(bindable is WorkerManagementUI control) || oldValue == newValue) return;

            if (oldValue is INotifyCollectionChanged oldCollection && control.WorkManagement != null)
            {
                oldCollection.CollectionChanged -= control.DeviceWorkings_CollectionChanged;
                if (control.WorkManagement.Worker.DeviceWorkings != null)
                {
                    foreach (DeviceWorking deviceWorking in control.WorkManagement.Worker.DeviceWorkings)
                        deviceWorking.PropertyChanged -= control.Application_PropertyChanged;
                }
                control.WorkManagement.Worker.DeviceWorkings?.Clear();
            }
            if (newValue is ObservableCollection<DeviceWorking> newCollection && control.WorkManagement != null)
            {
                newCollection.CollectionChanged += control.DeviceWorkings_CollectionChanged;
                control.WorkManagement.Worker.AddRangeDeviceWorking(newCollection.ToArray());
                if (control.WorkManagement.Worker.DeviceWorkings != null)
                {
                    foreach (DeviceWorking deviceWorking in control.WorkManagement.Worker.DeviceWorkings)
                        deviceWorking.PropertyChanged += control.Application_PropertyChanged;
                }
            }
            control.OnPropertyChanged(nameof(DeviceWorkings));
        }
        private static void DrawShapeEdgesPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The setter guard drops repeated values, so only real toggles are forwarded:
            // assigning true and then false sends two writes.
            if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is bool value)
                control.WorkManagement.Worker.DrawShapeEdges = value;
        }
        private static void DrawSquareGridPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is bool value)
                control.WorkManagement.Worker.DrawSquareGrid = value;
        }
        private static void JoystickPositionPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // JoystickPosition is written only when the value has exactly that type, and its name
            // then leads to a plain redraw.
            if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is JoystickPosition value)
                control.WorkManagement.Worker.JoystickPosition = value;
        }
        private static void PerspectiveIncrementPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Unlike PerspectiveValue and its limits, PerspectiveIncrement leads only to a redraw
            // in Application_PropertyChanged, not to SetPerspective.
            if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is double value)
                control.WorkManagement.Worker.PerspectiveIncrement = value;
        }
        private static void PerspectiveValuePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The value and its two limits are forwarded one at a time. While they are changed in
            // sequence, the worker can briefly hold a mix, for example a new Max of 10 beside an
            // old Value of 15. Each of the three names maps to SetPerspective in
            // Application_PropertyChanged.
            if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is double value)
                control.WorkManagement.Worker.PerspectiveValue = value;
        }
        private static void PerspectiveValueMaxPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is double value)
                control.WorkManagement.Worker.PerspectiveValueMax = value;
        }
        private static void PerspectiveValueMinPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is double value)
                control.WorkManagement.Worker.PerspectiveValueMin = value;
        }
        private static void PointsToRecoverVisibleEdgesPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is int value)
                control.WorkManagement.Worker.PointsToRecoverVisibleEdges = value;
        }
        private static void SectionActiveDefaultColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // This callback is registered for SectionDefaultActiveColor. Its name uses a different
            // word order, as does the Inactive one below, but it writes the matching worker
            // property.
            if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is Color value)
                control.WorkManagement.Worker.SectionDefaultActiveColor = value;
        }
        private static void SectionDefaultHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is double value)
                control.WorkManagement.Worker.SectionDefaultHeight = value;
        }
        private static void SectionInactiveDefaultColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is Color value)
                control.WorkManagement.Worker.SectionDefaultInactiveColor = value;
        }
        private static void SectionDefaultVerticalOffsetPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is double value)
                control.WorkManagement.Worker.SectionDefaultVerticalOffset = value;
        }
        private static void SectionDefaultWidthPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is double value)
                control.WorkManagement.Worker.SectionDefaultWidth = value;
        }
        private static void SectionDefaultWorkColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is Color value)
                control.WorkManagement.Worker.SectionDefaultWorkColor = value;
        }
        private static void SectionShowManagementBarPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is bool value)
                control.WorkManagement.Worker.SectionShowManagementBar = value;
        }
        /// <summary>
        /// The body is empty. SelectedVehicle is kept in the bindable store and raised by its
        /// setter, but nothing goes to the worker and no drawing call follows.
        /// </summary>
        private static void SelectedVehiclePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
        }
        /// <summary>
        /// This is the same hand-over for ShapeGraph items. Here the worker's Shapes list is
        /// emptied with its own Clear, whereas a Reset of the bound collection goes through
        /// ResetShapeGraph in Shapes_CollectionChanged.
        /// </summary>
        private static void ShapesPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is WorkerManagementUI control) || oldValue == newValue) return;

            if (oldValue is INotifyCollectionChanged oldCollection && control.WorkManagement != null)
            {
                oldCollection.CollectionChanged -= control.Shapes_CollectionChanged;
                if (control.WorkManagement.Worker.Shapes != null)
                {
                    foreach (ShapeGraph shape in control.WorkManagement.Worker.Shapes)
                        shape.PropertyChanged -= control.Application_PropertyChanged;
                }
                control.WorkManagement.Worker.Shapes?.Clear();
            }
            if (newValue is ObservableCollection<ShapeGraph> newCollection && control.WorkManagement != null)
            {
                newCollection.CollectionChanged += control.Shapes_CollectionChanged;
                // When the old value was null, no Clear ran, so any shapes the worker already held
                // are subscribed by the loop below along with the new ones.
                control.WorkManagement.Worker.AddRangeShapeGraph(newCollection.ToArray());
                if (control.WorkManagement.Worker.Shapes != null)
                {
                    foreach (ShapeGraph shape in control.WorkManagement.Worker.Shapes)
                        shape.PropertyChanged += control.Application_PropertyChanged;
                }
            }
            control.OnPropertyChanged(nameof(Shapes));
        }
        /// <summary>
        /// Moves the control's subscriptions from the old component to the new one: the worker's
        /// own PropertyChanged and each of its shapes. Controllers and DeviceWorking items are not
        /// moved, and the new worker is not given the control's collections. Later collection edits
        /// still reach the new worker because the collection handlers read control.WorkManagement
        /// each time they run.
        /// </summary>
        private static void WorkManagementPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // During construction the old value is the null default, so only the new branch runs.
            if (!(bindable is WorkerManagementUI control) || oldValue == newValue) return;

            if (oldValue is WorkManagement oldManagement)
            {
                oldManagement.Worker.PropertyChanged -= control.Application_PropertyChanged;
                if (oldManagement.Worker.Shapes != null)
                {
                    // The old worker's shapes are released as well, since each was subscribed to
                    // Application_PropertyChanged and would otherwise still reach this control
                    // when it raises PropertyChanged.
                    foreach (ShapeGraph shape in oldManagement.Worker.Shapes)
                        shape.PropertyChanged -= control.Application_PropertyChanged;
                }
            }
            if (newValue is WorkManagement newManagement)
            {
                // This subscription routes worker-side names such as Zoom or Section into
                // Application_PropertyChanged.
                newManagement.Worker.PropertyChanged += control.Application_PropertyChanged;
                if (newManagement.Worker.Shapes != null)
                {
                    foreach (ShapeGraph shape in newManagement.Worker.Shapes)
                        shape.PropertyChanged += control.Application_PropertyChanged;
                }
            }
            // WorkManagement is raised here and raised again by its setter after BareComponent.
            control.OnPropertyChanged(nameof(WorkManagement));
        }
        private static void ShowAlarmPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is bool value)
                control.WorkManagement.Worker.ShowAlarm = value;
        }
        private static void ShowAlarmSummarizedPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is bool value)
                control.WorkManagement.Worker.ShowAlarmSummarized = value;
        }
        private static void ShowDeviceWorkingsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is bool value)
                control.WorkManagement.Worker.ShowDeviceWorkings = value;
        }
        private static void ShowShapeListPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is bool value)
                control.WorkManagement.Worker.ShowShapeList = value;
        }
        private static void ShowViewOptionsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is bool value)
                control.WorkManagement.Worker.ShowViewOptions = value;
        }
        /// <summary>
        /// The six telemetry flags are forwarded one to one under the exact same names, such as
        /// ShowTelemetryIntemittent, so each worker member must have identical spelling.
        /// </summary>
        private static void ShowTelemetryContinuosPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is bool value)
                control.WorkManagement.Worker.ShowTelemetryContinuos = value;
        }
        private static void ShowTelemetryIntemittentPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is bool value)
                control.WorkManagement.Worker.ShowTelemetryIntemittent = value;
        }
        private static void ShowTelemetryPontualPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is bool value)
                control.WorkManagement.Worker.ShowTelemetryPontual = value;
        }
        private static void ShowTelemetryContinuosSummarizedPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is bool value)
                control.WorkManagement.Worker.ShowTelemetryContinuosSummarized = value;
        }
        private static void ShowTelemetryIntemittentSummarizedPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is bool value)
                control.WorkManagement.Worker.ShowTelemetryIntemittentSummarized = value;
        }
        private static void ShowTelemetryPontualSummarizedPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is bool value)
                control.WorkManagement.Worker.ShowTelemetryPontualSummarized = value;
        }
        private static void SimulationTypePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // An undefined numeric value cast to SimulationType still passes the is-test, because
            // a type check on a boxed enum does not validate the value.
            if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is SimulationType value)
                control.WorkManagement.Worker.SimulationType = value;
        }
        private static void ViewHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The worker receives ViewHeight and ViewWidth in separate calls. If the height is set
            // first, a resize from 100 by 200 to 300 by 400 passes through 300 by 200 before the
            // width arrives, and each name leads to CalculateZoom in Application_PropertyChanged.
            if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is double value)
                control.WorkManagement.Worker.ViewHeight = value;
        }
        private static void ViewModePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is ViewMode value)
                control.WorkManagement.Worker.ViewMode = value;
        }
        private static void ViewOptionsPositionPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is ViewOptionsPosition value)
                control.WorkManagement.Worker.ViewOptionsPosition = value;
        }
        private static void ViewWidthPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is double value)
                control.WorkManagement.Worker.ViewWidth = value;
        }
        private static void ZoomPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is double value)
                control.WorkManagement.Worker.Zoom = value;
        }
        private static void ZoomInMaxPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // ZoomInMax and ZoomOutMax are forwarded independently, and this control enforces no
            // ordering between the two limits.
            if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is double value)
                control.WorkManagement.Worker.ZoomInMax = value;
        }
        private static void ZoomOutMaxPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is double value)
                control.WorkManagement.Worker.ZoomOutMax = value;
        }
        #endregion
    }
}
