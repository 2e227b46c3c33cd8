/*
 * Builds a scrollable vertical list of plates, one for each code the codes manager reports as
 * entered. Each CodeTile formats its 16-character code into dashed groups, picks a plate texture
 * from the code's source title and draws itself with four text lines at fixed offsets from a given
 * centre. The screen keeps a scroll offset that gamepad D-pads and thumbsticks change in
 * HandleInput, and Draw positions the tiles from that offset and then clamps it.
 */
using System.Collections.Generic;
using CodesManager;

using CastleCrushers.Cameras;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace GameStateManagement
{
    public class CodeTile
    {
        string CodeSpaced;
        Texture2D PlateSprite;
        CodeData CodeDetails;
        Vector2 Position;

        public CodeTile()
        {
        }

        /// <summary>
        /// Only the three listed titles get their own plate texture; any other title, including one
        /// spelled differently, falls back to the default tile.
        /// </summary>
        public CodeTile(CodeData in_Data)
        {
            CodeDetails = in_Data;
            CodeSpaced = SpaceSerialCode(in_Data.Code);//add spaces

            //try display custom content plate, otherwise just show generic
                if (CodeDetails.TitleFrom == "Zombies 2.0")  PlateSprite = g_ContentLoader.MainMenuContent.Load<Texture2D>("Backgrounds\\Zombies tile");
            else if (CodeDetails.TitleFrom == "Project Alpha"){PlateSprite = g_ContentLoader.MainMenuContent.Load<Texture2D>("Backgrounds\\Alpha tile");}
            else if (CodeDetails.TitleFrom == "Physics Lab"  ){PlateSprite = g_ContentLoader.MainMenuContent.Load<Texture2D>("Backgrounds\\Physics Lab Tile");}
            else                                               PlateSprite = g_ContentLoader.MainMenuContent.Load<Texture2D>("Backgrounds\\default tile");
           
            // This starting position is replaced on every Draw call, which takes the position as
            // an argument.
            Position = new Vector2(512, 512);
        }

        /// <summary>
        /// Needs at least 16 characters or the indexing throws, and characters past the 16th are
        /// dropped. Example: ABCDEFGHIJKLMNOP becomes ABCD - EFGH - IJKL - MNOP.
        /// </summary>
        public string SpaceSerialCode(string in_Code)
        {
            //standard 16 char input
                string temp_Spaced = in_Code[0].ToString();
                temp_Spaced += in_Code[1];
                temp_Spaced += in_Code[2];
                temp_Spaced += in_Code[3];
            temp_Spaced += " - ";
                temp_Spaced += in_Code[4];
                temp_Spaced += in_Code[5];
                temp_Spaced += in_Code[6];
                temp_Spaced += in_Code[7];
            temp_Spaced += " - ";
                temp_Spaced += in_Code[8];
                temp_Spaced += in_Code[9];
                temp_Spaced += in_Code[10];
                temp_Spaced += in_Code[11];
            temp_Spaced += " - ";
                temp_Spaced += in_Code[12];
                temp_Spaced += in_Code[13];
                temp_Spaced += in_Code[14];
                temp_Spaced += in_Code[15];
            return (temp_Spaced);
        }

        public void Draw(Vector2 in_Position, Color in_Color)
        {
            Position = in_Position;
            
            g_Camera.GET.RenderSpriteScaledRotatedColored(PlateSprite,            Position,                  in_Color, 0, 1, 0);
            // Text lines sit at fixed vertical offsets from the plate centre: the title 70 above,
            // the spaced code 10 above, then the two descriptions 40 and 75 below.
            g_Camera.GET.HudRenderTextCentered(CodeDetails.TitleFrom,             Position + new Vector2(0, -70), in_Color, 3);
            g_Camera.GET.HudRenderTextCentered(CodeSpaced,                        Position + new Vector2(0, -10), in_Color, 3);
            g_Camera.GET.HudRenderTextCentered(CodeDetails.DescriptionObtained,   Position + new Vector2(0, 40),  in_Color, 3);
            g_Camera.GET.HudRenderTextCentered(CodeDetails.DescriptionBonusContent,    Position + new Vector2(0, 75),  in_Color, 3);
        }
    }

    class PrevioslyEnteredCodes : MenuScreen
    {
        const int TileSpacing = 225;//total size of the display plate

        List<CodeTile> UnlockedCodes;

        /// <summary>
        /// Scroll offset in the same units as TileSpacing. Tile i is drawn at screen centre Y minus
        /// this value plus i * 225, so a value of 225 centres tile 1.
        /// </summary>
        float SelectedCodeTile;
        public PrevioslyEnteredCodes()
            : base(" ")
        {
            MenuEntry take = new MenuEntry("Back");
            take.Selected += OnCancel;
            MenuEntries.Add(take);

            UnlockedCodes = new List<CodeTile>();

            // Startup is called before EnteredCodes is read, and one tile is built for each entry,
            // in its current order.
            g_CodesManager.GET.Startup();

            for (int i = 0; i < g_CodesManager.GET.EnteredCodes.Count; ++i)
            {
                UnlockedCodes.Add(new CodeTile(g_CodesManager.GET.EnteredCodes[i]));
            }
        }

        public override void Draw(GameTime gameTime)
        {
            g_Camera.GET.BeginHudRender();

            g_Camera.GET.RenderSprite(g_ContentLoader.GET.GenericBackplate, g_Camera.GET.ScreenSizeDiv2, Color.White);

            for (int i = 0; i < UnlockedCodes.Count; ++i)
            {
                // The colour carries TransitionAlpha so the tiles fade with the screen's
                // transition, and X is shifted 13 left of centre.
                UnlockedCodes[i].Draw(new Vector2(g_Camera.GET.ScreenSizeDiv2.X-13, g_Camera.GET.ScreenSizeDiv2.Y - SelectedCodeTile + (i * TileSpacing)),new Color(Color.White, TransitionAlpha));
               
            }

            g_Camera.GET.EndRender();
            
            // Clamping runs after the tiles are drawn, so this frame uses whatever offset
            // HandleInput left. The range is 0 to (count - 1) * 225, for example 0 to 450 for
            // three tiles, so the last tile can be centred but not scrolled past.
            if (SelectedCodeTile > ((UnlockedCodes.Count * TileSpacing) - TileSpacing)) 
                SelectedCodeTile = (UnlockedCodes.Count * TileSpacing) - TileSpacing;
            else if (SelectedCodeTile < 0) 
                SelectedCodeTile = 0;
        }

        public override void HandleInput(InputState input)
        {
            base.HandleInput(input);

            // Process Controller 1
            if (input.CurrentGamePadStates[0].DPad.Down == ButtonState.Pressed)
                SelectedCodeTile -= 7;
            if (input.CurrentGamePadStates[0].DPad.Up == ButtonState.Pressed)
                SelectedCodeTile += 7;
            // Process Controller 2
            if (input.CurrentGamePadStates[1].DPad.Down == ButtonState.Pressed)
                SelectedCodeTile -= 7;
            if (input.CurrentGamePadStates[1].DPad.Up == ButtonState.Pressed)
                SelectedCodeTile += 7;
            // Process Controller 3
            if (input.CurrentGamePadStates[2].DPad.Down == ButtonState.Pressed)
                SelectedCodeTile -= 7;
            if (input.CurrentGamePadStates[2].DPad.Up == ButtonState.Pressed)
                SelectedCodeTile += 7;
            // Process Controller 4
            if (input.CurrentGamePadStates[3].DPad.Down == ButtonState.Pressed)
                SelectedCodeTile -= 7;
            if (input.CurrentGamePadStates[3].DPad.Up == ButtonState.Pressed)
                SelectedCodeTile += 7;

            // Process Controller 1
            if (input.CurrentGamePadStates[0].ThumbSticks.Left.Y != 0)
                SelectedCodeTile += input.CurrentGamePadStates[0].ThumbSticks.Left.Y * 7;
            if (input.CurrentGamePadStates[0].ThumbSticks.Right.Y != 0)
                SelectedCodeTile += input.CurrentGamePadStates[0].ThumbSticks.Right.Y * 7;
            // Process Controller 2
            if (input.CurrentGamePadStates[1].ThumbSticks.Left.Y != 0)
                SelectedCodeTile += input.CurrentGamePadStates[1].ThumbSticks.Left.Y * 7;
            if (input.CurrentGamePadStates[1].ThumbSticks.Right.Y != 0)
                SelectedCodeTile += input.CurrentGamePadStates[1].ThumbSticks.Right.Y * 7;
            // Process Controller 3
            if (input.CurrentGamePadStates[2].ThumbSticks.Left.Y != 0)
                SelectedCodeTile += input.CurrentGamePadStates[2].ThumbSticks.Left.Y * 7;
            if (input.CurrentGamePadStates[2].ThumbSticks.Right.Y != 0)
                SelectedCodeTile += input.CurrentGamePadStates[2].ThumbSticks.Right.Y * 7;
            // Process Controller 4
            if (input.CurrentGamePadStates[3].ThumbSticks.Left.Y != 0)
                SelectedCodeTile += input.CurrentGamePadStates[3].ThumbSticks.Left.Y * 7;
            if (input.CurrentGamePadStates[3].ThumbSticks.Right.Y != 0)
                SelectedCodeTile += input.CurrentGamePadStates[3].ThumbSticks.Right.Y * 7;

        }
    }
}
