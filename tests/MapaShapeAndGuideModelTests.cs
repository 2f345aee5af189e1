/*
 * Exercises the shapefile view models, with GivenFiles answering the file pick and Messages
 * recording the dialogs shown. Loading runs off the calling thread, so the tests wait with WaitFor
 * and check which thread the result arrived on, with a ThreadContext supplying the main thread.
 * Error paths, flagging a vertex of the loaded map, and how the edit, perspective and navigation
 * flags switch each other are checked too.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using NetTopologySuite.IO.Esri;
using Solribex.Mathematics.Infraestrutura.Shapefile;
using Solribex.Mathematics.Model.GeoMapping;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Presentation.View;
using Solribex.Presentation.View.Components.XamarinForms.ViewModels;
using Xunit;
using static Solribex.Tests.Shapefiles;

namespace Solribex.Tests
{
    public class MapaShapeAndGuideModelTests
    {
        /// <summary>
        /// The .shp and .dbf content of a shapefile of the one square field.
        /// </summary>
        private static readonly (byte[] Shp, byte[] Dbf) Field = Write(ShapeType.Polygon, Shapefiles.Field);

        /// <summary>
        /// Records each message shown as "title: message".
        /// </summary>
        private class Messages : MessageDialog
        {
            /// <summary>
            /// A concurrent queue, as messages may arrive from the load's thread while the test
            /// polls Count.
            /// </summary>
            public readonly ConcurrentQueue<string> Shown = new ConcurrentQueue<string>();

            /// <summary>
            /// Completes at once so the caller never waits on a dialog.
            /// </summary>
            public override Task ShowAsync(string title, string message, EventLevel level)
            {
                Shown.Enqueue($"{title}: {message}");
                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// Polls for up to 10 s, since the commands return before their load finishes.
        /// </summary>
        private static void WaitFor(Func<bool> condition) =>
            Assert.True(SpinWait.SpinUntil(condition, TimeSpan.FromSeconds(10)), "timed out");

        [Fact]
        public void BtnLoadShapeLoadsThePickedShapefileAndBandeiraFlagsItsFirstVertex()
        {
            using var main = new ThreadContext();
            ModeloApresentacaoMapaShape model = null;
            Thread loadedOn = null;
            // The model is built and the command started inside main.Send, so the load begins on
            // main's thread, the one it must come back to.
            main.Send(_ =>
            {
                model = new ModeloApresentacaoMapaShape(new GivenFiles(Field.Shp, Field.Dbf), new Messages());
                // Only a ShapeMap change sets the thread; other property changes keep what was
                // recorded.
                model.PropertyChanged += (sender, e) => loadedOn = e.PropertyName == "ShapeMap" ? Thread.CurrentThread : loadedOn;
                model.BtnLoadShape.Execute(null);
            }, null);
            WaitFor(() => loadedOn != null);
            // WithSync brought the load back to the main thread after the picker.
            Assert.Same(main.Thread, loadedOn);
            var ring = Assert.Single(Assert.IsType<PolygonShape>(Assert.Single(model.ShapeMap.Shapes)).Polygons);
            // A closed shapefile ring: the square's four corners with the first repeated.
            Assert.Equal(5, ring.PolyLine2D.Points.Count);

            model.Bandeira();
            // With no kd-tree map set, Bandeira flags nothing.
            Assert.Empty(model.Banderas);
            model.ShapeMapKdTree = model.ShapeMap;
            model.Bandeira();
            // Once ShapeMapKdTree is set, the flag lands on the field's first vertex.
            Assert.Equal(new Position2D(63.9995, -22.601), Assert.Single(model.Banderas));
        }

        [Fact]
        public void AMissingFileShowsNoFilesAndABadFileTheParsersMessage()
        {
            var messages = new Messages();
            new ModeloApresentacaoMapaShape(new GivenFiles(Field.Shp, null), messages).BtnLoadShape.Execute(null);
            WaitFor(() => messages.Shown.Count == 1);
            // A null .dbf counts as no files picked.
            Assert.Equal("No Files: Selected", messages.Shown.Single());

            // Dropping the last 20 bytes truncates the .shp, so the parser throws; its message is
            // taken here to compare with what the model shows.
            var cut = Field.Shp.Take(Field.Shp.Length - 20).ToArray();
            var error = Assert.Throws<InvalidOperationException>(() => ShapefileParser.ReadShapeFile(new MemoryStream(cut), new MemoryStream(Field.Dbf)));
            var model = new ModeloApresentacaoMapaShape(new GivenFiles(cut, Field.Dbf), messages);
            model.BtnLoadShape.Execute(null);
            WaitFor(() => messages.Shown.Count == 2);
            Assert.Equal("Erro na execução: " + error.Message, messages.Shown.Last());
            // A failed load leaves ShapeMap unset.
            Assert.Null(model.ShapeMap);
        }

        [Fact]
        public void EditFlagsFollowNavigationAndEachOther()
        {
            var model = new ModeloApresentacaoMapaShape(new GivenFiles(null, null), new Messages());
            model.PerspectiveMode = true;
            model.EditShape = true;
            model.EditPontos = true;
            // After the three settings only EditPontos stays on.
            Assert.Equal((false, false, true), (model.PerspectiveMode, model.EditShape, model.EditPontos));

            // Navigation with no layer in edit clears the edits, allows perspective, refuses EditLayer.
            model.NavigationMode = true;
            model.PerspectiveMode = true;
            model.EditLayer = true;
            Assert.Equal((true, false, false), (model.PerspectiveMode, model.EditLayer, model.EditPontos));

            // Navigation turned on while a layer is edited ends the edit.
            void EditAll()
            {
                model.EditLayer = true;
                model.EditShape = true;
                model.EditPontos = true;
            }
            model.NavigationMode = false;
            EditAll();
            model.NavigationMode = true;
            Assert.Equal((false, false, false), (model.EditLayer, model.EditShape, model.EditPontos));
            model.NavigationMode = false;
            EditAll();
            model.EditShape = false;
            // Turning EditShape off takes EditPontos with it.
            Assert.False(model.EditPontos);
            model.EditShape = true;
            model.EditPontos = true;
            model.EditLayer = false;
            // Turning EditLayer off clears both shape and point editing.
            Assert.Equal((false, false), (model.EditShape, model.EditPontos));
        }

        [Fact]
        public void GuideLoadShapeMapAddsEachLoadedMapOnTheThreadItStartedOn()
        {
            using var main = new ThreadContext();
            ViewModelGuide guide = null;
            Thread addedOn = null;
            // ViewModelGuide is built without arguments, so its private picker and dialog fields
            // are replaced by reflection.
            void Put(string field, object dialog) =>
                typeof(ViewModelGuide).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(guide, dialog);
            main.Send(_ =>
            {
                guide = new ViewModelGuide();
                Put("openShapeFileDialog", new GivenFiles(Field.Shp, Field.Dbf));
                Put("messageDialog", new Messages());
                // Records the thread of each collection change.
                guide.ShapeMaps.CollectionChanged += (sender, e) => addedOn = Thread.CurrentThread;
                guide.LoadShapeMap();
            }, null);
            WaitFor(() => addedOn != null);
            Assert.Same(main.Thread, addedOn);
            // The second load starts from the test thread and also adds its map.
            guide.LoadShapeMap();
            WaitFor(() => guide.ShapeMaps.Count == 2);
            Assert.All(guide.ShapeMaps, map => Assert.IsType<PolygonShape>(Assert.Single(map.Shapes)));
        }
    }
}
