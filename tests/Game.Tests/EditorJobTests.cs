/*
 * Drives the editor through the shared GameFixture the way a player would: letter keys pick a
 * tool, Cursor, Click and Drag place things in screen coordinates, and pad presses open and walk
 * the editor's windows. Each test starts with NewEditor, which rebuilds the main menu without the
 * autosave and chooses New, because every test in the "Game" collection runs on the same game and
 * its singletons. Results are read straight from g_Game.GET.WorldObjects, g_EditorStats.GET and
 * g_Constants.GET. Many steps wait a fixed time, so a test's meaning depends on the game finishing
 * each screen change within those waits.
 */
using System.Linq;
using GameStateManagement;
using Microsoft.Xna.Framework;
using PhysicsObjects;
using Tutorials.Source;
using Xunit;

namespace Game.Tests
{
    /// <summary>The editor's jobs, played with the pad and the keyboard as a player would.</summary>
    [Collection("Game")]
    public class EditorJobTests
    {
        /// <summary>
        /// One game instance, made once and shared by every test of the collection, so world and
        /// menu state carry over unless a test resets them.
        /// </summary>
        readonly GameFixture game;

        /// <summary>
        /// xUnit passes in the collection fixture declared by GameCollection.
        /// </summary>
        public EditorJobTests(GameFixture game)
        {
            this.game = game;
        }

        /// <summary>
        /// Counts every world object: pins, motors and springs sit in this list beside the bodies,
        /// as PinsMotorsAndSpringsHoldWhatIsUnderThem checks.
        /// </summary>
        int Objects { get { return g_Game.GET.WorldObjects.Count; } }

        /// <summary>A new, empty editor.</summary>
        void NewEditor()
        {
            // MainMenu deletes the temporary save and clears the screens, so entry 0 of the
            // rebuilt menu is New and the editor opens empty.
            game.MainMenu();
            game.Choose(0);
            Assert.True(game.WaitFor<EditorScreen>());
        }

        /// <summary>
        /// 'b' picks the box tool; the drag runs from one corner of the box to the other.
        /// </summary>
        void PlaceBox(Vector2 from, Vector2 to)
        {
            game.Key('b');
            game.Drag(from, to);
        }

        [Fact]
        public void NewOpensAnEmptyEditorAndResumeBringsBackWhatWasLeft()
        {
            NewEditor();
            Assert.Equal(0, Objects);
            PlaceBox(new Vector2(400, 150), new Vector2(460, 190));
            Assert.Equal(1, Objects);

            // Choosing entry 0 again without going through MainMenu keeps what the editor held, so
            // the box must still be there.
            game.Press(GameFixture.Back);
            Assert.True(game.WaitFor<MainMenuScreen>());
            game.Choose(0);
            Assert.True(game.WaitFor<EditorScreen>());
            Assert.Equal(1, Objects);
        }

        [Fact]
        public void EachShapeKeyPlacesItsShape()
        {
            NewEditor();
            PlaceBox(new Vector2(100, 100), new Vector2(160, 140));
            game.Key('o');
            game.Drag(new Vector2(250, 120), new Vector2(280, 120));
            game.Key('e');
            game.Drag(new Vector2(400, 120), new Vector2(440, 140));
            game.Key('g');
            game.Drag(new Vector2(550, 120), new Vector2(590, 120));
            // WorldObjects keeps placement order, so the four shapes appear in the order their
            // keys were typed.
            Assert.Equal(new[] { BodyType.BOX, BodyType.CIRCLE, BodyType.ELIPSE, BodyType.GEAR }, g_Game.GET.WorldObjects.Select(o => o.BodyType));

            // A custom shape is clicked point by point and closed on its first point.
            game.Key('c');
            // The fourth point repeats the first, which closes the triangle.
            foreach (Vector2 point in new[] { new Vector2(700, 100), new Vector2(800, 100), new Vector2(760, 180), new Vector2(700, 100) })
            {
                game.Cursor(point);
                game.Click();
            }
            Assert.Equal(BodyType.CUSTOM, g_Game.GET.WorldObjects.Last().BodyType);
            // Four shapes from the first half plus the custom one make 5.
            Assert.Equal(5, Objects);

            game.Key('q');
            game.Cursor(new Vector2(900, 120));
            game.Click();
            Assert.True(Objects > 5, "a rag doll is several bodies");
        }

        /// <summary>
        /// The newest object, since placing appends to WorldObjects.
        /// </summary>
        PhysicsObject Last { get { return g_Game.GET.WorldObjects.Last(); } }

        /// <summary>Screen point of a world point (the camera starts unmoved and unzoomed).</summary>
        static Vector2 Screen(Vector2 world)
        {
            // The world origin sits at screen point (640, 360); for example world (100, -50) is
            // screen (740, 310). This holds only while the camera has not moved or zoomed.
            return world + new Vector2(640, 360);
        }

        /// <summary>Chooses an entry of the window that has just opened.</summary>
        void WindowEntry(int entry)
        {
            // The first second lets the window finish opening before it takes input;
            // WindowEntry(3) then presses down three times and A.
            game.RunFor(1);
            for (int i = 0; i < entry; i++)
                game.Press(GameFixture.DPadDown);
            game.Press(GameFixture.A);
            game.RunFor(1);
        }

        /// <summary>B twice, a second apart: out of a window and the one it was opened from.</summary>
        void LeaveBothWindows()
        {
            // The second pause lets the first window close before the next B reaches the window
            // beneath it.
            for (int i = 0; i < 2; i++)
            {
                game.Press(GameFixture.B);
                game.RunFor(1);
            }
        }

        /// <summary>
        /// Control goes down a short while before the key and comes up after it, so frames see the
        /// modifier held while the key arrives.
        /// </summary>
        void Ctrl(char key)
        {
            game.KeyEvent(true, GameFixture.Control);
            game.RunFor(0.1);
            game.Key(key);
            game.KeyEvent(false, GameFixture.Control);
            game.RunFor(0.1);
        }

        [Fact]
        public void PinsMotorsAndSpringsHoldWhatIsUnderThem()
        {
            NewEditor();
            PlaceBox(new Vector2(300, 150), new Vector2(360, 190));
            PhysicsObject pinned = Last;
            PlaceBox(new Vector2(500, 150), new Vector2(560, 190));
            PhysicsObject motored = Last;
            PlaceBox(new Vector2(700, 150), new Vector2(760, 190));
            PhysicsObject spun = Last;

            // A point 20 units left of the box's centre; the check after the run turns the same
            // local offset back into world space and expects it to stay within 3 units of this
            // point.
            Vector2 pin = pinned.Bod.Position + new Vector2(-20, 0);
            game.Key('p');
            game.Cursor(Screen(pin));
            game.Click();
            game.Key('m');
            game.Cursor(Screen(motored.Bod.Position));
            game.Click();
            game.Key('n');
            game.Cursor(Screen(spun.Bod.Position));
            game.Click();
            // A spring takes two clicks: one on the pinned box, one just right of the motored
            // box's centre.
            game.Key('j');
            game.Cursor(Screen(pinned.Bod.Position));
            game.Click();
            game.Cursor(Screen(motored.Bod.Position + new Vector2(10, 0)));
            game.Click();
            // Skip(3) passes over the three boxes; the joints follow in the order p, m, n, j were
            // used.
            Assert.Equal(new[] { PhysicsTypes.FIXEDPIN, PhysicsTypes.FIXEDMOTOR, PhysicsTypes.SPINMOTOR, PhysicsTypes.SPRING },
                g_Game.GET.WorldObjects.Skip(3).Select(o => o.Types[0]));

            // Start begins a test run, and two seconds of frames let the joints act on the boxes.
            game.Press(GameFixture.Start);
            game.RunFor(2);
            Assert.True(Vector2.Distance(pinned.Bod.GetWorldPosition(new Vector2(-20, 0)), pin) < 3, "the pinned box hangs from its pin");
            Assert.True(System.Math.Abs(motored.Bod.AngularVelocity) > 1, "the fixed motor turns its box");
            Assert.True(System.Math.Abs(spun.Bod.AngularVelocity) > 1, "the spin motor turns its box");
        }

        [Fact]
        public void AMotorTakesAPadControllerFromItsWindow()
        {
            NewEditor();
            PlaceBox(new Vector2(500, 150), new Vector2(560, 190));
            Vector2 centre = Last.Bod.Position;
            game.Key('n');
            game.Cursor(Screen(centre));
            game.Click();
            PhysicsObject motor = Last;
            Assert.Contains(PhysicsTypes.SPINMOTOR, motor.Types);

            // B leaves the spin motor tool so that the next click selects the box, and Y opens the
            // selected body's window.
            game.Press(GameFixture.B);
            game.Cursor(Screen(centre));
            game.Click();
            game.Press(GameFixture.Y);
            WindowEntry(0);
            WindowEntry(3);
            Assert.Single(motor.ControllerObjects);
        }

        [Fact]
        public void EmittersRocketsAndGravityWellsAreCreated()
        {
            NewEditor();
            game.Key('f');
            game.Cursor(new Vector2(300, 150));
            game.Click();
            Assert.NotNull(Last.PhysicsEmitter);

            // The gravity well and the rocket are only in the creation window.
            game.Press(GameFixture.X);
            WindowEntry(13);
            game.Cursor(new Vector2(500, 150));
            game.Click();
            game.Cursor(new Vector2(560, 150));
            game.Click();
            Assert.Contains(PhysicsTypes.POINTGRAVITY, Last.Types);

            game.Press(GameFixture.X);
            // Entry 1 is taken as the rocket, placed with a drag and then a click.
            WindowEntry(1);
            game.Drag(new Vector2(700, 100), new Vector2(740, 130));
            game.Cursor(new Vector2(800, 110));
            game.Click();
            Assert.Contains(PhysicsTypes.ROCKET, Last.Types);

            // A body gets a particle emitter through its edit window.
            PlaceBox(new Vector2(900, 150), new Vector2(960, 190));
            game.Press(GameFixture.B);
            game.Cursor(Screen(Last.Bod.Position));
            game.Click();
            game.Press(GameFixture.Y);
            // Entry 8 of the body window, then entry 6 of the window it opens, adds one emitter.
            WindowEntry(8);
            WindowEntry(6);
            Assert.Single(Last.Emitters);
        }

        [Fact]
        public void SelectionCopiesPastesUndoesAndDeletes()
        {
            NewEditor();
            PlaceBox(new Vector2(400, 150), new Vector2(460, 190));
            game.Press(GameFixture.B);
            game.Cursor(Screen(Last.Bod.Position));
            game.Click();
            // The click must have selected exactly the one box.
            Assert.Single(g_EditorStats.GET.SelectedObjectsList);

            // Copy, move the cursor, then paste; the paste adds one object, undo removes it and
            // redo adds it back.
            Ctrl('c');
            game.Cursor(new Vector2(700, 150));
            Ctrl('v');
            Assert.Equal(2, Objects);
            Ctrl('z');
            Assert.Equal(1, Objects);
            Ctrl('y');
            Assert.Equal(2, Objects);

            // With nothing selected a paste still comes back out with one undo.
            game.Press(GameFixture.B);
            Ctrl('v');
            Assert.Equal(3, Objects);
            Ctrl('z');
            Assert.Equal(2, Objects);

            game.Press(GameFixture.B);
            game.Cursor(Screen(Last.Bod.Position));
            game.Click();
            // Holding B for a second deletes the selection, unlike the brief press that clears it,
            // so one of the two objects goes.
            game.Hold(GameFixture.B, true);
            game.RunFor(1);
            game.Hold(GameFixture.B, false);
            game.RunFor(0.2);
            Assert.Equal(1, Objects);

            // With nothing selected, A changes the grid size.
            int grid = g_EditorStats.GET.GridSize;
            game.Press(GameFixture.A);
            Assert.NotEqual(grid, g_EditorStats.GET.GridSize);

            // A custom shape that crosses itself is refused and leaves no undo step behind, so undo,
            // out of the shape's placing, still brings back what was deleted.
            game.Key('c');
            // The bow-tie's second and fourth edges cross at (750, 140), so the shape is refused
            // and the count stays at 1.
            foreach (Vector2 point in new[] { new Vector2(700, 100), new Vector2(800, 100), new Vector2(700, 180), new Vector2(800, 180), new Vector2(700, 100) })
            {
                game.Cursor(point);
                game.Click();
            }
            Assert.Equal(1, Objects);
            game.Press(GameFixture.B);
            Ctrl('z');
            Assert.Equal(2, Objects);

            // With nothing selected, Y opens the world's settings; Clear World empties it.
            game.Press(GameFixture.B);
            game.Press(GameFixture.Y);
            // Entry 3 of the world window is Clear World.
            WindowEntry(3);
            Assert.Equal(0, Objects);
        }

        [Fact]
        public void ASelectedBodyMovesAndItsWindowsChangeItAndTheWorld()
        {
            NewEditor();
            PlaceBox(new Vector2(400, 150), new Vector2(460, 190));
            PhysicsObject box = Last;
            game.Press(GameFixture.B);
            Vector2 start = box.Bod.Position;
            game.Cursor(Screen(start));
            game.Click();
            // The drag starts on the selected box and moves it by (200, 50); a tolerance of 20
            // units allows for the grid and the drag's frames.
            game.Drag(Screen(start), Screen(start + new Vector2(200, 50)));
            Assert.True(Vector2.Distance(box.Bod.Position, start + new Vector2(200, 50)) < 20, "the selection is dragged");

            TextureType texture = box.Brush.MyTexture;
            game.Press(GameFixture.Y);
            // Entry 11 of the body window, then entry 0 of the window it opens, changes the brush
            // texture.
            WindowEntry(11);
            WindowEntry(0);
            Assert.NotEqual(texture, box.Brush.MyTexture);
            LeaveBothWindows();

            // The gravity window opens on the selected body's own settings, so Ignore Gravity turns
            // on for a second box as it did for the first. The body window is still on Texture.
            game.Press(GameFixture.Y);
            game.RunFor(1);
            game.Press(GameFixture.DPadUp);
            game.Press(GameFixture.DPadUp);
            game.Press(GameFixture.A);
            WindowEntry(0);
            Assert.True(box.Bod.IgnoreGravity);
            LeaveBothWindows();
            PlaceBox(new Vector2(700, 150), new Vector2(760, 190));
            PhysicsObject second = Last;
            game.Press(GameFixture.B);
            game.Cursor(Screen(second.Bod.Position));
            game.Click();
            game.Press(GameFixture.Y);
            // For the second box A goes straight in at the body window's remembered entry 9, and
            // the gravity window's entry 0 turns Ignore Gravity on.
            WindowEntry(0);
            WindowEntry(0);
            Assert.True(second.Bod.IgnoreGravity);
            LeaveBothWindows();

            CastleCrushers.Source.WorldTypes world = CastleCrushers.Source.g_Constants.GET.WorldType;
            game.Press(GameFixture.B);
            game.Press(GameFixture.Y);
            // Entry 2 of the world window is World Type; each A moves to the next type.
            WindowEntry(2);
            Assert.NotEqual(world, CastleCrushers.Source.g_Constants.GET.WorldType);
            // The three world types go round, so two more presses bring the first one back.
            game.Press(GameFixture.A);
            game.Press(GameFixture.A);
            Assert.Equal(world, CastleCrushers.Source.g_Constants.GET.WorldType);
        }

        [Fact]
        public void ASavedLevelLoadsFromTheList()
        {
            NewEditor();
            string saves = Levels.Source.Save_and_load_system.StorageDeviceManager.GetDevice.OpenContainer(Levels.Source.g_SaveManager.ContainerName).Path;
            foreach (string file in System.IO.Directory.GetFiles(saves))
                System.IO.File.Delete(file);
            // An empty world writes no level file, so it puts nothing on the list either.
            game.Press(GameFixture.B);
            game.Press(GameFixture.Y);
            // Entry 5 opens the save window; down and A there try to save the still empty world.
            WindowEntry(5);
            game.Press(GameFixture.DPadDown);
            game.Press(GameFixture.A);
            game.RunFor(2);
            Assert.Empty(Levels.Source.g_SaveManager.GET.LoadSaveListData());
            LeaveBothWindows();
            // The editor must be back in its EDITING state before more tools are used.
            Assert.True(game.RunUntil(() => CastleCrushers.Source.g_Constants.GET.EditorState == CastleCrushers.Source.EditorStateType.EDITING, 10));

            PlaceBox(new Vector2(400, 150), new Vector2(460, 190));
            PlaceBox(new Vector2(600, 150), new Vector2(660, 190));
            game.Press(GameFixture.B);
            game.Press(GameFixture.Y);
            // Both windows open again on the entries they were left on, so A goes straight to Save.
            WindowEntry(0);
            game.Press(GameFixture.A);
            Assert.True(game.RunUntil(() => Levels.Source.g_SaveManager.GET.DoesSaveExist(1), 30));
            game.RunFor(2);
            // B leaves the save window for the world window, and B again leaves that.
            LeaveBothWindows();
            Assert.True(game.RunUntil(() => CastleCrushers.Source.g_Constants.GET.EditorState == CastleCrushers.Source.EditorStateType.EDITING, 10));

            game.Press(GameFixture.Back);
            Assert.True(game.WaitFor<MainMenuScreen>());
            // Main menu entry 2 opens the level list, and A loads its first entry, the only save.
            game.Choose(2);
            Assert.True(game.WaitFor<LoadLevelScreen>());
            game.Press(GameFixture.A);
            Assert.True(game.WaitFor<EditorScreen>());
            // Loading may take several frames, so the test waits for both boxes to return.
            Assert.True(game.RunUntil(() => Objects == 2, 10));
        }

        [Fact]
        public void AGravityWellPullsInATestRunAndEditingAgainPutsBothBack()
        {
            NewEditor();
            game.Press(GameFixture.Y);
            WindowEntry(2);
            // Space is chosen so that only the well moves the box.
            PressWorldTypeUntil(CastleCrushers.Source.WorldTypes.Space);
            PlaceBox(new Vector2(540, 420), new Vector2(580, 460));
            Vector2 placed = Last.Bod.Position;
            game.Press(GameFixture.X);
            WindowEntry(13);
            // The well is placed to the box's left, so the box's X must fall during the run.
            game.Cursor(new Vector2(300, 440));
            game.Click();
            game.Cursor(new Vector2(650, 440));
            game.Click();
            Vector2 centre = Last.PointGravityBod.Position;

            game.Press(GameFixture.Start);
            // WorldObjects[0] is the box and [1] the well, in placement order.
            Assert.True(game.RunUntil(() => g_Game.GET.WorldObjects[0].Bod.Position.X < placed.X - 5, 5), "the well pulls the box");

            // A second Start ends the run; positions must come back exactly, not merely close.
            game.Press(GameFixture.Start);
            game.RunFor(1);
            Assert.Equal(placed, g_Game.GET.WorldObjects[0].Bod.Position);
            Assert.Equal(centre, g_Game.GET.WorldObjects[1].PointGravityBod.Position);

            // The world window opens again on its World Type entry.
            game.Press(GameFixture.Y);
            // The world window reopens on World Type, so A cycles at once without WindowEntry.
            game.RunFor(1);
            PressWorldTypeUntil(CastleCrushers.Source.WorldTypes.GrassyPlains);
        }

        /// <summary>Goes round the world types with the world window's entry until the given one, and leaves the window.</summary>
        void PressWorldTypeUntil(CastleCrushers.Source.WorldTypes type)
        {
            // At most three presses, one per world type, stopping as soon as the type matches; the
            // assert fails if it never did.
            for (int i = 0; i < 3 && CastleCrushers.Source.g_Constants.GET.WorldType != type; i++)
                game.Press(GameFixture.A);
            Assert.Equal(type, CastleCrushers.Source.g_Constants.GET.WorldType);
            game.Press(GameFixture.B);
            // B leaves the world window, then the test waits for EDITING.
            Assert.True(game.RunUntil(() => CastleCrushers.Source.g_Constants.GET.EditorState == CastleCrushers.Source.EditorStateType.EDITING, 10));
        }

        [Fact]
        public void ASpringComesBackFromATestRunJoiningTheSameBodies()
        {
            NewEditor();
            PlaceBox(new Vector2(600, 300), new Vector2(700, 330));
            PlaceBox(new Vector2(800, 300), new Vector2(900, 330));
            game.Key('j');
            // Screen points are passed directly: the first click is near the first box's right
            // end, the second near the second box's left end.
            game.Cursor(new Vector2(690, 315));
            game.Click();
            game.Cursor(new Vector2(810, 315));
            game.Click();
            CyviRex.Phys.Dynamics.Springs.LinearSpring spring = Last.Spring;
            Vector2 start = spring.GetGlobalStart, end = spring.GetGlobalEnd;

            // Two runs check that the spring restored by the first run still works and restores
            // again.
            for (int run = 0; run < 2; run++)
            {
                // Start switches only once the editor's one-second pause after a switch is over.
                Assert.True(game.RunUntil(() => EditorScreen.GET.TimeToCanChangeStateAgain < 0, 10));
                game.Press(GameFixture.Start);
                // Last.Spring is read afresh each time, so the asserts test the spring present
                // after the run rather than the one captured before it.
                Assert.True(game.RunUntil(() => Last.Spring.GetGlobalStart.Y > start.Y + 20, 10), "the bodies fall on the spring");
                Assert.True(game.RunUntil(() => EditorScreen.GET.TimeToCanChangeStateAgain < 0, 10));
                game.Press(GameFixture.Start);
                game.RunFor(1);
                Assert.True(game.TopScreen is EditorScreen);
                Assert.Equal(3, Objects);
                // The restored spring must join the very bodies now in the world and be registered
                // with the simulator, not just sit at the old points.
                Assert.Same(g_Game.GET.WorldObjects[0].Bod, Last.Spring.Body1);
                Assert.Same(g_Game.GET.WorldObjects[1].Bod, Last.Spring.Body2);
                Assert.Equal(start, Last.Spring.GetGlobalStart);
                Assert.Equal(end, Last.Spring.GetGlobalEnd);
                Assert.Contains(Last.Spring, g_Game.GET.physicsSimulator.SpringList);
            }
        }

        [Fact]
        public void ATestRunMovesTheWorldAndEditingAgainPutsItBack()
        {
            NewEditor();
            PlaceBox(new Vector2(600, 100), new Vector2(660, 140));
            // Single also asserts the box is the only object.
            PhysicsObject box = g_Game.GET.WorldObjects.Single();
            Vector2 placed = box.Bod.Position;

            game.Press(GameFixture.Start);
            game.RunFor(1.5);
            Assert.True(g_Game.GET.WorldObjects.Single().Bod.Position.Y > placed.Y + 20, "the box falls");

            game.Press(GameFixture.Start);
            game.RunFor(1);
            // Exact equality: editing restores the placed position rather than stopping the body
            // where it fell.
            Assert.Equal(placed, g_Game.GET.WorldObjects.Single().Bod.Position);
        }
    }
}
