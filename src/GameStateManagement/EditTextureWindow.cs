#region File Description
//-----------------------------------------------------------------------------
// This window edits an objects menu instance.
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

using CastleCrushers.Source;
using Tutorials.Source;
using CyviRex.Phys;
using ProjectMercury;
using ProjectMercury.Renderers;
using ProjectMercury.Emitters;
#endregion

namespace GameStateManagement
{
    /// <summary>
    /// Menu window that edits the selected object's brush: one button cycles its texture and four
    /// sliders step its red, green, blue and alpha channels. ResetDataForMenu loads the entries
    /// from g_EditorStats.GET.CurrentSelectedObject.Brush. The colour handlers write each channel
    /// straight into Brush._color and call UpdateColor after every write. The texture button is
    /// driven by its displayed text, so the labels set in ResetDataForMenu and matched in
    /// TexturePressed must stay spelled the same.
    /// </summary>
    class EditTextureWindow : MenuWindow
    {
        #region ThreadSafeSingleton

        /// <summary>
        /// Set by the constructor, so GET returns the most recently constructed window and null
        /// before any exists.
        /// </summary>
        private static EditTextureWindow Instance;

        public static EditTextureWindow GET
        {
            get { return Instance; }
        }

        #endregion

        /// <summary>
        /// Each entry is built once in the constructor and reloaded by ResetDataForMenu for each
        /// selection.
        /// </summary>
        readonly WindowEntry Texture;
        readonly WindowEntry ColorA;
        readonly WindowEntry ColorB;
        readonly WindowEntry ColorG;
        readonly WindowEntry ColorR;

        public EditTextureWindow() : base("Edit Textures")
        {
            Instance = this;

            MainCat = CollisionCategory.Cat2;
            MenuPos = new Vector2(-350, 0);

            // With a button height of 40 this starts at -100 + 40 = -60, which places the five
            // entries at -60, -20, 20, 60 and 100.
            int yOffset = (int)(-(g_Constants.GET.MenuButtonHeight/2.0f)*5)+ g_Constants.GET.MenuButtonHeight;            
            Texture = new WindowEntry("Texture", this, new Vector2(0, yOffset), EntryTypes.Button); yOffset += g_Constants.GET.MenuButtonHeight;
            // Only the texture button gets a horizontal offset; the sliders stay on the column.
            Texture.HOffset = -160;
            ColorR = new WindowEntry("Red", this, new Vector2(0, yOffset), EntryTypes.Slider); yOffset += g_Constants.GET.MenuButtonHeight;
            ColorG = new WindowEntry("Green", this, new Vector2(0, yOffset), EntryTypes.Slider); yOffset += g_Constants.GET.MenuButtonHeight;
            ColorB = new WindowEntry("Blue", this, new Vector2(0, yOffset), EntryTypes.Slider); yOffset += g_Constants.GET.MenuButtonHeight;
            ColorA = new WindowEntry("Transperency", this, new Vector2(0, yOffset), EntryTypes.Slider);

            // Only the texture button's Selected event is hooked; the colour sliders respond to
            // Left and Right.
            Texture.Selected += TexturePressed;
            
            ColorR.Left += ColorRLeft;
            ColorG.Left += ColorGLeft;
            ColorB.Left += ColorBLeft;
            ColorA.Left += ColorALeft;

            ColorR.Right += ColorRRight;
            ColorG.Right += ColorGRight;
            ColorB.Right += ColorBRight;
            ColorA.Right += ColorARight;
            

            MenuEntries.Add(Texture);
            MenuEntries.Add(ColorR);
            MenuEntries.Add(ColorG);
            MenuEntries.Add(ColorB);
            MenuEntries.Add(ColorA);
        }

        /// <summary>
        /// Call it with a selected object before showing the window, as ChangeTexturePressed in
        /// EditBodyWindow does. It maps the brush's TextureType to the label that TexturePressed
        /// switches on. A TextureType with no case here leaves the button's previous text in place.
        /// </summary>
        public void ResetDataForMenu()
        {
            switch (g_EditorStats.GET.CurrentSelectedObject.Brush.MyTexture)
            {                
                case (TextureType.CheckerBoard):
                    Texture.ResetData("Checker Board");
                    break;
                case (TextureType.CrazyTiles):
                    Texture.ResetData("Crazy Tiles");
                    break;
                case (TextureType.GraniteTile):
                    Texture.ResetData("Granite Tile");
                    break;
                case (TextureType.Lava):
                    Texture.ResetData("Lava");
                    break;
                case (TextureType.MetalRibbions):
                    Texture.ResetData("Metal Ribbons");
                    break;
                case (TextureType.MetalRock):
                    Texture.ResetData("Metal Rock");
                    break;
                case (TextureType.SteelNotched):
                    Texture.ResetData("Steel Notched");
                    break;
                case (TextureType.Translusntflesh):
                    Texture.ResetData("Translucent flesh");
                    break;
                case (TextureType.Weave):
                    Texture.ResetData("Weave");
                    break;
                case (TextureType.White):
                    Texture.ResetData("Plain");
                    break;
                case (TextureType.WornMetal):
                    Texture.ResetData("Worn Metal");
                    break;
            }
            // Each channel is loaded as a float from its byte. Its DefaultValue is the colour at
            // load time, so the default is the selection's own colour rather than a fixed one, and
            // 0 to 255 matches the byte range.
            ColorR.ResetData((float)g_EditorStats.GET.CurrentSelectedObject.Brush.Color.R);
            ColorR.DefaultValue = g_EditorStats.GET.CurrentSelectedObject.Brush.Color.R;
            ColorR.MaxNumberValue = 255.0f;
            ColorR.MinNumberValue = 0.0f;
    
            ColorG.ResetData((float)g_EditorStats.GET.CurrentSelectedObject.Brush.Color.G);
            ColorG.DefaultValue = g_EditorStats.GET.CurrentSelectedObject.Brush.Color.G;
            ColorG.MaxNumberValue = 255.0f;
            ColorG.MinNumberValue = 0.0f;

            ColorB.ResetData((float)g_EditorStats.GET.CurrentSelectedObject.Brush.Color.B);
            ColorB.DefaultValue = g_EditorStats.GET.CurrentSelectedObject.Brush.Color.B;
            ColorB.MaxNumberValue = 255.0f;
            ColorB.MinNumberValue = 0.0f;

            ColorA.ResetData((float)g_EditorStats.GET.CurrentSelectedObject.Brush.Color.A);
            ColorA.DefaultValue = g_EditorStats.GET.CurrentSelectedObject.Brush.Color.A;
            ColorA.MaxNumberValue = 255.0f;
            ColorA.MinNumberValue = 0.0f;

        }

        /// <summary>
        /// Forwards to MenuWindow with no extra per-frame work.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherWindowHasFocus, bool coveredByOtherWindow)
        {
            base.Update(gameTime, otherWindowHasFocus, coveredByOtherWindow);
            
        }

        /// <summary>
        /// Forwards to MenuWindow; drawing of the entries is left to the base window.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {

            base.Draw(gameTime);

        }


        /// <summary>
        /// Advances the texture one step in a fixed cycle keyed on the button's current text,
        /// changing the label and the brush's TextureType together. The cycle runs from Checker
        /// Board through Crazy Tiles, Granite Tile, Lava, Metal Ribbons, Metal Rock, Steel Notched,
        /// Translucent flesh, Weave and Worn Metal to Plain, then back to Checker Board; pressing
        /// on Lava, for example, selects Metal Ribbons. Text outside the list reaches default and
        /// changes nothing.
        /// </summary>
        void TexturePressed(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry Entry = (WindowEntry)sender;
            switch (Entry.TextValue)
            {
                case ("Checker Board"):
                    Texture.ResetData("Crazy Tiles");
                    g_EditorStats.GET.CurrentSelectedObject.Brush.MyTexture = TextureType.CrazyTiles; break;
                case ("Crazy Tiles"):
                    Texture.ResetData("Granite Tile");
                    g_EditorStats.GET.CurrentSelectedObject.Brush.MyTexture = TextureType.GraniteTile; break;
                case ("Granite Tile"):
                    Texture.ResetData("Lava");
                    g_EditorStats.GET.CurrentSelectedObject.Brush.MyTexture = TextureType.Lava; break;
                case ("Lava"):
                    Texture.ResetData("Metal Ribbons");
                    g_EditorStats.GET.CurrentSelectedObject.Brush.MyTexture = TextureType.MetalRibbions; break;
                case ("Metal Ribbons"):
                    Texture.ResetData("Metal Rock");
                    g_EditorStats.GET.CurrentSelectedObject.Brush.MyTexture = TextureType.MetalRock; break;
                case ("Metal Rock"):
                    Texture.ResetData("Steel Notched");
                    g_EditorStats.GET.CurrentSelectedObject.Brush.MyTexture = TextureType.SteelNotched; break;
                case ("Steel Notched"):
                    Texture.ResetData("Translucent flesh");
                    g_EditorStats.GET.CurrentSelectedObject.Brush.MyTexture = TextureType.Translusntflesh; break;
                case ("Translucent flesh"):
                    Texture.ResetData("Weave");
                    g_EditorStats.GET.CurrentSelectedObject.Brush.MyTexture = TextureType.Weave; break;
                case ("Weave"):
                    Texture.ResetData("Worn Metal");
                    g_EditorStats.GET.CurrentSelectedObject.Brush.MyTexture = TextureType.WornMetal; break;
                case ("Worn Metal"):
                    Texture.ResetData("Plain");
                    g_EditorStats.GET.CurrentSelectedObject.Brush.MyTexture = TextureType.White; break;
                case ("Plain"):
                    Texture.ResetData("Checker Board");
                    g_EditorStats.GET.CurrentSelectedObject.Brush.MyTexture = TextureType.CheckerBoard; break;
                default: break;
            }
            
        }

        /// <summary>
        /// Writes the entry's number into the red byte of _color, dropping any fraction, and then
        /// calls UpdateColor as every colour handler here does.
        /// </summary>
        void ColorRPressed(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry Entry = (WindowEntry)sender;
            g_EditorStats.GET.CurrentSelectedObject.Brush._color.R = (Byte)Entry.NumberValue;
            g_EditorStats.GET.CurrentSelectedObject.Brush.UpdateColor();
        }
        /// <summary>
        /// Same as ColorRPressed for the green byte.
        /// </summary>
        void ColorGPressed(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry Entry = (WindowEntry)sender;
            g_EditorStats.GET.CurrentSelectedObject.Brush._color.G = (Byte)Entry.NumberValue;
            g_EditorStats.GET.CurrentSelectedObject.Brush.UpdateColor();
        }
        /// <summary>
        /// Same as ColorRPressed for the blue byte.
        /// </summary>
        void ColorBPressed(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry Entry = (WindowEntry)sender;
            g_EditorStats.GET.CurrentSelectedObject.Brush._color.B = (Byte)Entry.NumberValue;
            g_EditorStats.GET.CurrentSelectedObject.Brush.UpdateColor();
        }
        /// <summary>
        /// Same as ColorRPressed for the alpha byte, the channel the Transperency entry drives.
        /// </summary>
        void ColorAPressed(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry Entry = (WindowEntry)sender;
            g_EditorStats.GET.CurrentSelectedObject.Brush._color.A = (Byte)Entry.NumberValue;
            g_EditorStats.GET.CurrentSelectedObject.Brush.UpdateColor();
        }


        /// <summary>
        /// Lowers red by 5 per press with no bounds check, then writes the truncated byte and calls
        /// UpdateColor; 200 becomes 195.
        /// </summary>
        void ColorRLeft(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry Entry = (WindowEntry)sender;
            Entry.NumberValue -= 5.0f;
            g_EditorStats.GET.CurrentSelectedObject.Brush._color.R = (Byte)Entry.NumberValue;
            g_EditorStats.GET.CurrentSelectedObject.Brush.UpdateColor();
        }

        /// <summary>
        /// Same 5-step decrease for green; 100 becomes 95.
        /// </summary>
        void ColorGLeft(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry Entry = (WindowEntry)sender;
            Entry.NumberValue -= 5.0f;
            g_EditorStats.GET.CurrentSelectedObject.Brush._color.G = (Byte)Entry.NumberValue;
            g_EditorStats.GET.CurrentSelectedObject.Brush.UpdateColor();
        }

        /// <summary>
        /// Same 5-step decrease for blue.
        /// </summary>
        void ColorBLeft(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry Entry = (WindowEntry)sender;
            Entry.NumberValue -= 5.0f;
            g_EditorStats.GET.CurrentSelectedObject.Brush._color.B = (Byte)Entry.NumberValue;
            g_EditorStats.GET.CurrentSelectedObject.Brush.UpdateColor();
        }

        /// <summary>
        /// Same 5-step decrease for alpha; 255 becomes 250.
        /// </summary>
        void ColorALeft(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry Entry = (WindowEntry)sender;
            Entry.NumberValue -= 5.0f;
            g_EditorStats.GET.CurrentSelectedObject.Brush._color.A = (Byte)Entry.NumberValue;
            g_EditorStats.GET.CurrentSelectedObject.Brush.UpdateColor();
        }

        /// <summary>
        /// Raises red by 5 per press with no bounds check, then writes it and calls UpdateColor;
        /// 100 becomes 105.
        /// </summary>
        void ColorRRight(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry Entry = (WindowEntry)sender;
            Entry.NumberValue += 5.0f;
            g_EditorStats.GET.CurrentSelectedObject.Brush._color.R = (Byte)Entry.NumberValue;
            g_EditorStats.GET.CurrentSelectedObject.Brush.UpdateColor();
        }

        /// <summary>
        /// Same 5-step increase for green.
        /// </summary>
        void ColorGRight(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry Entry = (WindowEntry)sender;
            Entry.NumberValue += 5.0f;
            g_EditorStats.GET.CurrentSelectedObject.Brush._color.G = (Byte)Entry.NumberValue;
            g_EditorStats.GET.CurrentSelectedObject.Brush.UpdateColor();
        }

        /// <summary>
        /// Same 5-step increase for blue.
        /// </summary>
        void ColorBRight(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry Entry = (WindowEntry)sender;
            Entry.NumberValue += 5.0f;
            g_EditorStats.GET.CurrentSelectedObject.Brush._color.B = (Byte)Entry.NumberValue;
            g_EditorStats.GET.CurrentSelectedObject.Brush.UpdateColor();
        }

        /// <summary>
        /// Same 5-step increase for alpha; 245 becomes 250.
        /// </summary>
        void ColorARight(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry Entry = (WindowEntry)sender;
            Entry.NumberValue += 5.0f;
            g_EditorStats.GET.CurrentSelectedObject.Brush._color.A = (Byte)Entry.NumberValue;
            g_EditorStats.GET.CurrentSelectedObject.Brush.UpdateColor();
        }

    }
}
