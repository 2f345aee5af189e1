/*
 * Keeps the drawing in step with the objects it shows. The collection handlers hook and unhook
 * change events on DeviceController, DeviceWorking and ShapeGraph items as they enter or leave the
 * bound collections, and they mirror each change into WorkManagement.Worker. Property changes from
 * those items, and from the worker itself, all arrive at Application_PropertyChanged. That handler
 * decides from the property name alone how much of the drawing to prepare before it asks for a
 * redraw. Changes inside a controller's alarm and telemetry groups instead pass the first
 * controller to ShowTelemetries.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Solribex.Presentation.View.Components.GeoWorker.Types;
using Solribex.Presentation.View.Components.GeoWorker.WorkerSettings;

namespace Solribex.Presentation.View.Components.XamarinForms
{
    public partial class WorkerManagementUI
    {
        #region Context
        /// <summary>
        /// Receives PropertyChanged from the worker and from every DeviceController, DeviceWorking
        /// and ShapeGraph subscribed here or in the property callbacks. The sender is never read,
        /// so the same name has the same effect whichever object raised it. A name with no case,
        /// including a null or empty one, matches nothing and the handler returns without any call.
        /// </summary>
        private void Application_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The cases form tiers. Most only call TryRedraw, while some first run a preparing
            // call on WorkManagement: ComposeDrawing, SetPerspective, CalculateZoom or
            // ChangeDeviceWorkingPosition. The preparing call always comes before the redraw
            // request.
            switch (e.PropertyName)
            {
                case nameof(CameraView):
                    WorkManagement.TryRedraw();
                    break;
                // Section, DeviceWorkings, Shapes and SimulationType are the only names here that
                // call ComposeDrawing before redrawing.
                case nameof(Section):
                    WorkManagement.ComposeDrawing();
                    WorkManagement.TryRedraw();
                    break;
                case nameof(DeviceWorkingApplyingDefaultColor):
                    WorkManagement.TryRedraw();
                    break;
                case nameof(DeviceWorkingApplyingDefaultHeight):
                    WorkManagement.TryRedraw();
                    break;
                case nameof(DeviceWorkingApplyingDefaultSections):
                    WorkManagement.TryRedraw();
                    break;
                case nameof(DeviceWorkingApplyingDefaultWidtht):
                    WorkManagement.TryRedraw();
                    break;
                case nameof(DeviceWorkingApplyingDefaultWorkColor):
                    WorkManagement.TryRedraw();
                    break;
                case nameof(DeviceWorkingDefaultHeight):
                    WorkManagement.TryRedraw();
                    break;
                case nameof(DeviceWorkingDefaultWidth):
                    WorkManagement.TryRedraw();
                    break;
                case nameof(DeviceWorkings):
                    WorkManagement.ComposeDrawing();
                    WorkManagement.TryRedraw();
                    break;
                case nameof(DrawShapeEdges):
                    WorkManagement.TryRedraw();
                    break;
                case nameof(DrawSquareGrid):
                    WorkManagement.TryRedraw();
                    break;
                case nameof(JoystickPosition):
                    WorkManagement.TryRedraw();
                    break;
                case nameof(PerspectiveIncrement):
                    WorkManagement.TryRedraw();
                    break;
                // PerspectiveValue, PerspectiveValueMax, PerspectiveValueMin and ViewMode call
                // SetPerspective before redrawing, while PerspectiveIncrement only redraws.
                case nameof(PerspectiveValue):
                    WorkManagement.SetPerspective();
                    WorkManagement.TryRedraw();
                    break;
                case nameof(PerspectiveValueMax):
                    WorkManagement.SetPerspective();
                    WorkManagement.TryRedraw();
                    break;

                case nameof(PerspectiveValueMin):
                    WorkManagement.SetPerspective();
                    WorkManagement.TryRedraw();
                    break;
                case nameof(PointsToRecoverVisibleEdges):
                    WorkManagement.TryRedraw();
                    break;
                case nameof(SectionDefaultActiveColor):
                    WorkManagement.TryRedraw();
                    break;
                case nameof(SectionDefaultHeight):
                    WorkManagement.TryRedraw();
                    break;
                case nameof(SectionDefaultInactiveColor):
                    WorkManagement.TryRedraw();
                    break;
                case nameof(SectionDefaultVerticalOffset):
                    WorkManagement.TryRedraw();
                    break;
                case nameof(SectionDefaultWidth):
                    WorkManagement.TryRedraw();
                    break;
                case nameof(SectionDefaultWorkColor):
                    WorkManagement.TryRedraw();
                    break;
                case nameof(SectionShowManagementBar):
                    WorkManagement.TryRedraw();
                    break;
                case nameof(Shapes):
                    WorkManagement.ComposeDrawing(); //Se mudar deve recalcular o desenho.
                    WorkManagement.TryRedraw();
                    break;
                case nameof(ShowDeviceWorkings):
                    WorkManagement.TryRedraw();
                    break;
                case nameof(ShowShapeList):
                    WorkManagement.TryRedraw();
                    break;
                case nameof(ShowViewOptions):
                    WorkManagement.TryRedraw();
                    break;
                case nameof(SimulationType):
                    WorkManagement.ComposeDrawing();
                    WorkManagement.TryRedraw();
                    break;

                // ViewHeight and ViewWidth call CalculateZoom first, whereas Zoom, ZoomInMax and
                // ZoomOutMax only redraw.
                case nameof(ViewHeight):
                    WorkManagement.CalculateZoom();
                    WorkManagement.TryRedraw();
                    break;

                case nameof(ViewMode):
                    WorkManagement.SetPerspective();
                    WorkManagement.TryRedraw();
                    break;
                case nameof(ViewOptionsPosition):
                    WorkManagement.TryRedraw();
                    break;

                case nameof(ViewWidth):
                    WorkManagement.CalculateZoom();
                    WorkManagement.TryRedraw();
                    break;

                case nameof(Zoom):
                    WorkManagement.TryRedraw();
                    break;

                case nameof(ZoomInMax):
                    WorkManagement.TryRedraw();
                    break;
                case nameof(ZoomOutMax):
                    WorkManagement.TryRedraw();
                    break;

                // nameof on a member yields only the bare name "Latitude", so this case matches
                // that name from any sender, not just from DeviceWorkingSim objects.
                case nameof(DeviceWorkingSim.Latitude):
                    WorkManagement.ChangeDeviceWorkingPosition();
                    WorkManagement.TryRedraw();
                    break;

                case nameof(DeviceWorkingSim.Longitude):
                    WorkManagement.ChangeDeviceWorkingPosition();
                    WorkManagement.TryRedraw();
                    break;

                // Heading invalidates the draw instead of calling TryRedraw.
                case nameof(DeviceWorkingSim.Heading):
                    WorkManagement.ChangeDeviceWorkingPosition();
                    WorkManagement.InvalidateDraw();
                    break;
            }

        }
        /// <summary>
        /// Mirrors Add, Remove and Reset of the bound Controllers collection into the worker. Each
        /// controller that enters or leaves gains or loses nine subscriptions: its own
        /// PropertyChanged plus eight alarm and telemetry groups. Replace and Move match no branch,
        /// so items they bring in or take out are neither hooked nor passed to the worker.
        /// </summary>
        private void Controllers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The Controllers notification goes out before the worker is updated, so listeners see
            // it while the worker still holds the previous set.
            base.OnPropertyChanged(nameof(Controllers));
            // Adiciona eventos para os novos DeviceController
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                if (e.NewItems != null)
                {
                    // The typed foreach casts each item, so an item that is not a DeviceController
                    // throws InvalidCastException at this point.
                    foreach (DeviceController newController in e.NewItems)
                    {
                        newController.PropertyChanged += Application_PropertyChanged;
                        WorkManagement.Worker.AddDeviceController(newController);

                        #region Receptores dos eventos que atualizam a tela
                        // The eight group handlers are attached after the controller has been
                        // added to the worker. The Remove and Reset branches detach the same
                        // eight, so any handler added here needs its matching removal in both
                        // branches.
                        newController.Alarms.PropertyChanged += Alarms_PropertyChanged;
                        newController.AlarmsSummarized.PropertyChanged += AlarmsSummarized_PropertyChanged;
                        newController.TelemetryContinuos.PropertyChanged += TelemetryContinuos_PropertyChanged;
                        newController.TelemetryContinuosSummarized.PropertyChanged += TelemetryContinuosSummarized_PropertyChanged;
                        newController.TelemetryPontuals.PropertyChanged += TelemetryPontuals_PropertyChanged;
                        newController.TelemetryPontualsSummarized.PropertyChanged += TelemetryPontualsSummarized_PropertyChanged;
                        newController.TelemetryIntermittents.PropertyChanged += TelemetryIntermittents_PropertyChanged;
                        newController.TelemetryIntermittentsSummarized.PropertyChanged += TelemetryIntermittentsSummarized_PropertyChanged;
                        #endregion
                    }
                }
            }
            // Remove eventos para os DeviceControllers removidos
            else if (e.Action == NotifyCollectionChangedAction.Remove && e.OldItems != null)
            {
                foreach (DeviceController oldController in e.OldItems)
                {
                    // Remove o evento
                    oldController.PropertyChanged -= Application_PropertyChanged;
                    WorkManagement.Worker.RemoveDeviceController(oldController);

                    #region Receptores dos eventos que atualizam a tela
                    oldController.Alarms.PropertyChanged -= Alarms_PropertyChanged;
                    oldController.AlarmsSummarized.PropertyChanged -= AlarmsSummarized_PropertyChanged;
                    oldController.TelemetryContinuos.PropertyChanged -= TelemetryContinuos_PropertyChanged;
                    oldController.TelemetryContinuosSummarized.PropertyChanged -= TelemetryContinuosSummarized_PropertyChanged;
                    oldController.TelemetryPontuals.PropertyChanged -= TelemetryPontuals_PropertyChanged;
                    oldController.TelemetryPontualsSummarized.PropertyChanged -= TelemetryPontualsSummarized_PropertyChanged;
                    oldController.TelemetryIntermittents.PropertyChanged -= TelemetryIntermittents_PropertyChanged;
                    oldController.TelemetryIntermittentsSummarized.PropertyChanged -= TelemetryIntermittentsSummarized_PropertyChanged;
                    #endregion
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // A Reset carries no old items, so the worker's own controllers are walked, in a
                // copy, as each is removed from the worker.
                foreach (DeviceController oldController in WorkManagement.Worker.Controllers.ToList())
                {
                    // Remove o evento 
                    oldController.PropertyChanged -= Application_PropertyChanged;
                    WorkManagement.Worker.RemoveDeviceController(oldController);

                    #region Receptores dos eventos que atualizam a tela
                    oldController.Alarms.PropertyChanged -= Alarms_PropertyChanged;
                    oldController.AlarmsSummarized.PropertyChanged -= AlarmsSummarized_PropertyChanged;
                    oldController.TelemetryContinuos.PropertyChanged -= TelemetryContinuos_PropertyChanged;
                    oldController.TelemetryContinuosSummarized.PropertyChanged -= TelemetryContinuosSummarized_PropertyChanged;
                    oldController.TelemetryPontuals.PropertyChanged -= TelemetryPontuals_PropertyChanged;
                    oldController.TelemetryPontualsSummarized.PropertyChanged -= TelemetryPontualsSummarized_PropertyChanged;
                    oldController.TelemetryIntermittents.PropertyChanged -= TelemetryIntermittents_PropertyChanged;
                    oldController.TelemetryIntermittentsSummarized.PropertyChanged -= TelemetryIntermittentsSummarized_PropertyChanged;
                    #endregion
                }
            }

            // ComposeDrawing runs only when DeviceWorkings is non-null and has at least one item,
            // whatever the Controllers collection now holds.
            if (DeviceWorkings != null && DeviceWorkings.Any())
            {
                WorkManagement.ComposeDrawing();
            }
        }
        /// <summary>
        /// Each alarm and telemetry handler ignores which group changed and which controller owns
        /// it. It passes Controllers.FirstOrDefault(), which is the first controller, or null when
        /// Controllers is empty. For example, a change on the third controller still hands the
        /// first controller to ShowTelemetries.
        /// </summary>
        private void Alarms_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            WorkManagement.ShowTelemetries(Controllers.FirstOrDefault());
        }
        private void AlarmsSummarized_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            WorkManagement.ShowTelemetries(Controllers.FirstOrDefault());
        }
        private void TelemetryIntermittentsSummarized_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            WorkManagement.ShowTelemetries(Controllers.FirstOrDefault());
        }
        private void TelemetryIntermittents_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            WorkManagement.ShowTelemetries(Controllers.FirstOrDefault());
        }
        private void TelemetryPontualsSummarized_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            WorkManagement.ShowTelemetries(Controllers.FirstOrDefault());
        }
        private void TelemetryPontuals_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            WorkManagement.ShowTelemetries(Controllers.FirstOrDefault());
        }
        private void TelemetryContinuosSummarized_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            WorkManagement.ShowTelemetries(Controllers.FirstOrDefault());
        }
        private void TelemetryContinuos_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            WorkManagement.ShowTelemetries(Controllers.FirstOrDefault());
        }
        /// <summary>
        /// Unlike the other collection handlers this checks NewItems and OldItems regardless of the
        /// action, so a Replace both subscribes the new item and unsubscribes the old one; a Reset,
        /// which carries no old items, lets go of every machine the worker holds.
        /// </summary>
        private void DeviceWorkings_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // As in Controllers_CollectionChanged, the notification is raised before the worker is
            // touched.
            base.OnPropertyChanged(nameof(DeviceWorkings));
            if (e.NewItems != null)
            {
                foreach (DeviceWorking newDeviceWorking in e.NewItems)
                {
                    newDeviceWorking.PropertyChanged += Application_PropertyChanged;
                    WorkManagement.Worker.AddDeviceWorking(newDeviceWorking);
                }
            }
            // On Reset the old items come from a copy of the worker's list, because
            // RemoveDeviceWorking changes that list inside the loop. On Add, e.OldItems is null
            // and this step is skipped. In a Replace of A by B, B is subscribed and added above,
            // then A is unsubscribed and removed here.
            var oldItems = e.Action == NotifyCollectionChangedAction.Reset ? WorkManagement.Worker.DeviceWorkings.ToList() : e.OldItems;
            if (oldItems != null)
            {
                foreach (DeviceWorking oldDeviceWorking in oldItems)
                {
                    // Remove o evento
                    oldDeviceWorking.PropertyChanged -= Application_PropertyChanged;
                    WorkManagement.Worker.RemoveDeviceWorking(oldDeviceWorking);
                }
            }
            // The drawing is recomposed only while DeviceWorkings still has items, so removing the
            // last one does not call ComposeDrawing.
            if (DeviceWorkings != null && DeviceWorkings.Any())
            {
                WorkManagement.ComposeDrawing();
            }
        }

        /// <summary>
        /// Mirrors Add, Remove and Reset of the bound Shapes collection into the worker and hooks
        /// each ShapeGraph into Application_PropertyChanged. Replace and Move match no branch.
        /// Unlike the other two collection handlers, this one raises its property notification
        /// last, after the worker has been updated.
        /// </summary>
        private void Shapes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Lidar com adições
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                if (e.NewItems != null)
                {
                    foreach (ShapeGraph newItem in e.NewItems)
                    {
                        newItem.PropertyChanged += Application_PropertyChanged;
                        WorkManagement.Worker.AddShapeGraph(newItem);
                    }
                }
            }

            // Lidar com remoções
            else if (e.Action == NotifyCollectionChangedAction.Remove && e.OldItems != null)
            {
                foreach (ShapeGraph oldItem in e.OldItems)
                {
                    // Remove o evento
                    oldItem.PropertyChanged -= Application_PropertyChanged;
                    WorkManagement.Worker.RemoveShapeGraph(oldItem);
                }
            }

            // Lidar com reset da coleção
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // The loop only detaches handlers and makes no worker call, so it reads
                // Worker.Shapes directly without a copy. ResetShapeGraph is then called once,
                // after the loop.
                foreach (ShapeGraph oldItem in WorkManagement.Worker.Shapes)
                {
                    // Remove todos os eventos se a coleção for resetada
                    oldItem.PropertyChanged -= Application_PropertyChanged;
                }
                WorkManagement.Worker.ResetShapeGraph();
            }

            // A Reset that leaves Shapes empty does not call ComposeDrawing.
            if (Shapes != null && Shapes.Any())
            {
                WorkManagement.ComposeDrawing();
            }


            base.OnPropertyChanged(nameof(Shapes));
        }
        #endregion
    }
}
