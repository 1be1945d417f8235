/*
 * Drives level 1 through the live game controller, pressing the on-screen accelerator with an
 * injected touch. It then checks that the replay the controller records has one sample per model
 * tick and comes back unchanged from the gzip-compressed file written once the level completes.
 * Other tests hand Replay.Deserialize a stream that breaks the schema, and round-trip positions
 * and a traffic car's angle while CultureInfo.CurrentCulture is switched between a comma-separator
 * culture and the invariant one. Every culture change is undone in a finally, so later tests on
 * the same thread keep the culture they started with.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Ixrivan.Engine;
using Ixrivan.Engine.Components;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Input;
using Microsoft.Xna.Framework;
using ParkingMania.Menu.MenuWindows;
using ParkingMania.Model;
using ParkingMania.Services.Controls;
using ParkingMania.Services.GameContent;
using ParkingMania.Services.Replays;
using ParkingMania.States;
using ParkingMania.Windows.GameWindows;
using Xunit;

namespace ParkingMania.Tests
{
    /// <summary>
    /// A level's drive, recorded as the level is played and written as its replay file.
    /// </summary>
    public class ReplayTests
    {
        /// <summary>
        /// A new driver for each test, since xUnit creates a new instance of the class per test.
        /// </summary>
        private readonly MenuDriver _menus = new MenuDriver();

        /// <summary>
        /// Read anew on each use, and the cast throws if the current controller is of another type,
        /// so StartLevel is always called through an already current SingleGameController.
        /// </summary>
        private SingleGameController Controller { get { return (SingleGameController)GE.ControllerService.Current; } }

        /// <summary>
        /// Level 1 past its intro and counter, its accelerator held for the frames.
        /// </summary>
        internal static void DriveLevel1(MenuDriver menus, int frames)
        {
            // Level 1 must already be started, since the windows found next and the car come from
            // the current controller.
            var controller = (SingleGameController)GE.ControllerService.Current;
            menus.Find<TapToContinueWindow>(w => true).Close();
            // Forcing the counter closed lets the drive begin without waiting out its countdown.
            menus.Find<StartCounter>(w => true).ForceClose();
            // Two frames let the game react to the closed windows before the accelerator image is
            // looked up.
            menus.Frames(2);
            var accelerator = menus.Find<Image>(i => i.Picture == GE.ImageManager["controls/standard/acc"]);
            var bounds = accelerator.RenderNode.WorldBounds;
            // Touch point centred horizontally and 90% down the image from its top edge: bounds
            // MinX 100, MaxX 200, MinY 300, Height 80 give (150, 372).
            var point = new Vector2((bounds.MinX + bounds.MaxX) / 2, bounds.MinY + bounds.Height * 0.9f);
            // The same touch id is used for press and release so the release ends this touch.
            GE.UiSystem.InjectTouch(999, TouchState.Pressed, point);
            var car = controller.LevelModel.CurrentCar;
            // Stops after the given frame count or as soon as the car's Y drops below 570,
            // whichever comes first; a car already below 570 gets no frames.
            for (int i = 0; i < frames && car.Body.Position.Y >= 570; i++)
                menus.Frames(1);
            GE.UiSystem.InjectTouch(999, TouchState.Released, point);
        }

        [Fact]
        public void ALevelsDriveIsRecordedAndWrittenAsItsReplayFile()
        {
            Controller.StartLevel(1, false);
            DriveLevel1(_menus, 30);
            var model = Controller.LevelModel;
            var recorded = Controller.Replay;
            // The replay keeps exactly one position and rotation sample for each model tick run.
            Assert.Equal(model.ModelTicksCount, recorded.Length);
            // Differing first and last positions show the car actually moved while the accelerator
            // was held.
            Assert.NotEqual(recorded.Positions.First(), recorded.Positions.Last());
            model.Finish(LevelResult.Success);
            // Ninety frames give the finish flow time to open LevelCompleteWindow and write the
            // replay file.
            _menus.Frames(90);
            Assert.NotNull(_menus.Find<LevelCompleteWindow>(w => true));

            Replay written;
            using (var file = File.OpenRead(SingleGameController.ReplayPath(1)))
                written = Replay.Deserialize(file);
            Assert.NotNull(written);
            Assert.Equal(1, written.Level);
            // A single level game writes no mode into its replay.
            Assert.Null(written.Mode);
            Assert.Equal(recorded.Positions, written.Positions);
            Assert.Equal(recorded.Rotations, written.Rotations);
        }

        /// <summary>
        /// A replay whose positions are not "X;Y" does not follow the schema.
        /// </summary>
        [Fact]
        public void AReplayOffItsSchemaIsNotRead()
        {
            // Valid in every field but one position, written with a comma where "X;Y" needs a
            // semicolon.
            var json = "{\"Version\":2,\"Mode\":0,\"Level\":1,\"Positions\":[\"1,2\"],\"Rotations\":[0],\"CarName\":\"default\"}";
            var stream = new MemoryStream();
            // leaveOpen true lets disposing the gzip stream flush its footer without closing the
            // memory stream, which is then rewound for reading.
            using (var gzip = new GZipStream(stream, CompressionMode.Compress, true))
                gzip.Write(Encoding.UTF8.GetBytes(json));
            stream.Position = 0;
            Assert.Null(Replay.Deserialize(stream));
        }

        /// <summary>
        /// A replay written where the decimal separator is a comma is read where it is a point,
        /// and the other way round.
        /// </summary>
        [Fact]
        public void AReplayIsReadTheSameUnderAnyCulture()
        {
            var replay = new Replay();
            replay.Positions.Add(new Vector2(12.5f, -3.25f));
            replay.Rotations.Add(0.5f);
            var culture = CultureInfo.CurrentCulture;
            try
            {
                // Two passes: written under fr-FR (comma separator) and read under the invariant
                // culture (empty name), then the reverse.
                foreach (var (writer, reader) in new[] { ("fr-FR", ""), ("", "fr-FR") })
                {
                    // A fresh stream for each pass, so the second read never sees the first pass's
                    // bytes.
                    var stream = new MemoryStream();
                    CultureInfo.CurrentCulture = new CultureInfo(writer);
                    replay.Serialize(stream);
                    stream.Position = 0;
                    CultureInfo.CurrentCulture = new CultureInfo(reader);
                    Assert.Equal(replay.Positions, Replay.Deserialize(stream).Positions);
                }
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        /// <summary>
        /// A traffic car made where the decimal separator is a comma faces its path's first angle.
        /// </summary>
        [Fact]
        public void ATrafficCarFacesItsPathsAngleUnderACommaCulture()
        {
            // Starting level 3 loads the game content that the traffic cars are taken from.
            Controller.StartLevel(3, false);
            var path = new Services.Path { Angles = new List<float> { 22.5f } };
            var culture = CultureInfo.CurrentCulture;
            // Only the pool's creation runs under the comma culture, so any culture-dependent
            // parsing of the angle happens there.
            CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
            try
            {
                path.CreateCarsPool(GCSContentLoader.CarsData.GetCarsOfType("traffic"));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            // Compared to four decimal places: 22.5 degrees is about 0.3927 radians.
            Assert.Equal(MathHelper.ToRadians(22.5f), path.CreateCar().Component<Physics>().Body.Rotation, 4);
            path.Dispose();
        }
    }
}
