/*
 * A level-select screen that hosts a SamplesReflections view, advances and draws it each frame
 * from Draw, and starts the editor on the chosen level. Back returns straight to the main menu. A
 * launches the level one past the view's current sprite index, so index 0 gives level 1.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using NORTALOR;

namespace GameStateManagement
{
    class SamplesSelectionScreen : GameScreen
    {
        OtherGamesReflectionsName.SamplesReflections Samples;

        public SamplesSelectionScreen()
            : base()
        {
            this.TransitionOnTime = TimeSpan.FromSeconds(1.5);
            this.TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void LoadContent()
        {
            // Resets game timing so the time spent loading is not counted as one long frame.
            this.ScreenManager.Game.ResetElapsedTime();

            Samples = new OtherGamesReflectionsName.SamplesReflections(CCNAMESPACE.CCMain.GET);
            Samples.Initialize();
            Samples.LoadContentReal();
        }

        public override void UnloadContent()
        {
            
        }

        public override void HandleInput(InputState input)
        {
            if (StackIt.Code.g_Controller.GET.IsButtonDown(StackIt.Code.Button.B) || StackIt.Code.g_Controller.GET.IsButtonDown(StackIt.Code.Button.BACK))
            {
                ExitScreen();
                ScreenManager.GET.AddScreen(new MainMenuScreen());
            }

            if(StackIt.Code.g_Controller.GET.IsButtonDown(StackIt.Code.Button.A))
            {
                LaunchLevel(Samples.currentSpriteIndex + 1);
            }
        }

        public void LaunchLevel(int in_Level)
        {
            // In trial mode, choosing level 4 or 5 only plays an error sound, and nothing else
            // happens.
            if (Guide.IsTrialMode)
            {
                if (in_Level == 5 || in_Level == 4)
                {
                    AudioManager.GET.PlaySound("InvalidObject");
                    return;
                }
            }
            // Before the switch, unlocks are checked again, the music fades out and any temporary
            // save is deleted.
            CodesManager.g_CodesManager.GET.CheckUnlocks();

            AudioManager.GET.StopMusicSlowly();

            Levels.Source.g_SaveManager.GET.DeleteTempSave();

            // The editor is queued behind a loading screen before this screen is removed.
            this.ScreenManager.AddScreen(new LoadingScreen(new EditorScreen(in_Level), ContentType.Game));
            this.ScreenManager.RemoveScreen(this);
        }

        public override void Draw(GameTime gameTime)
        {
            this.ScreenManager.GraphicsDevice.Clear(ClearOptions.Target, Color.CornflowerBlue, 0, 0);

            // The view advances only inside Draw, so it moves only on frames that are drawn.
            Samples.Update(gameTime);
            Samples.Draw(gameTime);

            if (TransitionPosition > 0)
            {
                // While a transition is in progress, the screen is faded by the inverse of
                // TransitionAlpha.
                this.ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
            }
        }

    }
}
