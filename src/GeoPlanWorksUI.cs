/*
 * Wraps one GeoPlanWorks component in a Xamarin.Forms control and mirrors the settings of its
 * Application as bindable properties, so a page can bind to them in both directions. A value set
 * on the control goes through SetValue to a static change callback, which copies it into
 * GeoPlanWorks.Application and asks for a redraw, sometimes after a recompute step. A value the
 * Application changes comes back through Application_PropertyChanged, which writes it to the
 * same-named CLR property, whose equality check ends the round trip once both sides agree. Shapes
 * is handled apart: the control listens to the collection and to each shape, and a shape change
 * causes a redraw rather than a copy.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens.DoublePrecision;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Presentation.View.Components.GeoPlan;
using Solribex.Presentation.View.Components.GeoPlan.Data;
using Solribex.Presentation.View.Components.GeoPlan.Types;
using Solribex.Drawing.Engine.SkiaSharp;
using Solribex.Drawing.Engine.SkiaSharp.Screens.DoublePrecision;
using Solribex.Drawing.Presentation.XF;
using Solribex.Presentation.View;
using Solribex.Presentation.View.XamarinForms;

using Xamarin.Forms;

using Color = Solribex.Mathematics.Model.Drawing.Color;

namespace Solribex.Presentation.View.Components.XamarinForms
{
    /// <summary>
    /// Exposes the wrapped component to its XamarinComponent base through BareComponent. Everything
    /// else is bindable-property plumbing between the page and GeoPlanWorks.Application.
    /// </summary>
    public class GeoPlanWorksUI : XamarinComponent
    {
        #region Public constructors 

        /// <summary>
        /// Builds the wrapped component with the Skia screen and image factories and the
        /// Xamarin.Forms shape-file dialog. The static BindableProperty fields are initialised
        /// before any instance constructor runs, so GeoPlanWorksProperty already exists here.
        /// </summary>
        public GeoPlanWorksUI() : base(true)
        {
            // Assigned through the property rather than a field, so SetValue runs
            // GeoPlanWorksPropertyChanged, which subscribes to the new Application and to any
            // shapes it already holds. Every other change callback reaches through this component,
            // so it has to be in place before any other property is set.
            this.GeoPlanWorks = new GeoPlanWorks(new SkiaDoublePrecisionScreenFactory(), new SkiaImageFactory(), new XamarinFormsOpenShapeFileDialog());
            base.KeepAspectRatio = true;
            // Xamarin.Forms.Color is written out in full because the using alias makes plain Color
            // mean the Solribex type in this file.
            base.BackgroundColor = Xamarin.Forms.Color.FromRgb(68, 165, 44);
        }

        #endregion

        #region Properties

        #region BindableProperties

        #region Event treatment 

        /// <summary>
        /// Moves the control's listener from the old component's Application to the new one's. The
        /// listener is also attached to each shape in that Application's Shapes, because
        /// Application_PropertyChanged tells the two kinds of sender apart by type. Only shapes
        /// present at the moment of the swap are wired here. The collection's CollectionChanged is
        /// subscribed only in ShapesPropertyChanged, so shapes added later are wired once the
        /// collection is also set through the Shapes property.
        /// </summary>
        static void GeoPlanWorksPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The callbacks are registered on properties declared by this class, so the cast is
            // expected to succeed; the null test only keeps a foreign bindable from reaching the
            // members below.
            GeoPlanWorksUI control = bindable as GeoPlanWorksUI;

            if (control != null)
            {
                // Both operands are typed object, so != compares references. Two separate boxes
                // holding an equal value count as different, and only the very same instance is
                // skipped. The same holds in every callback below.
                if (oldValue != newValue)
                {
                    // The old component is detached before the new one is attached, so events from
                    // a replaced component no longer reach this control. If the new value is null,
                    // the old one is released and nothing is attached.
                    if (oldValue is GeoPlanWorks oldGeoPlanWorks)
                    {
                        // Removing a handler that was never added does nothing, so this is
                        // harmless when the old component was never wired.
                        oldGeoPlanWorks.Application.PropertyChanged -= control.Application_PropertyChanged ;

                        // The Application's Shapes may be null, and the guard avoids enumerating
                        // null.
                        if (oldGeoPlanWorks.Application.Shapes != null)
                        {
                            foreach (ObjectShape shape in oldGeoPlanWorks.Application.Shapes)
                                shape.PropertyChanged -= control.Application_PropertyChanged;
                        }
                    }

                    // A null new value or one of another type fails this test, and the control is
                    // then left with no Application subscription at all.
                    if (newValue is GeoPlanWorks newGeoPlanWorks)
                    {
                        newGeoPlanWorks.Application.PropertyChanged += control.Application_PropertyChanged ;

                        // The new Application may already carry shapes. They are subscribed here
                        // so their Position and Heading changes redraw without waiting for a
                        // CollectionChanged that will not come for them.
                        if (newGeoPlanWorks.Application.Shapes != null)
                        {
                            foreach (ObjectShape shape in newGeoPlanWorks.Application.Shapes)
                                shape.PropertyChanged += control.Application_PropertyChanged;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows the pattern shared by the single-value callbacks below. Cast back to the control,
        /// skip the identical reference, test the new value's runtime type, store it on
        /// GeoPlanWorks.Application, then call TryRedraw. A null or wrongly typed value fails the
        /// is test, so the Application keeps its previous value and no redraw is asked for. For
        /// example, setting CameraView to null leaves the Application's camera unchanged.
        /// </summary>
        static void CameraViewPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            GeoPlanWorksUI control = bindable as GeoPlanWorksUI;

            if (control != null)
            {
                if (oldValue != newValue)
                {
                    if (newValue is CameraView cameraView)
                    {
                        // The value is stored before TryRedraw, so the redraw request comes after
                        // the Application already holds the new camera.
                        control.GeoPlanWorks.Application.CameraView = cameraView;
                        control.GeoPlanWorks.TryRedraw();
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as CameraViewPropertyChanged, with no extra recompute step
        /// before the redraw.
        /// </summary>
        static void DisplayTypePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            GeoPlanWorksUI control = bindable as GeoPlanWorksUI;

            if (control != null)
            {
                if (oldValue != newValue)
                {
                    if (newValue is DisplayType displayType)
                    {
                        control.GeoPlanWorks.Application.DisplayType = displayType;
                        control.GeoPlanWorks.TryRedraw();
                    }
                }
            }
        }

        /// <summary>
        /// A binding writes through SetValue directly and skips the CLR setter's == check. An equal
        /// bool can therefore arrive here in a new box, pass the reference test, and cause one more
        /// store and TryRedraw.
        /// </summary>
        static void DrawShapeEdgesPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            GeoPlanWorksUI control = bindable as GeoPlanWorksUI;

            if (control != null)
            {
                if (oldValue != newValue)
                {
                    if (newValue is bool drawShapeEdges)
                    {
                        control.GeoPlanWorks.Application.DrawShapeEdges = drawShapeEdges;
                        control.GeoPlanWorks.TryRedraw();
                    }
                }
            }
        }

        /// <summary>
        /// Stores the grid flag and redraws. Nothing else in this control reads DrawSquareGrid.
        /// </summary>
        static void DrawSquareGridPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            GeoPlanWorksUI control = bindable as GeoPlanWorksUI;

            if (control != null)
            {
                if (oldValue != newValue)
                {
                    if (newValue is bool drawSquareGrid)
                    {
                        control.GeoPlanWorks.Application.DrawSquareGrid = drawSquareGrid;
                        control.GeoPlanWorks.TryRedraw();
                    }
                }
            }
        }

        /// <summary>
        /// The is test checks for the Solribex Color named by the alias. A Xamarin.Forms colour
        /// placed in this property fails it and is not passed on.
        /// </summary>
        static void ImplementDefaultColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            GeoPlanWorksUI control = bindable as GeoPlanWorksUI;

            if (control != null)
            {
                if (oldValue != newValue)
                {
                    if (newValue is Color implementDefaultColor)
                    {
                        control.GeoPlanWorks.Application.ImplementDefaultColor = implementDefaultColor;
                        control.GeoPlanWorks.TryRedraw();
                    }
                }
            }
        }

        /// <summary>
        /// Only a boxed double passes the is test. The value is stored on the Application without
        /// range checking, so zero or a negative height goes through as given.
        /// </summary>
        static void ImplementDefaultHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            GeoPlanWorksUI control = bindable as GeoPlanWorksUI;

            if (control != null)
            {
                if (oldValue != newValue)
                {
                    if (newValue is double implementDefaultHeight)
                    {
                        control.GeoPlanWorks.Application.ImplementDefaultHeight = implementDefaultHeight;
                        control.GeoPlanWorks.TryRedraw();
                    }
                }
            }
        }

        /// <summary>
        /// Only a boxed int passes. Zero or a negative count is stored as given, since no check is
        /// made here.
        /// </summary>
        static void ImplementDefaultSectionsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            GeoPlanWorksUI control = bindable as GeoPlanWorksUI;

            if (control != null)
            {
                if (oldValue != newValue)
                {
                    if (newValue is int implementDefaultSections)
                    {
                        control.GeoPlanWorks.Application.ImplementDefaultSections = implementDefaultSections;
                        control.GeoPlanWorks.TryRedraw();
                    }
                }
            }
        }

        /// <summary>
        /// The local is called implementType but it fills ImplementDefaultType on the Application.
        /// </summary>
        static void ImplementDefaultTypePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            GeoPlanWorksUI control = bindable as GeoPlanWorksUI;

            if (control != null)
            {
                if (oldValue != newValue)
                {
                    if (newValue is ImplementType implementType)
                    {
                        control.GeoPlanWorks.Application.ImplementDefaultType = implementType;
                        control.GeoPlanWorks.TryRedraw();
                    }
                }
            }
        }

        /// <summary>
        /// The name is spelt ImplementDefaultWidtht everywhere: the CLR property, the
        /// BindableProperty name string, the Application member and the string matched in
        /// Application_PropertyChanged. Renaming one spot alone breaks the string match on the way
        /// back from the Application.
        /// </summary>
        static void ImplementDefaultWidthtPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            GeoPlanWorksUI control = bindable as GeoPlanWorksUI;

            if (control != null)
            {
                if (oldValue != newValue)
                {
                    if (newValue is double implementDefaultWidtht)
                    {
                        control.GeoPlanWorks.Application.ImplementDefaultWidtht = implementDefaultWidtht;
                        control.GeoPlanWorks.TryRedraw();
                    }
                }
            }
        }

        /// <summary>
        /// Stores the joystick placement and redraws. ShowJoystick is a separate setting with its
        /// own callback.
        /// </summary>
        static void JoystickPositionPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            GeoPlanWorksUI control = bindable as GeoPlanWorksUI;

            if (control != null)
            {
                if (oldValue != newValue)
                {
                    if (newValue is JoystickPosition joystickPosition)
                    {
                        control.GeoPlanWorks.Application.JoystickPosition = joystickPosition;
                        control.GeoPlanWorks.TryRedraw();
                    }
                }
            }
        }

        /// <summary>
        /// Unlike most settings, ComposeDrawing runs between storing the flag and TryRedraw. That
        /// is the same call Application_PropertyChanged makes after Shapes changes, so switching
        /// MultiShape rebuilds the drawing before the redraw request.
        /// </summary>
        static void MultiShapePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            GeoPlanWorksUI control = bindable as GeoPlanWorksUI;

            if (control != null)
            {
                if (oldValue != newValue)
                {
                    if (newValue is bool multiShape)
                    {
                        control.GeoPlanWorks.Application.MultiShape = multiShape;
                        // ComposeDrawing follows the store so it runs with the new MultiShape
                        // already on the Application.
                        control.GeoPlanWorks.ComposeDrawing();
                        control.GeoPlanWorks.TryRedraw();
                    }
                }
            }
        }

        /// <summary>
        /// The value is only stored and redrawn. Unlike PerspectiveValue, no SetPerspective call
        /// follows.
        /// </summary>
        static void PerspectiveIncrementPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            GeoPlanWorksUI control = bindable as GeoPlanWorksUI;

            if (control != null)
            {
                if (oldValue != newValue)
                {
                    if (newValue is double perspectiveIncrement)
                    {
                        control.GeoPlanWorks.Application.PerspectiveIncrement = perspectiveIncrement;
                        control.GeoPlanWorks.TryRedraw();
                    }
                }
            }
        }

        /// <summary>
        /// SetPerspective runs after the new value is stored and before the redraw, as in
        /// ViewModePropertyChanged.
        /// </summary>
        static void PerspectiveValuePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            GeoPlanWorksUI control = bindable as GeoPlanWorksUI;

            if (control != null)
            {
                if (oldValue != newValue)
                {
                    if (newValue is double perspectiveValue)
                    {
                        control.GeoPlanWorks.Application.PerspectiveValue = perspectiveValue;
                        control.GeoPlanWorks.SetPerspective();
                        control.GeoPlanWorks.TryRedraw();
                    }
                }
            }
        }

        /// <summary>
        /// The limit is stored and redrawn without a SetPerspective call, and the current
        /// PerspectiveValue is not checked against it here.
        /// </summary>
        static void PerspectiveValueMaxPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            GeoPlanWorksUI control = bindable as GeoPlanWorksUI;

            if (control != null)
            {
                if (oldValue != newValue)
                {
                    if (newValue is double perspectiveValueMax)
                    {
                        control.GeoPlanWorks.Application.PerspectiveValueMax = perspectiveValueMax;
                        control.GeoPlanWorks.TryRedraw();
                    }
                }
            }
        }

        /// <summary>
        /// Stored and redrawn in the same way as PerspectiveValueMax, with no check against the
        /// current value or the maximum.
        /// </summary>
        static void PerspectiveValueMinPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            GeoPlanWorksUI control = bindable as GeoPlanWorksUI;

            if (control != null)
            {
                if (oldValue != newValue)
                {
                    if (newValue is double perspectiveValueMin)
                    {
                        control.GeoPlanWorks.Application.PerspectiveValueMin = perspectiveValueMin;
                        control.GeoPlanWorks.TryRedraw();
                    }
                }
            }
        }

        /// <summary>
        /// Only a boxed int passes. The count goes to the Application unchanged.
        /// </summary>
        static void PointsToRecoverVisibleEdgesPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            GeoPlanWorksUI control = bindable as GeoPlanWorksUI;

            if (control != null)
            {
                if (oldValue != newValue)
                {
                    if (newValue is int pointsToRecoverVisibleEdges)
                    {
                        control.GeoPlanWorks.Application.PointsToRecoverVisibleEdges = pointsToRecoverVisibleEdges;
                        control.GeoPlanWorks.TryRedraw();
                    }
                }
            }
        }

        /// <summary>
        /// The callback name puts Active before Default, but it is the one registered on
        /// SectionDefaultActiveColorProperty, and it writes Application.SectionDefaultActiveColor.
        /// </summary>
        static void SectionActiveDefaultColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            GeoPlanWorksUI control = bindable as GeoPlanWorksUI;

            if (control != null)
            {
                if (oldValue != newValue)
                {
                    if (newValue is Color sectionActiveDefaultColor)
                    {
                        control.GeoPlanWorks.Application.SectionDefaultActiveColor = sectionActiveDefaultColor;
                        control.GeoPlanWorks.TryRedraw();
                    }
                }
            }
        }

        /// <summary>
        /// Likewise registered on SectionDefaultInactiveColorProperty, despite the word order of
        /// its own name.
        /// </summary>
        static void SectionInactiveDefaultColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            GeoPlanWorksUI control = bindable as GeoPlanWorksUI;

            if (control != null)
            {
                if (oldValue != newValue)
                {
                    if (newValue is Color sectionInactiveDefaultColor)
                    {
                        control.GeoPlanWorks.Application.SectionDefaultInactiveColor = sectionInactiveDefaultColor;
                        control.GeoPlanWorks.TryRedraw();
                    }
                }
            }
        }

        /// <summary>
        /// Stores the work colour and redraws. Like the other colour callbacks, it drops any value
        /// that is not the Solribex Color.
        /// </summary>
        static void SectionDefaultWorkColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            GeoPlanWorksUI control = bindable as GeoPlanWorksUI;

            if (control != null)
            {
                if (oldValue != newValue)
                {
                    if (newValue is Color sectionDefaultWorkColor)
                    {
                        control.GeoPlanWorks.Application.SectionDefaultWorkColor = sectionDefaultWorkColor;
                        control.GeoPlanWorks.TryRedraw();
                    }
                }
            }
        }

        /// <summary>
        /// Stores the section height as given and redraws.
        /// </summary>
        static void SectionDefaultHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            GeoPlanWorksUI control = bindable as GeoPlanWorksUI;

            if (control != null)
            {
                if (oldValue != newValue)
                {
                    if (newValue is double sectionDefaultHeight)
                    {
                        control.GeoPlanWorks.Application.SectionDefaultHeight = sectionDefaultHeight;
                        control.GeoPlanWorks.TryRedraw();
                    }
                }
            }
        }

        /// <summary>
        /// Stores the offset as given, with negative values included, since nothing here checks the
        /// sign.
        /// </summary>
        static void SectionDefaultVerticalOffsetPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            GeoPlanWorksUI control = bindable as GeoPlanWorksUI;

            if (control != null)
            {
                if (oldValue != newValue)
                {
                    if (newValue is double sectionDefaultVerticalOffset)
                    {
                        control.GeoPlanWorks.Application.SectionDefaultVerticalOffset = sectionDefaultVerticalOffset;
                        control.GeoPlanWorks.TryRedraw();
                    }
                }
            }
        }

        /// <summary>
        /// Stores the section width and redraws, in the same way as the height and offset callbacks
        /// above.
        /// </summary>
        static void SectionDefaultWidthPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            GeoPlanWorksUI control = bindable as GeoPlanWorksUI;

            if (control != null)
            {
                if (oldValue != newValue)
                {
                    if (newValue is double sectionDefaultWidth)
                    {
                        control.GeoPlanWorks.Application.SectionDefaultWidth = sectionDefaultWidth;
                        control.GeoPlanWorks.TryRedraw();
                    }
                }
            }
        }

        /// <summary>
        /// ShapeListAligment is spelt this way in the type, the property, the Application member
        /// and the notification string, and all four must match.
        /// </summary>
        static void ShapeListAligmentPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            GeoPlanWorksUI control = bindable as GeoPlanWorksUI;

            if (control != null)
            {
                if (oldValue != newValue)
                {
                    if (newValue is ShapeListAligment shapeListAligment)
                    {
                        control.GeoPlanWorks.Application.ShapeListAligment = shapeListAligment;
                        control.GeoPlanWorks.TryRedraw();
                    }
                }
            }
        }

        /// <summary>
        /// Stores where the shape list is placed and redraws. ShowShapeList decides separately
        /// whether it is shown.
        /// </summary>
        static void ShapeListPositionPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            GeoPlanWorksUI control = bindable as GeoPlanWorksUI;

            if (control != null)
            {
                if (oldValue != newValue)
                {
                    if (newValue is ShapeListPosition shapeListPosition)
                    {
                        control.GeoPlanWorks.Application.ShapeListPosition = shapeListPosition;
                        control.GeoPlanWorks.TryRedraw();
                    }
                }
            }
        }

        /// <summary>
        /// Moves the wiring from the old collection to the new one. The old collection loses its
        /// CollectionChanged handler, and every shape of the old collection is unsubscribed. The
        /// Application is handed the new value at once (null included), so it never keeps a
        /// collection the control no longer listens to, and the "Shapes" it announces back finds
        /// this property already on that value.
        /// </summary>
        static void ShapesPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            GeoPlanWorksUI control = bindable as GeoPlanWorksUI;

            if (control != null)
            {
                if (oldValue != newValue)
                {
                    // The old collection is detached before anything is attached, so a swapped-out
                    // collection's later adds and removes no longer reach
                    // Shapes_CollectionChanged.
                    if (oldValue is System.Collections.Specialized.INotifyCollectionChanged oldCollection)
                    {
                        oldCollection.CollectionChanged -= control.Shapes_CollectionChanged ;

                        if (oldValue is ObservableCollection<ObjectShape> oldShapes)
                        {

                            // This iterates oldValue, not the Application's current Shapes, which
                            // the Application may already have replaced with the one it announced.
                            foreach (ObjectShape shape in oldShapes)
                                shape.PropertyChanged -= control.Application_PropertyChanged;
                        }

                        // When the new value is null, the as cast yields null and the
                        // Application's Shapes is cleared too. When there was no old collection,
                        // this line is skipped, and a null new value then leaves the Application's
                        // Shapes as it was.
                        control.GeoPlanWorks.Application.Shapes = newValue as ObservableCollection<ObjectShape>;
                    }

                    // The new value is subscribed here, and handed to the Application if the
                    // old-value branch has not done so. Items added from then on are wired by
                    // Shapes_CollectionChanged, and items already in it are wired by the loop below.
                    if (newValue is ObservableCollection<ObjectShape> newCollection)
                    {
                        // This is the only place where CollectionChanged is subscribed, so a
                        // collection that reaches the Application any other way is not watched for
                        // additions.
                        newCollection.CollectionChanged += control.Shapes_CollectionChanged ;
                        control.GeoPlanWorks.Application.Shapes = newCollection ;

                        // The loop reads back whatever the Application's Shapes returns after the
                        // assignment and wires those shapes.
                        if (control.GeoPlanWorks.Application.Shapes != null)
                        {
                            foreach (ObjectShape shape in control.GeoPlanWorks.Application.Shapes)
                                shape.PropertyChanged += control.Application_PropertyChanged;
                        }
                    }

                    // Raised for every real change, null included, after both collections are
                    // wired. When the change came through the CLR setter, that setter raises
                    // "Shapes" again afterwards.
                    control.OnPropertyChanged("Shapes");
                }
            }
        }

        /// <summary>
        /// Stores the flag for the implement bar and redraws.
        /// </summary>
        static void ShowImplementBarPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            GeoPlanWorksUI control = bindable as GeoPlanWorksUI;

            if (control != null)
            {
                if (oldValue != newValue)
                {
                    if (newValue is bool showImplementBar)
                    {
                        control.GeoPlanWorks.Application.ShowImplementBar = showImplementBar;
                        control.GeoPlanWorks.TryRedraw();
                    }
                }
            }
        }

        /// <summary>
        /// Stores whether the joystick is shown. Its placement comes from JoystickPosition.
        /// </summary>
        static void ShowJoystickPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            GeoPlanWorksUI control = bindable as GeoPlanWorksUI;

            if (control != null)
            {
                if (oldValue != newValue)
                {
                    if (newValue is bool showJoystick)
                    {
                        control.GeoPlanWorks.Application.ShowJoystick = showJoystick;
                        control.GeoPlanWorks.TryRedraw();
                    }
                }
            }
        }

        /// <summary>
        /// Stores whether the shape list is shown, and ShapeListPosition and ShapeListAligment
        /// place it.
        /// </summary>
        static void ShowShapeListPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            GeoPlanWorksUI control = bindable as GeoPlanWorksUI;

            if (control != null)
            {
                if (oldValue != newValue)
                {
                    if (newValue is bool showShapeList)
                    {
                        control.GeoPlanWorks.Application.ShowShapeList = showShapeList;
                        control.GeoPlanWorks.TryRedraw();
                    }
                }
            }
        }

        /// <summary>
        /// Stores whether vehicles are shown. Their default size comes from VehicleDefaultWidth and
        /// VehicleDefaultHeight.
        /// </summary>
        static void ShowVehiclesPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            GeoPlanWorksUI control = bindable as GeoPlanWorksUI;

            if (control != null)
            {
                if (oldValue != newValue)
                {
                    if (newValue is bool showVehicles)
                    {
                        control.GeoPlanWorks.Application.ShowVehicles = showVehicles;
                        control.GeoPlanWorks.TryRedraw();
                    }
                }
            }
        }

        /// <summary>
        /// Stores whether the view options are shown, and ViewOptionsPosition places them.
        /// </summary>
        static void ShowViewOptionsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            GeoPlanWorksUI control = bindable as GeoPlanWorksUI;

            if (control != null)
            {
                if (oldValue != newValue)
                {
                    if (newValue is bool showViewOptions)
                    {
                        control.GeoPlanWorks.Application.ShowViewOptions = showViewOptions;
                        control.GeoPlanWorks.TryRedraw();
                    }
                }
            }
        }

        /// <summary>
        /// Stores the simulation type and redraws with no further step.
        /// </summary>
        static void SimulationTypePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            GeoPlanWorksUI control = bindable as GeoPlanWorksUI;

            if (control != null)
            {
                if (oldValue != newValue)
                {
                    if (newValue is SimulationType simulationType)
                    {
                        control.GeoPlanWorks.Application.SimulationType = simulationType;
                        control.GeoPlanWorks.TryRedraw();
                    }
                }
            }
        }

        /// <summary>
        /// A true value calls GeoPlanWorks.SuspendLayout and false calls GeoPlanWorks.ResumeLayout,
        /// and each is followed by TryRedraw. No branch of Application_PropertyChanged handles this
        /// name, so the setting flows only from the control to the component. The control's own
        /// public ResumeLayout has an empty body and does not reach this path.
        /// </summary>
        static void SuspendLayoutPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            GeoPlanWorksUI control = bindable as GeoPlanWorksUI;

            if (control != null)
            {
                if (oldValue != newValue)
                {
                    if (newValue is bool suspendLayout)
                    {
                        if (suspendLayout)
                            control.GeoPlanWorks.SuspendLayout();
                        else
                            control.GeoPlanWorks.ResumeLayout();

                        // TryRedraw is called after either branch, so resuming asks for a redraw
                        // straight away.
                        control.GeoPlanWorks.TryRedraw();
                    }
                }
            }
        }

        /// <summary>
        /// Stores the default vehicle height and redraws.
        /// </summary>
        static void VehicleDefaultHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            GeoPlanWorksUI control = bindable as GeoPlanWorksUI;

            if (control != null)
            {
                if (oldValue != newValue)
                {
                    if (newValue is double vehicleDefaultHeight)
                    {
                        control.GeoPlanWorks.Application.VehicleDefaultHeight = vehicleDefaultHeight ;
                        control.GeoPlanWorks.TryRedraw();
                    }
                }
            }
        }

        /// <summary>
        /// Stores the default vehicle width and redraws, in the same way as the height.
        /// </summary>
        static void VehicleDefaultWidthPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            GeoPlanWorksUI control = bindable as GeoPlanWorksUI;

            if (control != null)
            {
                if (oldValue != newValue)
                {
                    if (newValue is double vehicleDefaultWidth)
                    {
                        control.GeoPlanWorks.Application.VehicleDefaultWidth = vehicleDefaultWidth;
                        control.GeoPlanWorks.TryRedraw();
                    }
                }
            }
        }

        /// <summary>
        /// CalculateZoom runs after the new height is stored and before the redraw, as in
        /// ViewWidthPropertyChanged. Setting width and then height runs CalculateZoom twice, once
        /// per callback.
        /// </summary>
        static void ViewHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            GeoPlanWorksUI control = bindable as GeoPlanWorksUI;

            if (control != null)
            {
                if (oldValue != newValue)
                {
                    if (newValue is double viewHeight)
                    {
                        control.GeoPlanWorks.Application.ViewHeight = viewHeight;
                        // CalculateZoom runs after the store, so it sees the new height. If the
                        // Application then announces a Zoom, Application_PropertyChanged copies it
                        // onto this control.
                        control.GeoPlanWorks.CalculateZoom();
                        control.GeoPlanWorks.TryRedraw();
                    }
                }
            }
        }

        /// <summary>
        /// SetPerspective runs after the new mode is stored, the same step
        /// PerspectiveValuePropertyChanged takes, so a mode switch and a perspective change both
        /// refresh it.
        /// </summary>
        static void ViewModePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            GeoPlanWorksUI control = bindable as GeoPlanWorksUI;

            if (control != null)
            {
                if (oldValue != newValue)
                {
                    if (newValue is ViewMode viewMode)
                    {
                        control.GeoPlanWorks.Application.ViewMode = viewMode ;
                        control.GeoPlanWorks.SetPerspective();
                        control.GeoPlanWorks.TryRedraw();
                    }
                }
            }
        }

        /// <summary>
        /// Stores where the view options are placed and redraws.
        /// </summary>
        static void ViewOptionsPositionPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            GeoPlanWorksUI control = bindable as GeoPlanWorksUI;

            if (control != null)
            {
                if (oldValue != newValue)
                {
                    if (newValue is ViewOptionsPosition viewOptionsPosition)
                    {
                        control.GeoPlanWorks.Application.ViewOptionsPosition = viewOptionsPosition;
                        control.GeoPlanWorks.TryRedraw();
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors ViewHeightPropertyChanged: store the width, run CalculateZoom, then ask for a
        /// redraw.
        /// </summary>
        static void ViewWidthPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            GeoPlanWorksUI control = bindable as GeoPlanWorksUI;

            if (control != null)
            {
                if (oldValue != newValue)
                {
                    if (newValue is double viewWidth)
                    {
                        control.GeoPlanWorks.Application.ViewWidth = viewWidth;
                        control.GeoPlanWorks.CalculateZoom();
                        control.GeoPlanWorks.TryRedraw();
                    }
                }
            }
        }

        /// <summary>
        /// Zoom is stored as given. This callback does not compare it with ZoomInMax or ZoomOutMax.
        /// </summary>
        static void ZoomPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            GeoPlanWorksUI control = bindable as GeoPlanWorksUI;

            if (control != null)
            {
                if (oldValue != newValue)
                {
                    if (newValue is double zoom)
                    {
                        control.GeoPlanWorks.Application.Zoom = zoom;
                        control.GeoPlanWorks.TryRedraw();
                    }
                }
            }
        }

        /// <summary>
        /// Stores the zoom-in limit and redraws. The current Zoom is not re-checked here.
        /// </summary>
        static void ZoomInMaxPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            GeoPlanWorksUI control = bindable as GeoPlanWorksUI;

            if (control != null)
            {
                if (oldValue != newValue)
                {
                    if (newValue is double zoomInMax)
                    {
                        control.GeoPlanWorks.Application.ZoomInMax = zoomInMax;
                        control.GeoPlanWorks.TryRedraw();
                    }
                }
            }
        }

        /// <summary>
        /// Stores the zoom-out limit, handled like ZoomInMax.
        /// </summary>
        static void ZoomOutMaxPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            GeoPlanWorksUI control = bindable as GeoPlanWorksUI;

            if (control != null)
            {
                if (oldValue != newValue)
                {
                    if (newValue is double zoomOutMax)
                    {
                        control.GeoPlanWorks.Application.ZoomOutMax = zoomOutMax;
                        control.GeoPlanWorks.TryRedraw();
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Reads the wrapped component from the bindable store each time, so BareComponent and
        /// every callback follow a swap.
        /// </summary>
        public GeoPlanWorks GeoPlanWorks
        {
            get { return (GeoPlanWorks)GetValue(GeoPlanWorksProperty); }
            set
            {
                // object.Equals deals with null on either side and otherwise defers to the
                // instance's Equals.
                if (Equals(this.GeoPlanWorks, value))
                    return;

                SetValue(GeoPlanWorksProperty, value);

                // SetValue runs GeoPlanWorksPropertyChanged before it returns, so both names are
                // raised after the subscriptions have moved. BareComponent is raised because it
                // returns this same value.
                OnPropertyChanged("BareComponent");
                OnPropertyChanged("GeoPlanWorks");
            }
        }

        /// <summary>
        /// Shows the pattern for the CLR properties below. The getter reads through GetValue with a
        /// cast. The setter returns early when the value equals the current one, which ends the
        /// round trip that starts in Application_PropertyChanged. Otherwise SetValue runs the
        /// static callback and OnPropertyChanged raises the name. Bindings write through SetValue
        /// and bypass this setter.
        /// </summary>
        public CameraView CameraView
        {
            get { return (CameraView)GetValue(CameraViewProperty); }
            set
            {
                if (this.CameraView == value)
                    return;

                SetValue(CameraViewProperty, value);
                OnPropertyChanged("CameraView");
            }
        }

        /// <summary>
        /// The early return keeps a DisplayType copied back from the Application from running its
        /// callback a second time.
        /// </summary>
        public DisplayType DisplayType
        {
            get { return (DisplayType)GetValue(DisplayTypeProperty); }
            set
            {
                if (this.DisplayType == value)
                    return;

                SetValue(DisplayTypeProperty, value);
                OnPropertyChanged("DisplayType");
            }
        }

        /// <summary>
        /// For bool settings, the == check lets only a real flip reach SetValue.
        /// </summary>
        public bool DrawShapeEdges
        {
            get { return (bool)GetValue(DrawShapeEdgesProperty); }
            set
            {
                if (this.DrawShapeEdges == value)
                    return;

                SetValue(DrawShapeEdgesProperty, value);
                OnPropertyChanged("DrawShapeEdges");
            }
        }

        /// <summary>
        /// Same guard as DrawShapeEdges: an unchanged flag returns before SetValue.
        /// </summary>
        public bool DrawSquareGrid
        {
            get { return (bool)GetValue(DrawSquareGridProperty); }
            set
            {
                if (this.DrawSquareGrid == value)
                    return;

                SetValue(DrawSquareGridProperty, value);
                OnPropertyChanged("DrawSquareGrid");
            }
        }

        /// <summary>
        /// The check uses whatever == means for the Solribex Color type.
        /// </summary>
        public Color ImplementDefaultColor
        {
            get { return (Color)GetValue(ImplementDefaultColorProperty); }
            set
            {
                if (this.ImplementDefaultColor == value)
                    return;

                SetValue(ImplementDefaultColorProperty, value);
                OnPropertyChanged("ImplementDefaultColor");
            }
        }

        public double ImplementDefaultHeight
        {
            get { return (double)GetValue(ImplementDefaultHeightProperty); }
            set
            {
                // For doubles, == is false when both sides are NaN, so assigning NaN again passes
                // this check and runs the callback every time.
                if (this.ImplementDefaultHeight == value)
                    return;

                SetValue(ImplementDefaultHeightProperty, value);
                OnPropertyChanged("ImplementDefaultHeight");
            }
        }

        public int ImplementDefaultSections
        {
            get { return (int)GetValue(ImplementDefaultSectionsProperty); }
            set
            {
                // An int compares by value, so assigning the same count twice stops here.
                if (this.ImplementDefaultSections == value)
                    return;

                SetValue(ImplementDefaultSectionsProperty, value);
                OnPropertyChanged("ImplementDefaultSections");
            }
        }

        public ImplementType ImplementDefaultType
        {
            get { return (ImplementType)GetValue(ImplementDefaultTypeProperty); }
            set
            {
                // Compares with the current type before storing, like the other settings.
                if (this.ImplementDefaultType == value)
                    return;

                SetValue(ImplementDefaultTypeProperty, value);
                OnPropertyChanged("ImplementDefaultType");
            }
        }
        public double ImplementDefaultWidtht
        {
            get { return (double)GetValue(ImplementDefaultWidthtProperty); }
            set
            {
                // Compared as a double; as with ImplementDefaultHeight, a NaN value always passes.
                if (this.ImplementDefaultWidtht == value)
                    return;

                SetValue(ImplementDefaultWidthtProperty, value);
                OnPropertyChanged("ImplementDefaultWidtht");
            }
        }

        public JoystickPosition JoystickPosition
        {
            get { return (JoystickPosition)GetValue(JoystickPositionProperty); }
            set
            {
                // The early return stops an echo from the Application before SetValue.
                if (this.JoystickPosition == value)
                    return;

                SetValue(JoystickPositionProperty, value);
                OnPropertyChanged("JoystickPosition");
            }
        }

        public bool MultiShape
        {
            get { return (bool)GetValue(MultiShapeProperty); }
            set
            {
                // A real change here reaches MultiShapePropertyChanged and so ComposeDrawing,
                // which makes this one of the costlier settings to toggle.
                if (this.MultiShape == value)
                    return;

                SetValue(MultiShapeProperty, value);
                OnPropertyChanged("MultiShape");
            }
        }

        public double PerspectiveIncrement
        {
            get { return (double)GetValue(PerspectiveIncrementProperty); }
            set
            {
                // Compared as a double before SetValue, like the other perspective settings.
                if (this.PerspectiveIncrement == value)
                    return;

                SetValue(PerspectiveIncrementProperty, value);
                OnPropertyChanged("PerspectiveIncrement");
            }
        }

        public double PerspectiveValue
        {
            get { return (double)GetValue(PerspectiveValueProperty); }
            set
            {
                // Each real change reaches SetPerspective through the callback, so only a changed
                // value costs a perspective update.
                if (this.PerspectiveValue == value)
                    return;

                SetValue(PerspectiveValueProperty, value);
                OnPropertyChanged("PerspectiveValue");
            }
        }

        public double PerspectiveValueMax
        {
            get { return (double)GetValue(PerspectiveValueMaxProperty); }
            set
            {
                // A repeated equal maximum returns here without touching the Application.
                if (this.PerspectiveValueMax == value)
                    return;

                SetValue(PerspectiveValueMaxProperty, value);
                OnPropertyChanged("PerspectiveValueMax");
            }
        }

        public double PerspectiveValueMin
        {
            get { return (double)GetValue(PerspectiveValueMinProperty); }
            set
            {
                // Same double check as PerspectiveValueMax.
                if (this.PerspectiveValueMin == value)
                    return;

                SetValue(PerspectiveValueMinProperty, value);
                OnPropertyChanged("PerspectiveValueMin");
            }
        }

        public int PointsToRecoverVisibleEdges
        {
            get { return (int)GetValue(PointsToRecoverVisibleEdgesProperty); }
            set
            {
                // An int check: an equal count returns before SetValue.
                if (this.PointsToRecoverVisibleEdges == value)
                    return;

                SetValue(PointsToRecoverVisibleEdgesProperty, value);
                OnPropertyChanged("PointsToRecoverVisibleEdges");
            }
        }

        public Color SectionDefaultActiveColor
        {
            get { return (Color)GetValue(SectionDefaultActiveColorProperty); }
            set
            {
                // Raises "SectionDefaultActiveColor", the same string Application_PropertyChanged
                // matches, although the callback behind SetValue spells it differently.
                if (this.SectionDefaultActiveColor == value)
                    return;

                SetValue(SectionDefaultActiveColorProperty, value);
                OnPropertyChanged("SectionDefaultActiveColor");
            }
        }

        public Color SectionDefaultInactiveColor
        {
            get { return (Color)GetValue(SectionDefaultInactiveColorProperty); }
            set
            {
                // Handled like the active colour, with its own callback name word order.
                if (this.SectionDefaultInactiveColor == value)
                    return;

                SetValue(SectionDefaultInactiveColorProperty, value);
                OnPropertyChanged("SectionDefaultInactiveColor");
            }
        }

        public Color SectionDefaultWorkColor
        {
            get { return (Color)GetValue(SectionDefaultWorkColorProperty); }
            set
            {
                // Compared with == on the Solribex Color before storing.
                if (this.SectionDefaultWorkColor == value)
                    return;

                SetValue(SectionDefaultWorkColorProperty, value);
                OnPropertyChanged("SectionDefaultWorkColor");
            }
        }

        public double SectionDefaultHeight
        {
            get { return (double)GetValue(SectionDefaultHeightProperty); }
            set
            {
                // Equal heights return early. NaN always passes.
                if (this.SectionDefaultHeight == value)
                    return;

                SetValue(SectionDefaultHeightProperty, value);
                OnPropertyChanged("SectionDefaultHeight");
            }
        }

        public double SectionDefaultVerticalOffset
        {
            get { return (double)GetValue(SectionDefaultVerticalOffsetProperty); }
            set
            {
                // Equal offsets return early, so the Application is not written twice for one
                // value.
                if (this.SectionDefaultVerticalOffset == value)
                    return;

                SetValue(SectionDefaultVerticalOffsetProperty, value);
                OnPropertyChanged("SectionDefaultVerticalOffset");
            }
        }

        public double SectionDefaultWidth
        {
            get { return (double)GetValue(SectionDefaultWidthProperty); }
            set
            {
                // Same double guard as the section height and offset.
                if (this.SectionDefaultWidth == value)
                    return;

                SetValue(SectionDefaultWidthProperty, value);
                OnPropertyChanged("SectionDefaultWidth");
            }
        }

        public ShapeListAligment ShapeListAligment
        {
            get { return (ShapeListAligment)GetValue(ShapeListAligmentProperty); }
            set
            {
                // An equal alignment returns before SetValue.
                if (this.ShapeListAligment == value)
                    return;

                SetValue(ShapeListAligmentProperty, value);
                OnPropertyChanged("ShapeListAligment");
            }
        }

        public ShapeListPosition ShapeListPosition
        {
            get { return (ShapeListPosition)GetValue(ShapeListPositionProperty); }
            set
            {
                // An equal position returns before SetValue.
                if (this.ShapeListPosition == value)
                    return;

                SetValue(ShapeListPositionProperty, value);
                OnPropertyChanged("ShapeListPosition");
            }
        }

        /// <summary>
        /// ObservableCollection does not override Equals, so this is a reference check. A different
        /// instance holding the same shapes still counts as a change and rewires everything through
        /// ShapesPropertyChanged.
        /// </summary>
        public ObservableCollection<ObjectShape> Shapes
        {
            get { return (ObservableCollection<ObjectShape>)GetValue(ShapesProperty); }
            set
            {
                if (Equals(this.Shapes, value))
                    return ;

                SetValue(ShapesProperty, value);
                // Application_PropertyChanged calls this setter with the Application's own
                // collection, which ShapesPropertyChanged then hands straight back to the
                // Application.
                OnPropertyChanged("Shapes");
            }
        }

        public bool ShowImplementBar
        {
            get { return (bool)GetValue(ShowImplementBarProperty); }
            set
            {
                // An unchanged flag returns before SetValue.
                if (this.ShowImplementBar == value)
                    return;

                SetValue(ShowImplementBarProperty, value);
                OnPropertyChanged("ShowImplementBar");
            }
        }

        public bool ShowJoystick
        {
            get { return (bool)GetValue(ShowJoystickProperty); }
            set
            {
                // An unchanged flag returns before SetValue, as for the other Show settings.
                if (this.ShowJoystick == value)
                    return;

                SetValue(ShowJoystickProperty, value);
                OnPropertyChanged("ShowJoystick");
            }
        }

        public bool ShowShapeList
        {
            get { return (bool)GetValue(ShowShapeListProperty); }
            set
            {
                // Same bool guard as the other Show settings.
                if (this.ShowShapeList == value)
                    return;

                SetValue(ShowShapeListProperty, value);
                OnPropertyChanged("ShowShapeList");
            }
        }

        public bool ShowVehicles
        {
            get { return (bool)GetValue(ShowVehiclesProperty); }
            set
            {
                // Same bool guard, so only a real flip toggles vehicle display.
                if (this.ShowVehicles == value)
                    return;

                SetValue(ShowVehiclesProperty, value);
                OnPropertyChanged("ShowVehicles");
            }
        }

        public bool ShowViewOptions
        {
            get { return (bool)GetValue(ShowViewOptionsProperty); }
            set
            {
                // Same bool guard as the other Show settings.
                if (this.ShowViewOptions == value)
                    return;

                SetValue(ShowViewOptionsProperty, value);
                OnPropertyChanged("ShowViewOptions");
            }
        }

        public SimulationType SimulationType
        {
            get { return (SimulationType)GetValue(SimulationTypeProperty); }
            set
            {
                // An equal type returns before SetValue.
                if (this.SimulationType == value)
                    return;

                SetValue(SimulationTypeProperty, value);
                OnPropertyChanged("SimulationType");
            }
        }

        /// <summary>
        /// This is the only mirrored setting that Application_PropertyChanged never copies back, so
        /// its value reflects only what the page or code set on the control.
        /// </summary>
        public bool SuspendLayout
        {
            get { return (bool)GetValue(SuspendLayoutProperty); }
            set
            {
                // Repeating the same flag returns here, so SuspendLayout and ResumeLayout on the
                // component are not called twice in a row through this setter.
                if (this.SuspendLayout == value)
                    return;

                SetValue(SuspendLayoutProperty, value);
                OnPropertyChanged("SuspendLayout");
            }
        }

        public double VehicleDefaultHeight
        {
            get { return (double)GetValue(VehicleDefaultHeightProperty); }
            set
            {
                // Compared as a double before storing.
                if (this.VehicleDefaultHeight == value)
                    return;

                SetValue(VehicleDefaultHeightProperty, value);
                OnPropertyChanged("VehicleDefaultHeight");
            }
        }

        public double VehicleDefaultWidth
        {
            get { return (double)GetValue(VehicleDefaultWidthProperty); }
            set
            {
                // Compared as a double before storing, like the height.
                if (this.VehicleDefaultWidth == value)
                    return;

                SetValue(VehicleDefaultWidthProperty, value);
                OnPropertyChanged("VehicleDefaultWidth");
            }
        }

        public double ViewHeight
        {
            get { return (double)GetValue(ViewHeightProperty); }
            set
            {
                // An equal height returns here, so CalculateZoom is not rerun for it.
                if (this.ViewHeight == value)
                    return;

                SetValue(ViewHeightProperty, value);
                OnPropertyChanged("ViewHeight");
            }
        }

        public ViewMode ViewMode
        {
            get { return (ViewMode)GetValue(ViewModeProperty); }
            set
            {
                // An equal mode returns before SetPerspective can run again.
                if (this.ViewMode == value)
                    return;

                SetValue(ViewModeProperty, value);
                OnPropertyChanged("ViewMode");
            }
        }

        public ViewOptionsPosition ViewOptionsPosition
        {
            get { return (ViewOptionsPosition)GetValue(ViewOptionsPositionProperty); }
            set
            {
                // An equal position returns before SetValue.
                if (this.ViewOptionsPosition == value)
                    return;

                SetValue(ViewOptionsPositionProperty, value);
                OnPropertyChanged("ViewOptionsPosition");
            }
        }

        public double ViewWidth
        {
            get { return (double)GetValue(ViewWidthProperty); }
            set
            {
                // An equal width returns here, so CalculateZoom is not rerun.
                if (this.ViewWidth == value)
                    return;

                SetValue(ViewWidthProperty, value);
                OnPropertyChanged("ViewWidth");
            }
        }

        public double Zoom
        {
            get { return (double)GetValue(ZoomProperty); }
            set
            {
                // This check is what stops a Zoom announced after CalculateZoom from echoing back
                // once the values agree.
                if (this.Zoom == value)
                    return;

                SetValue(ZoomProperty, value);
                OnPropertyChanged("Zoom");
            }
        }

        public double ZoomInMax
        {
            get { return (double)GetValue(ZoomInMaxProperty); }
            set
            {
                // Compared as a double before storing.
                if (this.ZoomInMax == value)
                    return;

                SetValue(ZoomInMaxProperty, value);
                OnPropertyChanged("ZoomInMax");
            }
        }

        public double ZoomOutMax
        {
            get { return (double)GetValue(ZoomOutMaxProperty); }
            set
            {
                // Compared as a double before storing.
                if (this.ZoomOutMax == value)
                    return;

                SetValue(ZoomOutMaxProperty, value);
                OnPropertyChanged("ZoomOutMax");
            }
        }

        #endregion

        /// <summary>
        /// This method is a <strong>place holder</strong>  ot this IDE version.
        /// </summary>
        public void ResumeLayout()
        {
        }

        #endregion

        #region Protect properties

        /// <summary>
        /// The base class reaches the wrapped component through this. The GeoPlanWorks setter
        /// raises "BareComponent" whenever the component changes.
        /// </summary>
        protected override Solribex.Drawing.Presentation.Component BareComponent
        {
            get { return this.GeoPlanWorks; }
        }

        #endregion

        #region Public static fields 

        /// <summary>
        /// Every BindableProperty here is created with a null default, TwoWay binding mode, no
        /// validation and a change callback. The name string must equal the CLR property name,
        /// because OnPropertyChanged and the Application's notifications use the same strings.
        /// </summary>
        public static readonly BindableProperty GeoPlanWorksProperty = BindableProperty.Create("GeoPlanWorks", typeof(GeoPlanWorks), typeof(GeoPlanWorksUI), null, BindingMode.TwoWay, null, GeoPlanWorksPropertyChanged) ;

        public static readonly BindableProperty CameraViewProperty = BindableProperty.Create("CameraView", typeof(CameraView), typeof(GeoPlanWorksUI), null, BindingMode.TwoWay, null, CameraViewPropertyChanged);
        public static readonly BindableProperty DisplayTypeProperty = BindableProperty.Create("DisplayType", typeof(DisplayType), typeof(GeoPlanWorksUI), null, BindingMode.TwoWay, null, DisplayTypePropertyChanged) ;
        /// <summary>
        /// TwoWay mode means that when Application_PropertyChanged writes a new value onto the
        /// control, a binding on this property passes it back to its source.
        /// </summary>
        public static readonly BindableProperty DrawShapeEdgesProperty = BindableProperty.Create("DrawShapeEdges", typeof(bool), typeof(GeoPlanWorksUI), null, BindingMode.TwoWay, null, DrawShapeEdgesPropertyChanged) ;
        public static readonly BindableProperty DrawSquareGridProperty = BindableProperty.Create("DrawSquareGrid", typeof(bool), typeof(GeoPlanWorksUI), null, BindingMode.TwoWay, null, DrawSquareGridPropertyChanged) ;
        public static readonly BindableProperty ImplementDefaultColorProperty = BindableProperty.Create("ImplementDefaultColor", typeof(Color), typeof(GeoPlanWorksUI), null, BindingMode.TwoWay, null, ImplementDefaultColorPropertyChanged) ;
        public static readonly BindableProperty ImplementDefaultHeightProperty = BindableProperty.Create("ImplementDefaultHeight", typeof(double), typeof(GeoPlanWorksUI), null, BindingMode.TwoWay, null, ImplementDefaultHeightPropertyChanged) ;
        public static readonly BindableProperty ImplementDefaultSectionsProperty = BindableProperty.Create("ImplementDefaultSections", typeof(int), typeof(GeoPlanWorksUI), null, BindingMode.TwoWay, null, ImplementDefaultSectionsPropertyChanged) ;
        public static readonly BindableProperty ImplementDefaultTypeProperty = BindableProperty.Create("ImplementDefaultType", typeof(ImplementType), typeof(GeoPlanWorksUI), null, BindingMode.TwoWay, null, ImplementDefaultTypePropertyChanged) ;
        public static readonly BindableProperty ImplementDefaultWidthtProperty = BindableProperty.Create("ImplementDefaultWidtht", typeof(double), typeof(GeoPlanWorksUI), null, BindingMode.TwoWay, null, ImplementDefaultWidthtPropertyChanged) ;
        public static readonly BindableProperty JoystickPositionProperty = BindableProperty.Create("JoystickPosition", typeof(JoystickPosition), typeof(GeoPlanWorksUI), null, BindingMode.TwoWay, null, JoystickPositionPropertyChanged) ;
        public static readonly BindableProperty MultiShapeProperty = BindableProperty.Create("MultiShape", typeof(bool), typeof(GeoPlanWorksUI), null, BindingMode.TwoWay, null, MultiShapePropertyChanged) ;
        public static readonly BindableProperty PerspectiveIncrementProperty = BindableProperty.Create("PerspectiveIncrement", typeof(double), typeof(GeoPlanWorksUI), null, BindingMode.TwoWay, null, PerspectiveIncrementPropertyChanged) ;
        public static readonly BindableProperty PerspectiveValueProperty = BindableProperty.Create("PerspectiveValue", typeof(double), typeof(GeoPlanWorksUI), null, BindingMode.TwoWay, null, PerspectiveValuePropertyChanged) ;
        public static readonly BindableProperty PerspectiveValueMaxProperty = BindableProperty.Create("PerspectiveValueMax", typeof(double), typeof(GeoPlanWorksUI), null, BindingMode.TwoWay, null, PerspectiveValueMaxPropertyChanged) ;
        public static readonly BindableProperty PerspectiveValueMinProperty = BindableProperty.Create("PerspectiveValueMin", typeof(double), typeof(GeoPlanWorksUI), null, BindingMode.TwoWay, null, PerspectiveValueMinPropertyChanged) ;
        public static readonly BindableProperty PointsToRecoverVisibleEdgesProperty = BindableProperty.Create("PointsToRecoverVisibleEdges", typeof(int), typeof(GeoPlanWorksUI), null, BindingMode.TwoWay, null, PointsToRecoverVisibleEdgesPropertyChanged) ;
        /// <summary>
        /// The callback's name differs in word order from the property, but this pairing is what
        /// connects SectionDefaultActiveColor to the Application.
        /// </summary>
        public static readonly BindableProperty SectionDefaultActiveColorProperty = BindableProperty.Create("SectionDefaultActiveColor", typeof(Color), typeof(GeoPlanWorksUI), null, BindingMode.TwoWay, null, SectionActiveDefaultColorPropertyChanged) ;
        public static readonly BindableProperty SectionDefaultInactiveColorProperty = BindableProperty.Create("SectionDefaultInactiveColor", typeof(Color), typeof(GeoPlanWorksUI), null, BindingMode.TwoWay, null, SectionInactiveDefaultColorPropertyChanged) ;
        public static readonly BindableProperty SectionDefaultWorkColorProperty = BindableProperty.Create("SectionDefaultWorkColor", typeof(Color), typeof(GeoPlanWorksUI), null, BindingMode.TwoWay, null, SectionDefaultWorkColorPropertyChanged) ;
        public static readonly BindableProperty SectionDefaultHeightProperty = BindableProperty.Create("SectionDefaultHeight", typeof(double), typeof(GeoPlanWorksUI), null, BindingMode.TwoWay, null, SectionDefaultHeightPropertyChanged) ;
        public static readonly BindableProperty SectionDefaultVerticalOffsetProperty = BindableProperty.Create("SectionDefaultVerticalOffset", typeof(double), typeof(GeoPlanWorksUI), null, BindingMode.TwoWay, null, SectionDefaultVerticalOffsetPropertyChanged) ;
        public static readonly BindableProperty SectionDefaultWidthProperty = BindableProperty.Create("SectionDefaultWidth", typeof(double), typeof(GeoPlanWorksUI), null, BindingMode.TwoWay, null, SectionDefaultWidthPropertyChanged) ;
        public static readonly BindableProperty ShapeListAligmentProperty = BindableProperty.Create("ShapeListAligment", typeof(ShapeListAligment), typeof(GeoPlanWorksUI), null, BindingMode.TwoWay, null, ShapeListAligmentPropertyChanged) ;
        public static readonly BindableProperty ShapeListPositionProperty = BindableProperty.Create("ShapeListPosition", typeof(ShapeListPosition), typeof(GeoPlanWorksUI), null, BindingMode.TwoWay, null, ShapeListPositionPropertyChanged) ;
        /// <summary>
        /// The type is ObservableCollection&lt;ObjectShape&gt;, which provides the
        /// CollectionChanged and Contains that ShapesPropertyChanged and
        /// Application_PropertyChanged use.
        /// </summary>
        public static readonly BindableProperty ShapesProperty = BindableProperty.Create("Shapes", typeof(ObservableCollection<ObjectShape>), typeof(GeoPlanWorksUI), null, BindingMode.TwoWay, null, ShapesPropertyChanged) ;
        public static readonly BindableProperty ShowImplementBarProperty = BindableProperty.Create("ShowImplementBar", typeof(bool), typeof(GeoPlanWorksUI), null, BindingMode.TwoWay, null, ShowImplementBarPropertyChanged) ;
        public static readonly BindableProperty ShowJoystickProperty = BindableProperty.Create("ShowJoystick", typeof(bool), typeof(GeoPlanWorksUI), null, BindingMode.TwoWay, null, ShowJoystickPropertyChanged) ;
        public static readonly BindableProperty ShowShapeListProperty = BindableProperty.Create("ShowShapeList", typeof(bool), typeof(GeoPlanWorksUI), null, BindingMode.TwoWay, null, ShowShapeListPropertyChanged) ;
        public static readonly BindableProperty ShowVehiclesProperty = BindableProperty.Create("ShowVehicles", typeof(bool), typeof(GeoPlanWorksUI), null, BindingMode.TwoWay, null, ShowVehiclesPropertyChanged) ;
        public static readonly BindableProperty ShowViewOptionsProperty = BindableProperty.Create("ShowViewOptions", typeof(bool), typeof(GeoPlanWorksUI), null, BindingMode.TwoWay, null, ShowViewOptionsPropertyChanged) ;
        public static readonly BindableProperty SimulationTypeProperty = BindableProperty.Create("SimulationType", typeof(SimulationType), typeof(GeoPlanWorksUI), null, BindingMode.TwoWay, null, SimulationTypePropertyChanged) ;
        /// <summary>
        /// Registered like the others, but its callback calls SuspendLayout or ResumeLayout on the
        /// component instead of storing a value on the Application.
        /// </summary>
        public static readonly BindableProperty SuspendLayoutProperty = BindableProperty.Create("SuspendLayout", typeof(bool), typeof(GeoPlanWorksUI), null, BindingMode.TwoWay, null, SuspendLayoutPropertyChanged) ;
        public static readonly BindableProperty VehicleDefaultHeightProperty = BindableProperty.Create("VehicleDefaultHeight", typeof(double), typeof(GeoPlanWorksUI), null, BindingMode.TwoWay, null, VehicleDefaultHeightPropertyChanged) ;
        public static readonly BindableProperty VehicleDefaultWidthProperty = BindableProperty.Create("VehicleDefaultWidth", typeof(double), typeof(GeoPlanWorksUI), null, BindingMode.TwoWay, null, VehicleDefaultWidthPropertyChanged) ;
        public static readonly BindableProperty ViewHeightProperty = BindableProperty.Create("ViewHeight", typeof(double), typeof(GeoPlanWorksUI), null, BindingMode.TwoWay, null, ViewHeightPropertyChanged) ;
        public static readonly BindableProperty ViewModeProperty = BindableProperty.Create("ViewMode", typeof(ViewMode), typeof(GeoPlanWorksUI), null, BindingMode.TwoWay, null, ViewModePropertyChanged) ;
        public static readonly BindableProperty ViewOptionsPositionProperty = BindableProperty.Create("ViewOptionsPosition", typeof(ViewOptionsPosition), typeof(GeoPlanWorksUI), null, BindingMode.TwoWay, null, ViewOptionsPositionPropertyChanged) ;
        public static readonly BindableProperty ViewWidthProperty = BindableProperty.Create("ViewWidth", typeof(double), typeof(GeoPlanWorksUI), null, BindingMode.TwoWay, null, ViewWidthPropertyChanged) ;
        public static readonly BindableProperty ZoomProperty = BindableProperty.Create("Zoom", typeof(double), typeof(GeoPlanWorksUI), null, BindingMode.TwoWay, null, ZoomPropertyChanged) ;
        public static readonly BindableProperty ZoomInMaxProperty = BindableProperty.Create("ZoomInMax", typeof(double), typeof(GeoPlanWorksUI), null, BindingMode.TwoWay, null, ZoomInMaxPropertyChanged) ;
        public static readonly BindableProperty ZoomOutMaxProperty = BindableProperty.Create("ZoomOutMax", typeof(double), typeof(GeoPlanWorksUI), null, BindingMode.TwoWay, null, ZoomOutMaxPropertyChanged) ;
        #endregion

        #region Private Methods

        #region Event treatment 

        /// <summary>
        /// One handler serves two kinds of sender. For the AppGeoPlan, the changed setting is
        /// copied onto the same-named property of this control. For each ObjectShape, the change
        /// only triggers a redraw. Names are matched as exact strings, and a name not in the chain,
        /// or a sender of any other type, is ignored. Writing through the CLR properties keeps
        /// their equality checks, so a value echoed back to the Application is stopped at the
        /// setter.
        /// </summary>
        private void Application_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if ( sender is AppGeoPlan appGeoPlan)
            {
                #region AppGeoPlan ProperyChanged
                if ( e.PropertyName == "CameraView")
                {
                    // Assigning here runs CameraViewPropertyChanged, which stores the camera back
                    // on the Application and calls TryRedraw. One change seen from the Application
                    // therefore costs one redraw request on this side.
                    this.CameraView = appGeoPlan.CameraView ;
                }
                else if ( e.PropertyName == "DisplayType")
                {
                    this.DisplayType = appGeoPlan.DisplayType ;
                }
                else if (e.PropertyName == "DrawShapeEdges")
                {
                    this.DrawShapeEdges = appGeoPlan.DrawShapeEdges ;
                }
                else if (e.PropertyName == "DrawSquareGrid")
                {
                    this.DrawSquareGrid = appGeoPlan.DrawSquareGrid ;
                }
                else if (e.PropertyName == "ImplementDefaultColor")
                {
                    this.ImplementDefaultColor = appGeoPlan.ImplementDefaultColor ;
                }
                else if (e.PropertyName == "ImplementDefaultHeight")
                {
                    this.ImplementDefaultHeight = appGeoPlan.ImplementDefaultHeight;
                }
                else if (e.PropertyName == "ImplementDefaultSections")
                {
                    this.ImplementDefaultSections = appGeoPlan.ImplementDefaultSections;
                }
                else if (e.PropertyName == "ImplementDefaultType")
                {
                    this.ImplementDefaultType = appGeoPlan.ImplementDefaultType;
                }
                else if (e.PropertyName == "ImplementDefaultWidtht")
                {
                    this.ImplementDefaultWidtht = appGeoPlan.ImplementDefaultWidtht;
                }
                else if (e.PropertyName == "JoystickPosition")
                {
                    this.JoystickPosition = appGeoPlan.JoystickPosition;
                }
                else if (e.PropertyName == "MultiShape")
                {
                    // A MultiShape change from the Application also reaches ComposeDrawing,
                    // through MultiShapePropertyChanged.
                    this.MultiShape = appGeoPlan.MultiShape;
                }
                else if (e.PropertyName == "PerspectiveIncrement")
                {
                    this.PerspectiveIncrement = appGeoPlan.PerspectiveIncrement;
                }
                else if (e.PropertyName == "PerspectiveValue")
                {
                    // The copied value runs SetPerspective on the way back through
                    // PerspectiveValuePropertyChanged.
                    this.PerspectiveValue = appGeoPlan.PerspectiveValue;
                }
                else if (e.PropertyName == "PerspectiveValueMax")
                {
                    this.PerspectiveValueMax = appGeoPlan.PerspectiveValueMax ;
                }
                else if (e.PropertyName == "PerspectiveValueMin")
                {

                    this.PerspectiveValueMin = appGeoPlan.PerspectiveValueMin ;
                }
                else if (e.PropertyName == "PointsToRecoverVisibleEdges")
                {
                    this.PointsToRecoverVisibleEdges = appGeoPlan.PointsToRecoverVisibleEdges;
                }
                else if (e.PropertyName == "SectionDefaultActiveColor")
                {
                    this.SectionDefaultActiveColor = appGeoPlan.SectionDefaultActiveColor;
                }
                else if (e.PropertyName == "SectionDefaultInactiveColor")
                {
                    this.SectionDefaultInactiveColor = appGeoPlan.SectionDefaultInactiveColor;
                }
                else if (e.PropertyName == "SectionDefaultWorkColor")
                {
                    this.SectionDefaultWorkColor = appGeoPlan.SectionDefaultWorkColor ;
                }
                else if (e.PropertyName == "SectionDefaultHeight")
                {
                    this.SectionDefaultHeight = appGeoPlan.SectionDefaultHeight;
                }
                else if (e.PropertyName == "SectionDefaultVerticalOffset")
                {
                    this.SectionDefaultVerticalOffset = appGeoPlan.SectionDefaultVerticalOffset;
                }
                else if (e.PropertyName == "SectionDefaultWidth")
                {
                    this.SectionDefaultWidth = appGeoPlan.SectionDefaultWidth;
                }
                else if (e.PropertyName == "ShapeListAligment")
                {
                    this.ShapeListAligment = appGeoPlan.ShapeListAligment;
                }
                else if (e.PropertyName == "ShapeListPosition")
                {
                    this.ShapeListPosition = appGeoPlan.ShapeListPosition;
                }
                else if (e.PropertyName == "Shapes")
                {
                    // Setting Shapes rewires the collection and its shapes through
                    // ShapesPropertyChanged before ComposeDrawing runs.
                    this.Shapes = appGeoPlan.Shapes ;
                    // ComposeDrawing is called even when the setter found the same collection and
                    // returned early, so every "Shapes" announcement recomposes the drawing.
                    this.GeoPlanWorks.ComposeDrawing();
                }
                else if (e.PropertyName == "ShowImplementBar")
                {
                    this.ShowImplementBar = appGeoPlan.ShowImplementBar;
                }
                else if (e.PropertyName == "ShowJoystick")
                {
                    this.ShowJoystick = appGeoPlan.ShowJoystick;
                }
                else if (e.PropertyName == "ShowShapeList")
                {

                    this.ShowShapeList = appGeoPlan.ShowShapeList;
                }
                else if (e.PropertyName == "ShowVehicles")
                {
                    this.ShowVehicles = appGeoPlan.ShowVehicles ;
                }
                else if (e.PropertyName == "ShowViewOptions")
                {
                    this.ShowViewOptions = appGeoPlan.ShowViewOptions;
                }
                else if (e.PropertyName == "SimulationType")
                {
                    this.SimulationType = appGeoPlan.SimulationType;
                }
                else if (e.PropertyName == "VehicleDefaultHeight")
                {
                    this.VehicleDefaultHeight = appGeoPlan.VehicleDefaultHeight;
                }
                else if (e.PropertyName == "VehicleDefaultWidth")
                {

                    this.VehicleDefaultWidth = appGeoPlan.VehicleDefaultWidth;
                }
                else if (e.PropertyName == "ViewHeight")
                {

                    // Copying ViewHeight runs ViewHeightPropertyChanged and so CalculateZoom.
                    this.ViewHeight = appGeoPlan.ViewHeight;
                }
                else if (e.PropertyName == "ViewMode")
                {
                    this.ViewMode = appGeoPlan.ViewMode;
                }
                else if (e.PropertyName == "ViewOptionsPosition")
                {
                    this.ViewOptionsPosition = appGeoPlan.ViewOptionsPosition;
                }
                else if (e.PropertyName == "ViewWidth")
                {
                    // Copying ViewWidth runs CalculateZoom in the same way.
                    this.ViewWidth = appGeoPlan.ViewWidth;
                }
                else if (e.PropertyName == "Zoom")
                {
                    // An equal Zoom stops at the setter, which ends a chain that began with
                    // CalculateZoom.
                    this.Zoom = appGeoPlan.Zoom;
                }
                else if (e.PropertyName == "ZoomInMax")
                {
                    this.ZoomInMax = appGeoPlan.ZoomInMax;
                }
                else if (e.PropertyName == "ZoomOutMax")
                {
                    this.ZoomOutMax = appGeoPlan.ZoomOutMax;
                }
                #endregion
            }
            else if (sender is ObjectShape objectShape )
            {
                #region ObjectShape PropertyChanged
                // A shape no longer in Shapes, cleared by a Reset that names no old items, is let
                // go at its next change and redraws nothing.
                if (this.Shapes?.Contains(objectShape) != true)
                {
                    // When Shapes is null, the ?. yields null, which is not true, so every shape
                    // is detached this way. Contains walks the collection, so each shape
                    // notification costs a linear search over Shapes.
                    objectShape.PropertyChanged -= this.Application_PropertyChanged;
                    return;
                }
                // Position and Heading changes call Translate and then Redraw, not TryRedraw. A
                // Heading change goes this way only while the Application reports no vehicle in
                // movement. For example, a Heading change during movement falls to the last branch
                // and gets only TryRedraw, like any other property.
                if (e.PropertyName == "Position")
                {
                    this.GeoPlanWorks.Translate();
                    this.GeoPlanWorks.Redraw();
                }
                else if (e.PropertyName == "Heading" && !this.GeoPlanWorks.Application.HasVehicleInMovement)
                {
                    this.GeoPlanWorks.Translate();
                    this.GeoPlanWorks.Redraw();
                }
                else
                {
                    // Any other property of a shape still in Shapes asks for a redraw without
                    // Translate.
                    this.GeoPlanWorks.TryRedraw();
                }
                #endregion
            }
        }

        /// <summary>
        /// Attached to the Shapes collection by ShapesPropertyChanged. It raises "Shapes" on every
        /// change, then moves the per-shape subscriptions to match the change.
        /// </summary>
        private void Shapes_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Raised before the subscriptions change, so a listener reacting to "Shapes" sees the
            // collection already changed but the new shapes not yet wired.
            OnPropertyChanged("Shapes") ;

            // NewItems and OldItems are null for actions that carry no items, such as Reset.
            // Shapes removed by a Reset keep their subscriptions here until their next change,
            // which Application_PropertyChanged ignores and unsubscribes.
            if ( e.NewItems != null)
            {
                // For a Move, the moved shape is in both NewItems and OldItems. It is subscribed
                // here and unsubscribed below, which leaves its one earlier subscription in place.
                // For a Replace, the new shape is subscribed and the old one released.
                foreach (ObjectShape shape in e.NewItems)
                    shape.PropertyChanged += this.Application_PropertyChanged;
            }

            if (e.OldItems != null)
            {
                // Removing the handler from a shape that was never subscribed does nothing, so old
                // items wired some other way are handled the same.
                foreach ( ObjectShape shape in e.OldItems)
                    shape.PropertyChanged -= this.Application_PropertyChanged;
            }
        }
        #endregion

        #endregion
    }
}
