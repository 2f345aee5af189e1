/*
 * Paints MapaShapeUI around a small field near 64° N 22.6° W and checks colours, pixels and
 * differences between paintings. Bound marking lists of points, polylines and polygons become
 * layers that must follow additions, removals and replacement of their lists. Markers A and B,
 * flags and a manobra are drawn over them. Further tests cover vehicles turning by compass or
 * heading, navigation and perspective modes, zoom and centring, and touch editing of a polygon
 * corner that is saved or discarded.
 */
using System.Collections.ObjectModel;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Presentation.View.Components.XamarinForms;
using Xunit;
using static Solribex.Tests.Pixels;

namespace Solribex.Tests
{
    public class MapaShapeUITests
    {
        // The marking legends' colours for a reading of 0: dots, lines, polygons; the vehicle's body.
        private static readonly SKColor Green = new SKColor(0, 160, 0), Blue = new SKColor(0, 0, 255), Yellow = new SKColor(255, 255, 0), Body = Yellow;

        /// <summary>
        /// A host that reaches the control's protected calls.
        /// </summary>
        private class Host : MapaShapeUI
        {
            /// <summary>
            /// Host exposes the protected flag call and the show, hide and clear calls, always for
            /// polygon layer 0.
            /// </summary>
            public void Flag(Position2D position) => AddBandeira(position);

            public void ShowPolygons(bool isVisible) => ShowHideSpecificLayerPolygono(0, isVisible);

            public void ClearPolygons() => ClearSpecificLayerPolygon(0);
        }

        /// <summary>
        /// A position north and east of 64° N 22.6° W, in steps of 0.0002° of latitude (22.2 m)
        /// and 0.0004° of longitude (19.5 m).
        /// </summary>
        internal static Position2D At(double north, double east) => new Position2D(64 + north * 0.0002, -22.6 + east * 0.0004);

        /// <summary>
        /// A field 39 m by 44.5 m about At(0, 0), from its south-west corner clockwise.
        /// </summary>
        internal static GeoPolygon2D Field() => new GeoPolygon2D(new[] { At(-1, -1), At(1, -1), At(1, 1), At(-1, 1) });

        [Fact]
        public void MarkingListsShowAsLayersThatFollowTheirListsWithMarkersFlagAndManobra()
        {
            // At zoom level 19, 3.35 pixels a metre.
            var ui = new Host { ZoomValueDefault = 19 };
            // Placed before any list is bound, half a step north and 0.8 step west of the field's
            // middle.
            ui.SetManobra(new Metre(20), new Paint(Colors.Red, 3), At(0.5, -0.8), ArcDegree.Zero, false);
            var points = new ObservableCollection<Position2D> { At(0, 0) };
            var polygons = new ObservableCollection<GeoPolygon2D> { Field() };
            ui.ListaMarcacaoDePontos = points;
            ui.ListaMarcacaoDePolilinhas = new ObservableCollection<GeoPolyLine2D> { new GeoPolyLine2D(new[] { At(-1, -1), At(0, 0), At(-1, 1) }) };
            ui.ListaMarcacaoDePoligonos = polygons;
            var map = Paint(ui);
            Assert.True(Count(map, Green) > 0 && Count(map, Blue) > 0 && Count(map, Yellow) > 0);
            Assert.True(Count(map, new SKColor(255, 0, 0)) > 0, "a manobra set before the first layer stands where the layers are");

            // Each change must show in the painting: a point and a polygon added through the bound
            // lists, marker A moved, marker B, a flag, and the manobra with its last argument true
            // then false.
            var shown = EachChangesThePainting(ui,
                () => points.Add(At(0.5, 0.5)),
                () => polygons.Add(new GeoPolygon2D(new[] { At(0, 0), At(0.5, 0), At(0.5, 0.5) })),
                () => ui.PontoA = At(0.5, -0.5),
                () => ui.PontoA = At(-0.5, -0.5),
                () => ui.PontoB = At(-0.5, 0.5),
                () => ui.Flag(At(0.8, 0.8)),
                () => ui.SetManobra(new Metre(20), new Paint(Colors.Red, 3), At(0, 0), ArcDegree.Zero, true),
                () => ui.SetManobra(new Metre(20), new Paint(Colors.Red, 3), At(0, 0), ArcDegree.Zero, false));

            ui.ShowPolygons(false);
            // Hiding layer 0 removes every polygon fill.
            Assert.Equal(0, Count(Paint(ui), Yellow));
            ui.ShowPolygons(true);
            // Showing it again restores the exact painting from before hiding.
            Assert.Equal(0, Difference(shown, Paint(ui)));
            ui.ClearPolygons();
            // Clearing empties the layer though the list still holds two polygons.
            Assert.Equal(0, Count(Paint(ui), Yellow));
            polygons.RemoveAt(1);
            // Removing the triangle leaves the field, which the rebuilt layer paints again.
            Assert.True(Count(Paint(ui), Yellow) > 0, "the list's change rebuilds its layer");
        }

        [Fact]
        public void ListsBoundEmptyAndFilledLaterOrReplacedPaintAsTheListsBoundFilled()
        {
            // Binds three one-item lists at once, the reference painting for the other controls.
            void Fill(MapaShapeUI ui)
            {
                ui.ListaMarcacaoDePontos = new ObservableCollection<Position2D> { At(0, 0) };
                ui.ListaMarcacaoDePolilinhas = new ObservableCollection<GeoPolyLine2D> { new GeoPolyLine2D(new[] { At(-1, -1), At(1, 1) }) };
                ui.ListaMarcacaoDePoligonos = new ObservableCollection<GeoPolygon2D> { Field() };
            }
            var filled = new MapaShapeUI { ZoomValueDefault = 19 };
            Fill(filled);
            var later = new MapaShapeUI { ZoomValueDefault = 19 };
            later.ListaMarcacaoDePontos = new ObservableCollection<Position2D>();
            later.ListaMarcacaoDePolilinhas = new ObservableCollection<GeoPolyLine2D>();
            later.ListaMarcacaoDePoligonos = new ObservableCollection<GeoPolygon2D>();
            // Painted once while empty, so the later fill must update layers that already exist.
            Paint(later);
            later.ListaMarcacaoDePontos.Add(At(0, 0));
            later.ListaMarcacaoDePolilinhas.Add(new GeoPolyLine2D(new[] { At(-1, -1), At(1, 1) }));
            later.ListaMarcacaoDePoligonos.Add(Field());
            // Adding to the bound lists gives exactly the painting of lists that were bound
            // already full.
            Assert.Equal(0, Difference(Paint(filled), Paint(later)));

            // Lists replaced by others leave nothing of theirs behind.
            var replaced = new MapaShapeUI { ZoomValueDefault = 19 };
            replaced.ListaMarcacaoDePontos = new ObservableCollection<Position2D> { At(1, 1), At(-1, -1) };
            replaced.ListaMarcacaoDePolilinhas = new ObservableCollection<GeoPolyLine2D> { new GeoPolyLine2D(new[] { At(1, -1), At(-1, 1) }) };
            replaced.ListaMarcacaoDePoligonos = new ObservableCollection<GeoPolygon2D> { new GeoPolygon2D(new[] { At(0, 0), At(0.5, 0), At(0.5, 0.5) }) };
            // Painted first so the old lists' layers exist before they are replaced.
            Paint(replaced);
            Fill(replaced);
            Assert.Equal(0, Difference(Paint(filled), Paint(replaced)));
        }

        [Fact]
        public void VehiclesTurnOnACompassMapOrHeadingUpAndTheViewTiltsZoomsAndCentres()
        {
            var ui = new MapaShapeUI { ZoomValueDefault = 19 };
            ui.ListaMarcacaoDePolilinhas = new ObservableCollection<GeoPolyLine2D> { new GeoPolyLine2D(new[] { At(-1, -1), At(1, 1) }) };
            ui.AddVehicle(6, 3);
            ui.SelectedVehiclePosicaoGps = At(-0.5, 0);
            ui.AddVehicle(4, 2);
            // Each step must alter the painting: position, absolute and incremental compass turns,
            // GPS heading, navigation mode with its own turn, perspective tilt up and down, and
            // back to the aerial view.
            EachChangesThePainting(ui,
                () => ui.SelectedVehiclePosicaoGps = At(0, 0.5),
                () => ui.RotateVehicleCompasAbsoluteAngle(new ArcDegree(90), 0),
                () => ui.SelectedVehicleGpsHeading = new ArcDegree(45),
                () => ui.RotateVehicleCompasAngleIncrement(new ArcDegree(45)),
                () => ui.NavigationMode = true,
                () => ui.RotateVehicleNavigationModeOnAngleIncrement(30),
                () => ui.SelectedVehicleGpsHeading = new ArcDegree(90),
                () => ui.PerspectiveMode = true,
                () => ui.SetPerspectivePlus(),
                () => ui.SetPerspectiveMinus(),
                () => ui.VistaAerea());
            // Heading 90°: in navigation mode its nose points up from the middle, north up it does not.
            Assert.Equal(Body, Paint(ui).GetPixel(100, 95));
            ui.NavigationMode = false;
            var centred = Paint(ui);
            Assert.NotEqual(Body, centred.GetPixel(100, 95));

            ui.ZoomIn();
            Assert.True(Difference(centred, Paint(ui)) > 0);
            ui.ZoomOut();
            ui.Centralize();
            // ZoomIn, then ZoomOut and Centralize, bring back the very same painting.
            Assert.Equal(0, Difference(centred, Paint(ui)));
            ui.ZoomValueDefault = 18;
            // A new default level repaints at that level's scale.
            Assert.True(Difference(centred, Paint(ui)) > 0);
            ui.ClearAllPrimitivesAndVehicles();
            var cleared = Paint(ui);
            // Clearing removes the vehicles and the blue polyline.
            Assert.Equal(0, Count(cleared, Body) + Count(cleared, Blue));
        }

        [Fact]
        public void TouchesSelectAPolygonAndDragItsCornerWhichSavingKeepsAndLeavingUnsavedDrops()
        {
            var ui = new MapaShapeUI { ZoomValueDefault = 18 };
            ui.ListaMarcacaoDePoligonos = new ObservableCollection<GeoPolygon2D> { Field() };
            Paint(ui);
            // Zoomed once from level 18 the view stays put, 2.5 pixels a metre: the field spans
            // 51 to 149 across and 44 to 156 down.
            ui.ZoomIn();
            // Reference painting of the field before any edit.
            var before = Paint(ui);

            ui.EditLayer = true;
            ui.EditShape = true;
            // A tap at (120, 60) falls inside the field's 51–149 by 44–156 and selects it.
            SKRasterRenderer.Touch(ui, SKTouchAction.Pressed, 120, 60);
            SKRasterRenderer.Touch(ui, SKTouchAction.Released, 120, 60);
            Assert.True(Count(Paint(ui), new SKColor(255, 0, 255)) > 0, "the corners of the selected field are ringed");
            ui.EditPontos = true;
            // The north-east corner, dragged up and right.
            SKRasterRenderer.Touch(ui, SKTouchAction.Pressed, 147, 46);
            // Pressed 2 px from the corner at (149, 44), then dragged 38 px right and 36 up, about
            // 15 m and 14 m at 2.5 px a metre.
            SKRasterRenderer.Touch(ui, SKTouchAction.Moved, 185, 10);
            SKRasterRenderer.Touch(ui, SKTouchAction.Released, 185, 10);
            // SaveChanges is set before EditLayer goes off, so leaving the edit keeps the moved
            // corner.
            ui.SaveChanges = true;
            ui.EditLayer = false;
            var saved = Paint(ui);
            Assert.NotEqual(before.GetPixel(160, 35), saved.GetPixel(160, 35));
            // (160, 35) lies outside the old field but inside the enlarged one, so it now paints
            // like the field's middle.
            Assert.Equal(saved.GetPixel(100, 100), saved.GetPixel(160, 35));

            // With SaveChanges off, the next edit is dropped on leaving.
            ui.SaveChanges = false;
            ui.EditLayer = true;
            SKRasterRenderer.Touch(ui, SKTouchAction.Pressed, 120, 60);
            // Presses on the moved corner at (185, 10) and drags it far down.
            SKRasterRenderer.Touch(ui, SKTouchAction.Pressed, 185, 10);
            SKRasterRenderer.Touch(ui, SKTouchAction.Moved, 100, 190);
            SKRasterRenderer.Touch(ui, SKTouchAction.Released, 100, 190);
            ui.EditLayer = false;
            // Leaving unsaved restores the saved shape exactly.
            Assert.Equal(0, Difference(saved, Paint(ui)));
        }
    }
}
