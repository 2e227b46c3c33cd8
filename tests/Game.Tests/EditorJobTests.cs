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
        readonly GameFixture game;

        public EditorJobTests(GameFixture game)
        {
            this.game = game;
        }

        int Objects { get { return g_Game.GET.WorldObjects.Count; } }

        /// <summary>A new, empty editor.</summary>
        void NewEditor()
        {
            game.MainMenu();
            game.Choose(0);
            Assert.True(game.WaitFor<EditorScreen>());
        }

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
            Assert.Equal(new[] { BodyType.BOX, BodyType.CIRCLE, BodyType.ELIPSE, BodyType.GEAR }, g_Game.GET.WorldObjects.Select(o => o.BodyType));

            // A custom shape is clicked point by point and closed on its first point.
            game.Key('c');
            foreach (Vector2 point in new[] { new Vector2(700, 100), new Vector2(800, 100), new Vector2(760, 180), new Vector2(700, 100) })
            {
                game.Cursor(point);
                game.Click();
            }
            Assert.Equal(BodyType.CUSTOM, g_Game.GET.WorldObjects.Last().BodyType);
            Assert.Equal(5, Objects);

            game.Key('q');
            game.Cursor(new Vector2(900, 120));
            game.Click();
            Assert.True(Objects > 5, "a rag doll is several bodies");
        }

        [Fact]
        public void ATestRunMovesTheWorldAndEditingAgainPutsItBack()
        {
            NewEditor();
            PlaceBox(new Vector2(600, 100), new Vector2(660, 140));
            PhysicsObject box = g_Game.GET.WorldObjects.Single();
            Vector2 placed = box.Bod.Position;

            game.Press(GameFixture.Start);
            game.RunFor(1.5);
            Assert.True(g_Game.GET.WorldObjects.Single().Bod.Position.Y > placed.Y + 20, "the box falls");

            game.Press(GameFixture.Start);
            game.RunFor(1);
            Assert.Equal(placed, g_Game.GET.WorldObjects.Single().Bod.Position);
        }
    }
}
