/*
 * Draws the level editor each frame and captures save previews. Draw clears the screen for the
 * current world type, then draws the sky, the world objects by layer, the placement and paste
 * previews, the grid and the HUD. While a named background thread is held in LoadingContentThread,
 * Draw also shows a loading or saving overlay on top. SaveGameWithPic grabs the back buffer into
 * TempTex and starts a worker that shrinks it to a 256x144 preview and saves the game and picture.
 * The worker sets LoadingContentThread back to null when it ends, and that is the shared signal
 * Draw reads. GameStateCheck parks the editor in BUSY while the Guide is open or the game is
 * inactive, and restores the earlier state afterwards.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using CastleCrushers.Cameras;
using CastleCrushers.Source;
using CCNAMESPACE;
using CodesManager;
using NORTALOR;
using Levels.Source;
using Library.Helper;
using Library.Profiling;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Project_Universe_XNA.Source.Textors;
using RalriDor.SimpleSamplesXNA.RenderingSystem;
using StackIt.Code;
using Tutorials.Source;
using CyviRex.Phys.Collisions;

namespace GameStateManagement
{
    public partial class EditorScreen : GameScreen
    {
        /// <summary>
        /// LastState is written only on the change into BUSY, so calling this every frame while
        /// paused keeps the pre-pause state instead of overwriting it with BUSY.
        /// </summary>
        void GameStateCheck()
        {
            // The Guide case comes first, so when the Guide is open and the game is also inactive,
            // this branch does the switch to BUSY.
            if (Guide.IsVisible && g_Constants.GET.EditorState != EditorStateType.BUSY)
            {
                LastState = g_Constants.GET.EditorState;
                g_Constants.GET.EditorState = EditorStateType.BUSY;
            }
            else if (!CCMain.GET.IsActive)
            {
                // Same guard as the Guide case: without it a second inactive frame would copy BUSY
                // into LastState, and the editor would stay BUSY after focus returns.
                if (g_Constants.GET.EditorState != EditorStateType.BUSY)
                {
                    LastState = g_Constants.GET.EditorState;
                    g_Constants.GET.EditorState = EditorStateType.BUSY;
                }
            }
            else
            {
                // Runs only when the Guide is hidden and the game is active. Any BUSY state found
                // here is replaced by the saved LastState.
                if (g_Constants.GET.EditorState == EditorStateType.BUSY)
                {
                    g_Constants.GET.EditorState = LastState;
                }
            }
        }

        /// <summary>
        /// Input handling on this screen only checks for a lost controller; editing input is read
        /// elsewhere through g_Controller.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            if (input == null)
                throw new ArgumentNullException("Input is NULL");

            // ControllingPlayer is a nullable value, so .Value throws if the screen has no
            // controlling player.
            int playerIndex = (int)ControllingPlayer.Value;

            // Fires when gamepad slot 0, as seen by g_Controller, reports disconnected while the
            // InputState recorded this player's pad as connected. The TextorMessage instance is
            // constructed and not stored here.
            if (g_Controller.GET.GamePadStates[0].IsConnected == false && input.GamePadWasConnected[playerIndex] == true)
            {
                new TextorMessage("Please Reconnect The Controller");
            }
        }

        /// <summary>
        /// Order matters: the background clear comes first, then the scene and HUD, then the
        /// overlay drawn on top, then the shader pass last.
        /// </summary>
        public override void Draw(GameTime in_GameTime)
        {
            // Clears the back buffer before anything else, so the sky and objects drawn next are
            // not wiped.
            ScreenRender();

            // The worker thread sets LoadingContentThread to null when it finishes. Reading it
            // once into a local keeps the null check and the Name reads below on the same object
            // for the whole frame.
            Thread loadingThread = LoadingContentThread;

            if(loadingThread != null)
            {
                // During a load the scene and HUD are skipped entirely, and only the overlay
                // shows. During a save the scene keeps drawing under the overlay.
                if(loadingThread.Name != "LoadSaveThread")
                {
                    DrawGame(in_GameTime);
                    DrawHud(in_GameTime);
                }
            }
            else
            {
                DrawGame(in_GameTime);
                DrawHud(in_GameTime);
            }

            // Any running thread gets the gear. The text is shown only for the load thread name
            // and the two save thread names.
            if(loadingThread != null)
            {
                //Draw This Always On Top
                g_Camera.GET.BeginHudRender();
                if(loadingThread.Name == "LoadSaveThread")
                {
                    g_Camera.GET.RenderText("Loading... ", new Vector2(440, 360), 1.0f, Color.White);
                }
                else if (loadingThread.Name == "SaveTempSaveThread" || loadingThread.Name == "SaveRealSaveThread")
                {
                    g_Camera.GET.RenderText("Saving... ", new Vector2(440, 360), 1.0f, Color.White);
                }

                // Twice TimeSpentLoadingOrSaving is passed as the argument after the position, so
                // the gear moves as long as the thread is running.
                g_Camera.GET.RenderSpriteScaledRotated(g_ContentLoader.GET.Gear4, new Vector2(840, 400), TimeSpentLoadingOrSaving * 2, 0.2f, 1.0f);
                g_Camera.GET.EndRender();
            }

            // Runs every frame, whether or not a thread is active.
            g_Game.GET.RenderOtherShaders(in_GameTime);
        }

        /// <summary>
        /// Runs on the save worker thread and relies on TempTex being 1280x720. The loops hard-code
        /// those sizes, so a smaller texture would index past the end of PreviewPicture.
        /// </summary>
        public void FinaliseSaving(string in_SaveName)
        {
            // PreviewPicture receives TempTex in row-major order, so pixel (x, y) sits at x + 1280
            // * y.
            PreviewPicture = new Color[TempTex.Width * TempTex.Height];
            PreviewPictureSmall = new Color[256 * 144];
            TempTex.GetData(PreviewPicture);
            //Resize the screenshot from 1280x720 to 256x144
            //So not Good Quality Downsizing but fast (Can Be Bettered)
            Vector4[,] TempPic = new Vector4[1280, 144];
            // j is the output row of the first pass. i steps 0, 5, …, 715, which is 144 bands of
            // five rows each.
            int j = 0;
            for (int i = 0; i < 720; i += 5)
            {
                // Five fresh 1280-wide row buffers are allocated for every band.
                Color[] HorizontalLine = new Color[1280];
                Color[] HorizontalLine2 = new Color[1280];
                Color[] HorizontalLine3 = new Color[1280];
                Color[] HorizontalLine4 = new Color[1280];
                Color[] HorizontalLine5 = new Color[1280];

                for (int k = 0; k < 1280; ++k)
                {
                    // Copies row i+n of the screenshot into buffer n. For example, i = 5 and k = 3
                    // reads index 3 + 1280 * 5 = 6403 for the first buffer.
                    HorizontalLine[k] = PreviewPicture[k + (1280 * (i + 0))];
                    HorizontalLine2[k] = PreviewPicture[k + (1280 * (i + 1))];
                    HorizontalLine3[k] = PreviewPicture[k + (1280 * (i + 2))];
                    HorizontalLine4[k] = PreviewPicture[k + (1280 * (i + 3))];
                    if ((k + (1280 * (i + 4))) < (1280 * 720))
                        HorizontalLine5[k] = PreviewPicture[k + (1280 * (i + 4))];

                    // TempPic starts all zeros, so after the five adds and the divide by 5 each
                    // cell holds the average of five vertical pixels. For example, red channel
                    // values 1, 1, 0, 0, 0 give 0.4.
                    TempPic[k, j] += HorizontalLine[k].ToVector4();
                    TempPic[k, j] += HorizontalLine2[k].ToVector4();
                    TempPic[k, j] += HorizontalLine3[k].ToVector4();
                    TempPic[k, j] += HorizontalLine4[k].ToVector4();
                    TempPic[k, j] += HorizontalLine5[k].ToVector4();

                    TempPic[k, j] /= 5;
                }
                j++;
            }
            // Second pass averages five neighbouring columns, so each preview pixel is a 5x5 box
            // average of the screenshot. Output column h = 255 reads columns 1275 to 1279.
            for (int k = 0; k < 144; ++k)
            {
                for (int h = 0; h < 256; ++h)
                {
                    // The averaged Vector4 is turned back into a Color for the 256-wide preview
                    // row k.
                    PreviewPictureSmall[h + (k * 256)] =
                        new Color(
                        (TempPic[5 * h, k] +
                        TempPic[(5 * h) + 1, k] +
                        TempPic[(5 * h) + 2, k] +
                        TempPic[(5 * h) + 3, k] +
                        TempPic[(5 * h) + 4, k]) / 5);
                }
            }

            // A result above zero counts as success. On failure, SaveGame is called again with
            // true, and the picture is written only after one of the two calls succeeds.
            int CheckSaved = g_SaveManager.GET.SaveGame(in_SaveName, false);
            if (CheckSaved > 0)
            {
                g_SaveManager.GET.SavePicture(ref PreviewPictureSmall, in_SaveName);//Save The Picture
            }
            else if (g_SaveManager.GET.SaveGame(in_SaveName, true) > 0)
            {
                g_SaveManager.GET.SavePicture(ref PreviewPictureSmall, in_SaveName);//Save The Picture
            }
        }

        /// <summary>
        /// The back buffer is resolved here on the caller's thread, and only the CPU-side shrinking
        /// and saving happen on the worker. TempTex is the hand-off between the two.
        /// </summary>
        public void SaveGameWithPic(string SaveName)
        {
            g_Camera.GET.Graphics.GraphicsDevice.ResolveBackBuffer(resolveTarget);
            TempTex = (Texture2D)resolveTarget;

            // The delegate reads the LoadingContentThread field when it runs, not when it is
            // created, so the field has already been assigned by then.
            LoadingContentThread = new Thread(delegate()
            {
                // The affinity is set from inside the worker delegate, so it applies to the worker
                // itself.
                LoadingContentThread.SetProcessorAffinity(5);
                try
                {
                    FinaliseSaving(SaveName);
                    // Clearing the field is what tells Draw to drop the overlay.
                    LoadingContentThread = null;
                }
                catch (Exception)
                {
                    // On any exception the field is also cleared, then a message is shown and this
                    // editor screen is replaced with an ErrorScreen.
                    LoadingContentThread = null;
                    new TextorMessage("Saving Failed Unknown Error");
                    ScreenManager.GET.RemoveScreen(this);
                    ScreenManager.GET.AddScreen(new ErrorScreen());
                }
            })
            {
                // Draw compares this name to choose the "Saving..." text, so renaming it changes
                // the overlay.
                Name = "SaveRealSaveThread",
                Priority = ThreadPriority.Normal
            };
            // The start is delayed 0.1 seconds by the timer. The field is already non-null during
            // that gap, so the overlay appears at once.
            NORTALOR.Timer.CreateTimer(0.1f, delegate()
            {
                LoadingContentThread.Start();
            });
        }

        /// <summary>
        /// Restores the back buffer as render target 0 before clearing, so the clear hits the
        /// screen and not a leftover target.
        /// </summary>
        private void ScreenRender()
        {
            g_Camera.GET.Graphics.GraphicsDevice.SetRenderTarget(0, null);

            //Draw The Back Ground
            if (g_Constants.GET.WorldType == WorldTypes.GrassyPlains)
            {
                // Grassy plains picks one of two fixed colours depending on whether camera Y is
                // positive. Every other world type uses the configured BackGroundColor.
                if (g_Camera.GET.Position.Y > 0)
                {
                    g_Camera.GET.Graphics.GraphicsDevice.Clear(new Color(0, 148, 255, 255));
                }
                else
                {
                    g_Camera.GET.Graphics.GraphicsDevice.Clear(new Color(159, 174, 232, 255));
                }
            }
            else
            {
                g_Camera.GET.Graphics.GraphicsDevice.Clear(g_Constants.GET.BackGroundColor);
            }

            // While the screen is still transitioning, the back buffer fades to black by the
            // inverse of TransitionAlpha.
            if (TransitionPosition > 0)
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
        }

        /// <summary>
        /// DrawGame calls this after the object preview, inside the camera batch, with false
        /// selecting joint drawing. While accept is held, a drag preview is drawn; otherwise the
        /// paste preview follows the mouse.
        /// </summary>
        public void DrawCopyPastePreviewJoints()
        {
            if (StatePhysicsPlace == EditorPlaceState.COPYPASTE)
            {
                if (g_Controller.GET.GameControllEditMode(ControlButton.ACCEPTHELD))
                {
                    DrawDragPastePreview(false);
                }
                else
                {
                    g_EditorStats.GET.RenderPastePreview(g_Controller.GET.MousePositionEditor(), false);
                }
            }
        }

        /// <summary>
        /// Object half of the paste preview, drawn by DrawGame before the camera batch begins. true
        /// selects objects and false selects joints, for the same two preview calls.
        /// </summary>
        public void DrawCopyPastePreviewObjects()
        {
            if (StatePhysicsPlace == EditorPlaceState.COPYPASTE)
            {
                if (g_Controller.GET.GameControllEditMode(ControlButton.ACCEPTHELD))
                {
                    DrawDragPastePreview(true);
                }
                else
                {
                    g_EditorStats.GET.RenderPastePreview(g_Controller.GET.MousePositionEditor(), true);
                }
            }
        }

        /// <summary>
        /// Draws one grass tile at the camera's tile index plus in_WidthToTile tiles on each side,
        /// so 4 gives 9 tiles at the fixed height 312.
        /// </summary>
        public void DrawGrassAndWalls(int in_WidthToTile)
        {
            float CurPos = g_Camera.GET.Position.X;

            float W = g_ContentLoader.GET.Grass.Width;

            // The cast truncates toward zero before the sign flip. For example, camera X = -1000
            // and W = 256 give -3.9, then -3, then 3, so the first tile sits at 768.
            int StartPos = (int)(CurPos / W) * -1;

            float Height = 312;

            g_Camera.GET.RenderSprite(g_ContentLoader.GET.Grass, new Vector2(StartPos * W, Height), 1.0f);

            // With zero or a negative width only the centre tile is drawn.
            if (in_WidthToTile > 0)
            {
                for (int i = 1; i < (in_WidthToTile + 1); ++i)
                {
                    g_Camera.GET.RenderSprite(g_ContentLoader.GET.Grass, new Vector2((StartPos + i) * W, Height), 1.0f);
                    g_Camera.GET.RenderSprite(g_ContentLoader.GET.Grass, new Vector2((StartPos - i) * W, Height), 1.0f);
                }
            }
        }

        /// <summary>
        /// Wraps a star into a window around the camera centre, which is the negated camera
        /// position. Only the returned copy changes, so the wrap is recomputed every frame.
        /// </summary>
        Vector2 CheckStarPosition(Vector2 in_Position)//Used To Make Sure The Stars Stay On Screen
        {
            Vector2 Pos = in_Position;
            // While the star is more than 3840 units away on X, it moves 6080 toward the camera.
            // For example, with the centre at 0, a star at 5000 becomes -1080.
            while (Vector2.Distance(new Vector2(Pos.X, 0), new Vector2(g_Camera.GET.Position.X * -1, 0)) > 1920 * 2)
            {
                if (Pos.X > g_Camera.GET.Position.X * -1)
                    Pos.X -= 6080;
                else
                    Pos.X += 6080;
            }
            // Same wrap on Y: the limit is 2160 and each step is 3240.
            while (Vector2.Distance(new Vector2(0, Pos.Y), new Vector2(0, g_Camera.GET.Position.Y * -1)) > 1080 * 2)
            {
                if (Pos.Y > g_Camera.GET.Position.Y * -1)
                    Pos.Y -= 1080 * 3;
                else
                    Pos.Y += 1080 * 3;
            }

            return Pos;
        }

        /// <summary>
        /// Star bases are made once, on the first call, and kept in Stars. Each frame adds a fixed
        /// per-index offset and then wraps the result around the camera.
        /// </summary>
        public void DrawSpaceSky()
        {
            if (Stars == null)
            {
                Stars = new Vector2[StarCount];
                for (int i = 0; i < Stars.Length; ++i)
                {
                    // Bases fall in a 5760 by 3240 area, shifted by half the screen size.
                    Stars[i].X = PeldezaMath.GET.GetRandomFloat(0, 1920 * 3);
                    Stars[i].Y = PeldezaMath.GET.GetRandomFloat(0, 1080 * 3);
                    Stars[i] -= g_Camera.GET.ScreenSizeDiv2;
                }
            }
            for (int i = 0; i < Stars.Length; ++i)
            {
                // Even indices use Star1 and odd multiples of 3 use Star2; the rest use Star3. For
                // example, i = 3 gets Star2 with offset 180 on both axes, and i = 5 gets Star3
                // with offset 500.
                if (i % 2 == 0)
                {
                    g_Camera.GET.RenderSprite(
                      g_ContentLoader.GET.Star1,
                      CheckStarPosition(Stars[i] + new Vector2(i * i * 10)),
                      Color.White);
                }
                else if (i % 3 == 0)
                {
                    g_Camera.GET.RenderSprite(
                        g_ContentLoader.GET.Star2,
                        CheckStarPosition(Stars[i] + new Vector2(i * i * 20)),
                        Color.White);
                }
                else
                {
                    g_Camera.GET.RenderSprite(
                        g_ContentLoader.GET.Star3,
                        CheckStarPosition(Stars[i] + new Vector2(i * 1 * 100)),
                        Color.White);
                }
            }
        }

        /// <summary>
        /// The sky sprite is centred on the camera's X. Its horizontal scale grows with the cube of
        /// scaleInverse, and its vertical scale is fixed at 2.3.
        /// </summary>
        public void DrawGrassyPlainsSky()
        {
            g_Camera.GET.RenderSpriteScaled(
                        g_ContentLoader.GET.GrassyPlainsSky,
                        new Vector2(g_Camera.GET.Position.X * -1, 0), new Vector2(340 * (g_Camera.GET.scaleInverse * g_Camera.GET.scaleInverse * g_Camera.GET.scaleInverse), 2.3f), true);
        }

        /// <summary>
        /// Drawing order sets the layering: sky first, then the world objects by layer, the shape
        /// and paste previews, and one camera batch for overlays, joints, grass and the grid. The
        /// profiler brackets all of it.
        /// </summary>
        private void DrawGame(GameTime gameTime)
        {
            ProfilerRenderObjects.Start();
            //Sky
            g_Camera.GET.BeginCameraRender();
            // World types other than these two draw no sky, so the ScreenRender clear colour shows
            // through.
            switch (g_Constants.GET.WorldType)
            {
                case WorldTypes.GrassyPlains:
                    {
                        DrawGrassyPlainsSky();
                    } break;
                case WorldTypes.Space:
                    {
                        DrawSpaceSky();
                    } break;
            }
            g_Camera.GET.EndRender();

            // Opens and closes its own camera batches, so it is called outside one.
            RenderObjectsInLayers();

            DrawPlacingPhysicsObjects();

            DrawCopyPastePreviewObjects();

            // This batch holds everything drawn from here to EndRender, including the moon sprite
            // scaled by TimeTillDeleteMax once the level code is enabled.
            g_Camera.GET.BeginCameraRender();

            //Moon Sprite
            if (g_Constants.GET.WorldType == WorldTypes.GrassyPlains)
                if (g_CodesManager.GET.PlayerHasEnabledLevel)
                    g_Camera.GET.RenderSpriteScaled(g_ContentLoader.GET.MoonUnlockSprite, Vector2.Zero, TimeTillDeleteMax);

            // Once a custom polygon has three or more points, a circle marks its first point. The
            // brush is built and loaded again every frame.
            if (StatePhysicsPlace == EditorPlaceState.CUSTOM && CurrentPoly.Count > 2)
            {
                StartCustomBrush = new CircleBrush(10, new Color(255, 255, 255, 128), new Color(128, 128, 128, 128));
                StartCustomBrush.Load(g_Camera.GET.Graphics.GraphicsDevice);
                StartCustomBrush.Render(g_Camera.GET.SpriteBatch, CurrentPoly[0]);
            }

            g_Game.GET.RenderSpriteBatchStuff(gameTime, g_Camera.GET.SpriteBatch);

            DrawCopyPastePreviewJoints();

            if (g_Constants.GET.WorldType == WorldTypes.GrassyPlains)
                DrawGrassAndWalls(4);

            MouseSpringDraw();
            DrawPlacingPhysicsJoints();

            RenderGrid();

            if (g_EditorStats.GET.HelpMode)
            {
                // In help mode, text marks the world origin.
                g_Camera.GET.RenderTextCentered("Center", new Vector2(0, 0), 0.5f, Color.White);
            }

            g_Camera.GET.EndRender();

            ProfilerRenderObjects.Stop();
        }

        /// <summary>
        /// Draws layers 0 to 5 in order, so an object whose RenderLayer is outside that range is
        /// never drawn. Each layer draws its objects first, then their joints in a camera batch.
        /// </summary>
        void RenderObjectsInLayers()
        {
            if (g_Game.GET.WorldObjects == null)
                return;

            for (int i = 0; i < 6; ++i)
            {
                for (int j = 0; j < g_Game.GET.WorldObjects.Count; ++j)
                {
                    //Render
                    if (g_Game.GET.WorldObjects[j].RenderLayer == i)
                    {
                        // Render is called outside a camera batch.
                        g_Game.GET.WorldObjects[j].Render();
                    }
                }

                g_Camera.GET.BeginCameraRender();

                for (int j = 0; j < g_Game.GET.WorldObjects.Count; ++j)
                {
                    // Joint objects draw only on their own layer. A non-joint with a
                    // PhysicsEmitter has RenderJoints called in each of the six passes, whatever
                    // its layer.
                    if (g_Game.GET.WorldObjects[j].IsJoint)
                    {
                        if (g_Game.GET.WorldObjects[j].RenderLayer == i)
                        {
                            g_Game.GET.WorldObjects[j].RenderJoints();
                        }
                    }
                    else if (g_Game.GET.WorldObjects[j].PhysicsEmitter != null)
                    {
                        g_Game.GET.WorldObjects[j].RenderJoints();
                    }
                }

                g_Camera.GET.EndRender();

            }
        }

        /// <summary>
        /// Draws a preview of the shape being placed for the current placement state. Most cases
        /// also leave its vertices in TempCreationVertices. Any state without a case here throws,
        /// so a new EditorPlaceState needs an entry.
        /// </summary>
        private void DrawPlacingPhysicsObjects()
        {
            switch (StatePhysicsPlace)
            {
                case EditorPlaceState.BOX:
                    {
                        if (StateObjectSpawn == EditorSpawnObjectState.BEGIN)
                        {
                            // The signs mirror the rectangle when dragging left or up from the
                            // first click.
                            int XNeg = 1;
                            int YNeg = 1;
                            if (g_Controller.GET.MousePositionEditor().X < g_EditorStats.GET.FirstClick.X)//Mouse Pos
                                XNeg = -1;
                            if (g_Controller.GET.MousePositionEditor().Y < g_EditorStats.GET.FirstClick.Y)
                                YNeg = -1;

                            CheckMinObjectSize();
                            TempCreationVertices = Vertices.CreateRectangle(g_EditorStats.GET.sizeObject.X * XNeg, g_EditorStats.GET.sizeObject.Y * YNeg);
                            Brush = new PolygonBrush(TempCreationVertices, Color.Blue, Color.Black, 2, 0.5f, TextureType.White);
                            Brush.Load(g_Camera.GET.Graphics.GraphicsDevice);
                            // Centres the box half its size away from the first click, in the drag
                            // direction. For example, with FirstClick (100,100), mouse (40,160)
                            // and size (60,60), the centre is (70,130).
                            Brush.Render(g_EditorStats.GET.FirstClick + new Vector2(g_EditorStats.GET.sizeObject.X / 2 * XNeg, g_EditorStats.GET.sizeObject.Y / 2 * YNeg), 0.0f);
                        }
                    } break;

                case EditorPlaceState.OBJECTEMITTER:
                    {
                        // Emitters preview as a fixed 64x64 box at the mouse.
                        Brush = new PolygonBrush(Vertices.CreateRectangle(64, 64), Color.Blue, Color.Black, 2, 0.5f, TextureType.White);
                        Brush.Load(g_Camera.GET.Graphics.GraphicsDevice);
                        Brush.Render(g_Controller.GET.MousePositionEditor(), 0.0f);
                    } break;

                case EditorPlaceState.RAGDOLL:
                    {
                        // Ragdolls preview as a fixed 100x300 box at the mouse.
                        Brush = new PolygonBrush(Vertices.CreateRectangle(100, 300), Color.Green, Color.Black, 2, 0.5f, TextureType.White);
                        Brush.Load(g_Camera.GET.Graphics.GraphicsDevice);
                        Brush.Render(g_Controller.GET.MousePositionEditor(), 0.0f);
                    } break;

                case EditorPlaceState.CUSTOM:
                    {
                        // With one or two points, extra vertices make a thin triangle, so the
                        // brush and the self-intersection test always get three vertices.
                        if (CurrentPoly.Count > 0)
                        {
                            if (CurrentPoly.Count < 2)
                            {
                                List<Vector2> MyVerts = new List<Vector2>();//Do This So We Can Check For Line Intersection
                                MyVerts.Add(CurrentPoly[0]);
                                // One point becomes a tiny triangle using offsets of 2 units.
                                MyVerts.Add(CurrentPoly[0] + new Vector2(0, 2));
                                MyVerts.Add(CurrentPoly[0] + new Vector2(2, 0));
                                Vertices CurrentVertex = new Vertices(MyVerts.ToArray());
                                TempCreationVertices = CurrentVertex;
                                Color CurColor = Color.Blue;
                                if (CurrentVertex.DetectIfSelfIntersecting())
                                {
                                    CurColor = Color.Green;
                                }
                                Brush = new PolygonBrush(CurrentVertex, CurColor, Color.Black, 2, 0.5f, TextureType.White);
                                Brush.Load(g_Camera.GET.Graphics.GraphicsDevice);
                                Brush.RenderUntexturedWithOutline(CurrentVertex.GetCentroid(), 0.0f);

                            }
                            else if (CurrentPoly.Count < 3)
                            {
                                List<Vector2> MyVerts = new List<Vector2>();//Do This So We Can Check For Line Intersection
                                MyVerts.Add(CurrentPoly[0]);
                                // Two points become a triangle whose third vertex is their
                                // midpoint raised by 1 unit.
                                MyVerts.Add((CurrentPoly[0] + CurrentPoly[1]) / 2 + new Vector2(0, 1));
                                MyVerts.Add(CurrentPoly[1]);
                                Vertices CurrentVertex = new Vertices(MyVerts.ToArray());
                                TempCreationVertices = CurrentVertex;
                                Color CurColor = Color.Blue;
                                if (CurrentVertex.DetectIfSelfIntersecting())
                                {
                                    CurColor = Color.Green;
                                }
                                Brush = new PolygonBrush(CurrentVertex, CurColor, Color.Black, 2, 0.5f, TextureType.White);
                                Brush.Load(g_Camera.GET.Graphics.GraphicsDevice);
                                Brush.RenderUntexturedWithOutline(CurrentVertex.GetCentroid(), 0.0f);
                            }
                            else
                            {
                                // Three or more points are previewed as drawn, green when
                                // self-intersecting and blue otherwise, centred on the centroid.
                                Vertices CurrentVertex = new Vertices(CurrentPoly.ToArray());
                                TempCreationVertices = CurrentVertex;
                                Color CurColor = Color.Blue;
                                if (CurrentVertex.DetectIfSelfIntersecting())
                                {
                                    CurColor = Color.Green;
                                }
                                Brush = new PolygonBrush(CurrentVertex, CurColor, Color.Black, 2, 0.5f, TextureType.White);
                                Brush.Load(g_Camera.GET.Graphics.GraphicsDevice);
                                Brush.RenderUntexturedWithOutline(CurrentVertex.GetCentroid(), 0.0f);
                            }
                        }
                    } break;

                case EditorPlaceState.CIRCLE:
                    {
                        if (StateObjectSpawn == EditorSpawnObjectState.BEGIN)
                        {
                            // No preview until the radius is positive. Radii under 24 are then
                            // raised to 24.
                            if (g_EditorStats.GET.CircleRadius > 0)
                            {
                                //Objects Smaller than 24 Are Removed
                                if (g_EditorStats.GET.CircleRadius < 24 && g_EditorStats.GET.CircleRadius > -24)
                                    g_EditorStats.GET.CircleRadius = 24;
                                TempCreationVertices = Vertices.CreateCircle(g_EditorStats.GET.CircleRadius, g_EditorStats.GET.circleEdges);
                                Brush = new PolygonBrush(TempCreationVertices, Color.Blue, Color.Black, 2, 0.5f, TextureType.White);
                                Brush.Load(g_Camera.GET.Graphics.GraphicsDevice);
                                Brush.Render(g_EditorStats.GET.FirstClick, 0.0f);
                            }
                        }
                    } break;

                case EditorPlaceState.ELIPSE:
                    {
                        if (StateObjectSpawn == EditorSpawnObjectState.BEGIN)
                        {
                            CheckMinObjectSize();
                            TempCreationVertices = Vertices.CreateEllipse(g_EditorStats.GET.sizeObject.X, g_EditorStats.GET.sizeObject.Y, g_EditorStats.GET.circleEdges);
                            Brush = new PolygonBrush(TempCreationVertices, Color.Blue, Color.Black, 2, 0.5f, TextureType.White);
                            Brush.Load(g_Camera.GET.Graphics.GraphicsDevice);
                            Brush.Render(g_EditorStats.GET.FirstClick, 0.0f);
                        }
                    } break;

                case EditorPlaceState.GEAR:
                    {
                        if (StateObjectSpawn == EditorSpawnObjectState.BEGIN)
                        {
                            // Gears preview only once the radius exceeds 20.
                            if (g_EditorStats.GET.gearRadius > 20)
                            {
                                TempCreationVertices = Vertices.CreateGear(g_EditorStats.GET.gearRadius, (int)(g_EditorStats.GET.teeth), (int)(g_EditorStats.GET.toothwidth), g_EditorStats.GET.ToothSharpness);
                                Brush = new PolygonBrush(TempCreationVertices, Color.Blue, Color.Black, 2, 0.5f, TextureType.White);
                                Brush.Load(g_Camera.GET.Graphics.GraphicsDevice);
                                Brush.Render(g_EditorStats.GET.FirstClick, 0.0f);
                            }
                        }
                    } break;

                case EditorPlaceState.GRAVITY:
                    {
                        if (StateObjectSpawn == EditorSpawnObjectState.BEGIN)
                        {
                            //Objects Smaller than 24 Are Removed
                            if (g_EditorStats.GET.CircleRadius < 25)
                                g_EditorStats.GET.CircleRadius = 25;
                            Brush = new PolygonBrush(Vertices.CreateCircle(g_EditorStats.GET.CircleRadius, 32), Color.Blue, Color.Black, 2, 0.5f, TextureType.MaxTypes);
                            Brush.Load(g_Camera.GET.Graphics.GraphicsDevice);
                            Brush.Render(g_EditorStats.GET.FirstClick, 0.0f);
                        }
                    } break;

                case EditorPlaceState.ROCKET:
                    {
                        // During HALFWAY, an additive red line runs from the rocket's centre to
                        // the mouse. The rocket box uses the Xneg and Yneg fields rather than the
                        // BOX case's locals.
                        if (StateObjectSpawn == EditorSpawnObjectState.BEGIN || StateObjectSpawn == EditorSpawnObjectState.HALFWAY)
                        {
                            if (StateObjectSpawn == EditorSpawnObjectState.HALFWAY)
                            {
                                g_Camera.GET.BeginCameraRender(SpriteBlendMode.Additive);//Draw This Line So You Can See Direction Rocket (THis shoud draw a line from point1 to point2)
                                g_Camera.GET.RenderLine(g_EditorStats.GET.FirstClick + new Vector2(g_EditorStats.GET.sizeObject.X / 2 * Xneg, g_EditorStats.GET.sizeObject.Y / 2 * Yneg), g_Controller.GET.MousePositionEditor(), Color.Red);
                                g_Camera.GET.EndRender();
                            }
                            if (StateObjectSpawn == EditorSpawnObjectState.BEGIN || StateObjectSpawn == EditorSpawnObjectState.HALFWAY)
                            {
                                CheckMinObjectSize();
                                // Unlike BOX, the rocket rectangle is not stored in
                                // TempCreationVertices.
                                Brush = new PolygonBrush(Vertices.CreateRectangle(g_EditorStats.GET.sizeObject.X * Xneg, g_EditorStats.GET.sizeObject.Y * Yneg), Color.Blue, Color.Black, 2, 0.5f, TextureType.MaxTypes);
                                Brush.Load(g_Camera.GET.Graphics.GraphicsDevice);
                                Brush.Render(g_EditorStats.GET.FirstClick + new Vector2(g_EditorStats.GET.sizeObject.X / 2 * Xneg, g_EditorStats.GET.sizeObject.Y / 2 * Yneg), 0.0f);
                            }
                        }
                    } break;

                // These states draw no shape preview here. Listing them keeps them from reaching
                // the throwing default.
                case EditorPlaceState.SPRING:
                case EditorPlaceState.PIN:
                case EditorPlaceState.SPINMOTOR:
                case EditorPlaceState.PINFIXED:
                case EditorPlaceState.MOTORFIXED:
                case EditorPlaceState.UNFIXEDMOTOR:
                case EditorPlaceState.SELECTOBJECTS:
                case EditorPlaceState.BOXSELECT:
                case EditorPlaceState.ROTATIONSELECTION://Choose Spin Direction
                case EditorPlaceState.COPYPASTE://Use For Copying Bits Of Level
                case EditorPlaceState.CHOOSEEMITTERBULLET:
                    break;

                default:
                    throw new Exception(StatePhysicsPlace + " is not a valid Physics Object type.");
            }
        }
    }
}
