/*
 * Draws the level editor's overlays: previews of the item being placed, the tiled drag-paste
 * preview, the selection lines, the HUD with its bloom and cursor, and the background grid. Most
 * previews are built from two points, the current editor mouse position and
 * `g_EditorStats.GET.FirstClick`, which serves as the anchor for drags, springs and box selection.
 * `DrawPlacingPhysicsJoints` chooses what to draw from `StatePhysicsPlace`, and for springs also
 * from `StateObjectSpawn`. `DrawHud` runs a HUD render pass and then a camera render pass, and
 * each pass is opened and closed with its own Begin/End call. `RenderGrid` and `DrawFakeLines`
 * also read input, so they change editor state while drawing.
 */
#region Using Statements
using System;

using StackIt.Code;
using Microsoft.Xna.Framework;
using CastleCrushers.Source;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using CyviRex.Phys.Collisions;
using CyviRex.Phys.Dynamics;
using CastleCrushers.Cameras;
using SpaceGame;
using System.Xml.Serialization;
using Project_Universe_XNA.Source.Textors;
using Tutorials.Source;
using CCNAMESPACE;

#endregion

namespace GameStateManagement
{
    public partial class EditorScreen : GameScreen
    {
        /// <summary>
        /// Draws the preview for the current placing state: joint sprites at one-eighth scale under
        /// the mouse, text readouts for the gear and gravity settings, or selection feedback.
        /// States with no preview here fall through as empty cases.
        /// </summary>
        private void DrawPlacingPhysicsJoints()
        {
            switch (StatePhysicsPlace)
            {
                case EditorPlaceState.SPINMOTOR:
                    g_Camera.GET.RenderSpriteScaledColored(g_ContentLoader.GET.JointSpriteMotorSpin, g_Controller.GET.MousePositionEditor(), g_Constants.GET.SelectionColorJoints, new Vector2(0.125f), true);
                    break;
                case EditorPlaceState.PIN:
                    g_Camera.GET.RenderSpriteScaledColored(g_ContentLoader.GET.JointSpritePin, g_Controller.GET.MousePositionEditor(), g_Constants.GET.SelectionColorJoints, new Vector2(0.125f), true);
                    break;
                case EditorPlaceState.PINFIXED:
                    g_Camera.GET.RenderSpriteScaledColored(g_ContentLoader.GET.JointSpritePinFixed, g_Controller.GET.MousePositionEditor(), g_Constants.GET.SelectionColorJoints, new Vector2(0.125f), true);
                    break;
                case EditorPlaceState.GEAR:
                    // The gear values are shown at fixed screen coordinates; teeth and tooth width
                    // are truncated to int for display, while the sharpness is shown unrounded.
                    g_Camera.GET.RenderText("g_EditorStats.GET.teeth Count:" + (int)g_EditorStats.GET.teeth, new Vector2(740, 500), 0.5f, Color.White);
                    g_Camera.GET.RenderText("g_EditorStats.GET.teeth Percentage:" + g_EditorStats.GET.ToothSharpness, new Vector2(740, 530), 0.5f, Color.White);
                    g_Camera.GET.RenderText("Tooth Width:" + (int)g_EditorStats.GET.toothwidth, new Vector2(740, 560), 0.5f, Color.White);
                    break;
                case EditorPlaceState.SPRING:
                    // A spring needs two clicks: in BEGIN the first end is fixed at FirstClick, so
                    // a line and an end sprite follow the mouse; in SPAWN only the sprite under
                    // the mouse is drawn.
                    switch (StateObjectSpawn)
                    {
                        case EditorSpawnObjectState.BEGIN:
                            g_Camera.GET.RenderLine((int)g_Controller.GET.MousePositionEditor().X, (int)g_Controller.GET.MousePositionEditor().Y,
                                                    (int)g_EditorStats.GET.FirstClick.X, (int)g_EditorStats.GET.FirstClick.Y, Color.White);
                            g_Camera.GET.RenderSpriteScaledColored(g_ContentLoader.GET.JointSpriteSpring, g_EditorStats.GET.FirstClick, g_Constants.GET.SelectionColorJoints, new Vector2(0.125f), true);
                            g_Camera.GET.RenderSpriteScaledColored(g_ContentLoader.GET.JointSpriteSpring, g_Controller.GET.MousePositionEditor(), g_Constants.GET.SelectionColorJoints, new Vector2(0.125f), true);
                            break;
                        case EditorSpawnObjectState.SPAWN:
                            g_Camera.GET.RenderSpriteScaledColored(g_ContentLoader.GET.JointSpriteSpring, g_Controller.GET.MousePositionEditor(), g_Constants.GET.SelectionColorJoints, new Vector2(0.125f), true);
                            break;
                    }
                    break;
                case EditorPlaceState.GRAVITY:
                    // Shows the raw gravity power and, in brackets, that power multiplied by the
                    // force multiplier, e.g. power 3 with multiplier 10 reads "3  ( 30 )".
                    g_Camera.GET.RenderText("Gravity Power: " + g_EditorStats.GET.gravityPower + "  ( " + g_EditorStats.GET.gravityPower * g_EditorStats.GET.gravityForceMuliplier + " )", new Vector2(740, 390), 0.5f, Color.White);
                    break;
                case EditorPlaceState.BOXSELECT:
                    DrawFakeLines(Color.Yellow);
                    if (g_Constants.GET.ShowBoxSelect == true)
                    {
                        // Stretches the selection box texture from FirstClick to the mouse by
                        // turning the drag into a per-axis scale of the texture's size.
                        float ycMouse = g_Controller.GET.MousePositionEditor().Y;
                        float ycT = g_EditorStats.GET.FirstClick.Y;

                        float XcMouse = g_Controller.GET.MousePositionEditor().X;
                        float XcT = g_EditorStats.GET.FirstClick.X;

                        Vector2 Mouse = g_Controller.GET.MousePositionEditor();
                        Vector2 Point = g_EditorStats.GET.FirstClick - Mouse;

                        // Dividing by the texture size gives a scale factor, so a 200-pixel drag
                        // over a 100-pixel texture becomes 2.
                        Point.X = Point.X / g_ContentLoader.GET.SelectionBox.Width;
                        Point.Y = Point.Y / g_ContentLoader.GET.SelectionBox.Height;

                        // After negation, Point holds (Mouse - FirstClick) / size, which is
                        // positive to the right and below the anchor.
                        Point *= -1;

                        // Each axis is pushed to a magnitude of at least 0.1, with the sign taken
                        // from the drag direction, so a zero-length drag still draws a small box.
                        float smallestValue = 0.1f;
                        if (Point.X < smallestValue && g_Controller.GET.MousePositionEditor().X >= g_EditorStats.GET.FirstClick.X) Point.X = smallestValue;
                        if (Point.Y < smallestValue && g_Controller.GET.MousePositionEditor().Y >= g_EditorStats.GET.FirstClick.Y) Point.Y = smallestValue;

                        if (Point.X > -smallestValue && g_Controller.GET.MousePositionEditor().X < g_EditorStats.GET.FirstClick.X) Point.X = -smallestValue;
                        if (Point.Y > -smallestValue && g_Controller.GET.MousePositionEditor().Y < g_EditorStats.GET.FirstClick.Y) Point.Y = -smallestValue;

                        Vector2 T = g_EditorStats.GET.FirstClick;

                        // When the two axes have mixed signs, the negative axis is flipped to
                        // positive and the draw origin on that axis moves to the mouse. Example:
                        // anchor (100,100), mouse (50,200), texture 100x100 gives Point (-0.5,1);
                        // this becomes scale (0.5,1) drawn from (50,100). When both axes are
                        // negative, the negative scale is passed on unchanged.
                        if (Point.X < 0 && Point.Y > 0)
                        {
                            Point.X = Point.X * -1;
                            T.X = g_Controller.GET.MousePositionEditor().X;
                        }

                        if (Point.X > 0 && Point.Y < 0)
                        {
                            Point.Y = Point.Y * -1;
                            T.Y = g_Controller.GET.MousePositionEditor().Y;
                        }

                        g_Camera.GET.RenderSpriteScaledColored(g_ContentLoader.GET.SelectionBox, T, g_Constants.GET.SelectionBoxColor, Point, false);
                    }

                    break;
                case EditorPlaceState.SELECTOBJECTS:
                    // In object selection the selected lines are drawn, followed by stats for the
                    // selected objects.
                    DrawFakeLines(Color.DarkGreen);
                    g_EditorStats.GET.DrawSelectedObjectStats();
                    break;
                default:
                    // Any placing state that is not named in this switch throws. Because C# does
                    // not match cases in order, the later empty cases are still matched before the
                    // default.
                    throw new Exception(this.StatePhysicsPlace + " is not a valid Physics Object type.");
                case EditorPlaceState.UNFIXEDMOTOR:
                    break;
                case EditorPlaceState.MOTORFIXED:
                    break;
                case EditorPlaceState.ROCKET:
                    break;

                case EditorPlaceState.BOX:
                    break;

                case EditorPlaceState.CUSTOM:
                    break;

                case EditorPlaceState.CIRCLE:
                    break;

                case EditorPlaceState.ELIPSE:
                    break;
                case EditorPlaceState.OBJECTEMITTER:
                    break;
                case EditorPlaceState.RAGDOLL:
                    break;
                case EditorPlaceState.ROTATIONSELECTION:
                    break;
                case EditorPlaceState.COPYPASTE:
                    break;
                case EditorPlaceState.CHOOSEEMITTERBULLET:
                    break;
            }
        }



        /// <summary>
        /// Previews a paste repeated across the dragged area. The copied group's bounds size is the
        /// tile step, and tiles are laid out from FirstClick in the direction of the drag.
        /// </summary>
        public void DrawDragPastePreview(bool in_DrawObjects)
        {
            Vector2 Mouse = g_Controller.GET.MousePositionEditor();
            Vector2 Point = g_EditorStats.GET.FirstClick - Mouse;

            AABB ab = new AABB();
            int IDIncrement = 0;
            // Previews are drawn only when the copy group returns bounds.
            if (g_EditorStats.GET.GetCopyGroupAABB(ref ab))
            {
                // Tile counts are the drag length divided by the group size, truncated. The loops
                // below add one on each axis, so the anchor tile is always included.
                int countX = (int)Math.Abs(Point.X / (g_EditorStats.GET.CopyAABBSize.X));
                int countY = (int)Math.Abs(Point.Y / (g_EditorStats.GET.CopyAABBSize.Y));

                for (int i = 0; i < countX + 1; i++)
                {
                    for (int j = 0; j < countY + 1; j++)
                    {
                        // Example: size (50,40) and a drag from (0,0) to (120,-90) give counts 2
                        // and 2, so nine tiles are drawn. Because the mouse is above the anchor
                        // the Y offsets are negated, giving tiles at x 0/50/100 and y 0/-40/-80.
                        Vector2 PointI = new Vector2((i * g_EditorStats.GET.CopyAABBSize.X), (j * g_EditorStats.GET.CopyAABBSize.Y));

                        if (Mouse.X < g_EditorStats.GET.FirstClick.X)
                        {
                            PointI.X = PointI.X * -1;
                        }
                        if (Mouse.Y < g_EditorStats.GET.FirstClick.Y)
                        {
                            PointI.Y = PointI.Y * -1;
                        }

                        PointI += g_EditorStats.GET.FirstClick;

                        g_Controller.GET.IsKeyHeld(Keys.Tab);
                        // IDIncrement counts tiles visited. A tile is previewed only if the
                        // existing world objects plus that many earlier copies of the group's
                        // objects and joints stay under MaxObjectsPro, so previews stop where a
                        // real paste would reach the cap.
                        if ((IDIncrement * (g_EditorStats.GET.copyListObjects.Count + g_EditorStats.GET.copyListJoints.Count)) + g_Game.GET.WorldObjects.Count < g_Constants.GET.MaxObjectsPro)
                        {
                            g_EditorStats.GET.RenderPastePreview(PointI, in_DrawObjects);
                        }
                        IDIncrement++;
                    }
                }
            }
        }

        /// <summary>
        /// Draws every line in the editor's fake line list. While box selection is not being shown,
        /// the lines are also offset so they follow the last accepted click.
        /// </summary>
        public void DrawFakeLines(Color in_DebugColor)
        {
            in_DebugColor = Color.Red;
            // TempPos only changes on the ACCEPT control, so between clicks the lines keep the
            // offset from the last click.
            if (g_Controller.GET.GameControllEditMode(ControlButton.ACCEPT)) TempPos = g_Controller.GET.MousePositionEditor();

            for (int i = 0; i < g_EditorStats.GET.fakeLineList.Count; i++)
            {
                if (g_Constants.GET.ShowBoxSelect == false)
                {
                    // The offset is the vector from each line's own centre to TempPos. It is
                    // recomputed every frame while box selection is hidden and left unchanged
                    // while it is shown.
                    g_EditorStats.GET.fakeLineList[i].DrawOffset = TempPos - g_EditorStats.GET.fakeLineList[i].LineCenter;
                }
                g_EditorStats.GET.fakeLineList[i].Draw(in_DebugColor, false);
            }
        }


        /// <summary>
        /// Draws bloom, the HUD windows and text, then the cursor and the delete timer in world
        /// space. Nothing is drawn when window rendering is turned off.
        /// </summary>
        private void DrawHud(GameTime in_GameTime)
        {
            if(WindowManager.GET.RenderWindows == false)
            {
                return;
            }
            // Picks a bloom target and tween rate with this priority: any open window first, then
            // a running Grassy Plains world, then any other running world, then the editing
            // default.
            if (WindowManager.GET.CurrentOpenWindowCount > 0)
            {
                CCMain.GET.Bloom.TweenTowardsBloomSetting(new BloomSettings("1", 0f, 5, 1.0f, 0.200f, 1.3f, 1f), 0.016f);
            }
            else if (g_Constants.GET.EditorStateReal == EditorStateType.RUNNING && g_Constants.GET.WorldType == WorldTypes.GrassyPlains)
            {
                CCMain.GET.Bloom.TweenTowardsBloomSetting(new BloomSettings("1", 0.6f, 0.5f, 1.3f, 1, 1f, 1f), 0.010f);

            }
            else if (g_Constants.GET.EditorStateReal == EditorStateType.RUNNING)
            {
                CCMain.GET.Bloom.TweenTowardsBloomSetting(new BloomSettings("1", 0.4f, 1.0f, 2f, 1, 1f, 1f), 0.010f);
            }
            else
            {
                CCMain.GET.Bloom.TweenTowardsBloomSetting(new BloomSettings("1", 1f, 1.0f, 0, 1, 1f, 1f), 0.02f);
            }
            CCMain.GET.Bloom.Draw(in_GameTime);


            // HUD pass: windows are drawn first, then the remaining HUD elements, then text, so
            // text sits on top.
            g_Camera.GET.BeginHudRender();
            WindowManager.GET.Render(in_GameTime);
            RenderHudStuff();
            Textor.GET.Render();
            g_Camera.GET.EndRender();

            g_Camera.GET.BeginCameraRender();

			// The cursor uses the mouse position before grid snapping so it tracks the real
			// pointer. Its scale is the inverse camera scale cubed.
			if (StatePhysicsPlace == EditorPlaceState.CHOOSEEMITTERBULLET)
			{
				g_Camera.GET.RenderSprite(g_ContentLoader.GET.CursorEmitter, g_Controller.GET.MousePositionEditorNoGrid(), g_Camera.GET.scaleInverse * g_Camera.GET.scaleInverse * g_Camera.GET.scaleInverse);
			}
			else
				if (g_Controller.GET.CTRLHeld == true)
				{
					g_Camera.GET.RenderSprite(g_ContentLoader.GET.CtrlCursor, g_Controller.GET.MousePositionEditorNoGrid(), g_Camera.GET.scaleInverse * g_Camera.GET.scaleInverse * g_Camera.GET.scaleInverse);
				}
				else
				{
					g_Camera.GET.RenderSprite(g_ContentLoader.GET.Cursor, g_Controller.GET.MousePositionEditorNoGrid(), g_Camera.GET.scaleInverse * g_Camera.GET.scaleInverse * g_Camera.GET.scaleInverse);
				}

            // The delete timer is drawn only while an object is selected and TimeTillDelete lies
            // strictly between 0 and TimeTillDeleteMax minus 0.1.
            if (g_EditorStats.GET.SelectedObjectFirst != null && TimeTillDelete < TimeTillDeleteMax-0.1f && TimeTillDelete > 0.0f)
            {
                // Alpha is |1 - T/0.6|. Values strictly between 0 and 0.2 are multiplied by 5 for
                // a fade, and any other value is shown at full opacity. Example: T=0.55 gives
                // 0.083, shown at 0.42; T=0.6 gives exactly 0, shown at 1.
                float alpha = Math.Abs(1 - (TimeTillDelete * 10/6));
                if (alpha > 0.0f && alpha < 0.2f)
                {
                    alpha = alpha * 5;
                }
                else
                {
                    alpha = 1;
                }

                g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.TimerSprite, g_Controller.GET.MousePositionEditor(), new Color(Color.White, alpha), 0, 0.3f, 1);
                // The arrow angle uses the same ratio times 2π, so it is in radians despite the
                // name; T=0.3 gives π, a half turn.
                float deg = Math.Abs(1 - (TimeTillDelete * 10 / 6)) * MathHelper.TwoPi;

                g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.TimerArrow, g_Controller.GET.MousePositionEditor(), new Color(Color.White, alpha), deg, 0.3f, 1);
            }

            g_Camera.GET.EndRender();
        }

        /// <summary>
        /// Handles the grid-size toggle and then draws the grid texture that matches the current
        /// size and zoom.
        /// </summary>
        private void RenderGrid()
        {
            // The toggle cycles through 128, 64, 32, 16, 1 and back to 128. Any other size is left
            // unchanged. The toggle runs before the early returns below, so it also works while
            // running or when windows are hidden.
            if(g_Controller.GET.GameControllEditMode(ControlButton.GRIDTOGGLE) == true)
            {
                switch(g_EditorStats.GET.GridSize)
                {
                    case 128:
                        g_EditorStats.GET.GridSize = 64;
                        break;
                    case 64:
                        g_EditorStats.GET.GridSize = 32;
                        break;
                    case 32:
                        g_EditorStats.GET.GridSize = 16;
                        break;
                    case 16:
                        g_EditorStats.GET.GridSize = 1;
                        break;
                    case 1:
                        g_EditorStats.GET.GridSize = 128;
                        break;
                    default:
                        break;
                }
            }

            // Size 1 means no grid is drawn, and nothing is drawn while the editor is running or
            // window rendering is off.
            if(g_EditorStats.GET.GridSize == 1)
            {
                return;
            }
            if(g_Constants.GET.EditorStateReal == EditorStateType.RUNNING)
            {
                return;
            }

            if(WindowManager.GET.RenderWindows == false)
            {
                return;
            }

            Vector2 TopLeft = g_Controller.GET.ConvertPointToGrid(-g_Camera.GET.Position)-new Vector2(0,383);
            Vector2 TopRight = g_Controller.GET.ConvertPointToGrid(-g_Camera.GET.Position)+new Vector2(640,0);

            // Below a camera scale of 0.785 the 16 grid is not drawn, so zooming out hides the
            // finest grid; above it the 16 grid texture is drawn too.
            if (g_Camera.GET.scale < 0.785f)
            {
                switch (g_EditorStats.GET.GridSize)
                {
                    case 128:
                        // The texture is anchored at the negated camera position snapped to the
                        // grid and drawn at alpha 120 of 255.
                        g_Camera.GET.RenderSprite(g_ContentLoader.GET.GridSize128Small, g_Controller.GET.ConvertPointToGrid(-g_Camera.GET.Position), new Color((byte)255, (byte)255, (byte)255, (byte)120));
                        break;
                    case 64:
                        g_Camera.GET.RenderSprite(g_ContentLoader.GET.GridSize64Small, g_Controller.GET.ConvertPointToGrid(-g_Camera.GET.Position), new Color((byte)255, (byte)255, (byte)255, (byte)120));
                        break;
                    case 32:
                        g_Camera.GET.RenderSprite(g_ContentLoader.GET.GridSize32Small, g_Controller.GET.ConvertPointToGrid(-g_Camera.GET.Position), new Color((byte)255, (byte)255, (byte)255, (byte)120));
                        break;
                    case 16:
                        break;
                    case 1:
                        break;
                }
            }
            else
            {
                switch (g_EditorStats.GET.GridSize)
                {
                    case 128:
                        g_Camera.GET.RenderSprite(g_ContentLoader.GET.GridSize128Small, g_Controller.GET.ConvertPointToGrid(-g_Camera.GET.Position), new Color((byte)255, (byte)255, (byte)255, (byte)120));
                        break;
                    case 64:
                        g_Camera.GET.RenderSprite(g_ContentLoader.GET.GridSize64Small, g_Controller.GET.ConvertPointToGrid(-g_Camera.GET.Position), new Color((byte)255, (byte)255, (byte)255, (byte)120));
                        break;
                    case 32:
                        g_Camera.GET.RenderSprite(g_ContentLoader.GET.GridSize32Small, g_Controller.GET.ConvertPointToGrid(-g_Camera.GET.Position), new Color((byte)255, (byte)255, (byte)255, (byte)120));
                        break;
                    case 16:
                        g_Camera.GET.RenderSprite(g_ContentLoader.GET.GridSize16Small, g_Controller.GET.ConvertPointToGrid(-g_Camera.GET.Position), new Color((byte)255, (byte)255, (byte)255, (byte)120));
                        break;
                    case 1:
                        break;
                }
            }
        }

    }
}
