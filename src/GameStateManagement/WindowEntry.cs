/*
 * Menu entry for a physics-driven window menu: each entry owns a rectangular body and geometry in
 * the shared window-manager simulator, and is drawn wherever that body floats. The constructor
 * builds the body, ResetPhysics places and configures it and adds it to the simulator, and each
 * frame Update pulls it back toward the centre while Draw renders plates, text, checkbox or slider
 * around its position. The number value is nudged through the NumberValue setter, whose step is
 * scaled by trigger and right-stick input and then wrapped or clamped. Input handlers reach the
 * entry through the Selected, Hover, Left and Right events.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CyviRex.Phys.Collisions;
using CyviRex.Phys.Dynamics;
using CyviRex.Phys.Factories;
using CyviRex.Phys;
using g_Constants = CastleCrushers.Source.g_Constants;
using Math = System.Math;
using Color = Microsoft.Xna.Framework.Color;
using g_Camera = CastleCrushers.Cameras.g_Camera;

namespace GameStateManagement
{

    /// <summary>
    /// Holds one entry's display data (label, text value, number range, checkbox state), its
    /// physics body and geometry, and the selection highlight fade.
    /// </summary>
    internal sealed class WindowEntry
    {
        /// <summary>
        /// Chooses both how OnSelect treats the value and which widgets Draw renders; it is set
        /// once in the constructor.
        /// </summary>
        private readonly EntryTypes EntryType = EntryTypes.Button;
        private readonly Window ParentMenu = null;
        private readonly Vector2 StartPosition = Vector2.Zero;
        public Body Bod = null;
        public bool Checked = false;
        private Geom Geo = null;
        /// <summary>
        /// Value that OnSelect restores for any entry type other than Button.
        /// </summary>
        public float DefaultValue = 0;
        /// <summary>
        /// Horizontal shift added to the value text, checkbox and slider x offsets, but not to the
        /// label or the plates.
        /// </summary>
        public float HOffset = 0;
        public float InternalNumberValue = 0;
        public float MaxNumberValue = 0;
        public float MinNumberValue = 0;
        /// <summary>
        /// Runs from 0 to 1 while the entry is selected and back to 0 when it is not; Draw uses it
        /// to strip green and blue from the tint.
        /// </summary>
        private float SelectionFade = 0;
        /// <summary>
        /// Display-only factor: the slider and data plate print NumberValue times this, while the
        /// stored value is left as it is.
        /// </summary>
        public float ShownNumberMulti = 1;
        private string Text;
        public string TextValue = "";
        /// <summary>
        /// When true, going past either end of the range jumps to the other end instead of stopping
        /// at the limit.
        /// </summary>
        public bool WrapNumber = false;
        /// <summary>
        /// Body position from the previous GetNewPosition call, used to get the per-frame
        /// displacement for the damping term.
        /// </summary>
        private Vector2 LastPosition = Vector2.Zero;
        public bool Enabled = true;

        /// <summary>
        /// Getters return copies with underscores shown as spaces; setters store the raw string, so
        /// underscores stay in the stored value.
        /// </summary>
        public string GetText { get { return ReturnSpacedVersion(ref Text); } set { Text = value; } }
        public string GetTextValue { get { return ReturnSpacedVersion(ref TextValue); } set { TextValue = value; } }

        /// <summary>
        /// Reading gives the stored value unchanged; writing treats the new value as a requested
        /// step from the current one rather than an absolute target.
        /// </summary>
        public float NumberValue
        {
            get
            {
                return InternalNumberValue;
            }
            set
            {
                // The step is scaled by input below. For example, setting current+1 while RTS
                // gives 0, LTS gives 0 and the right stick X is 0.5 makes RtS 0.5, so the value
                // rises by 0.5.
                float diff = value - InternalNumberValue;
                float RtS = StackIt.Code.g_Controller.RTS();
                float LtS = StackIt.Code.g_Controller.LTS();
                // Right-stick X adds to the right trigger amount when positive and its magnitude
                // to the left amount when negative, so either stick direction strengthens the
                // step.
                if (StackIt.Code.g_Controller.GET.RightThumbStick().X > 0.0f)
                {
                    RtS += StackIt.Code.g_Controller.GET.RightThumbStick().X;
                }

                if (StackIt.Code.g_Controller.GET.RightThumbStick().X < 0.0f)
                {
                    LtS -= StackIt.Code.g_Controller.GET.RightThumbStick().X;
                }

                if (LtS != 0.0f || RtS != 0.0f)
                {
                    // The larger of the two amounts scales the step; when both are zero the step
                    // is zeroed, so assigning through this setter has no effect without trigger or
                    // stick input.
                    if (LtS > RtS)
                    {
                        diff *= LtS;
                    }
                    else
                    {
                        diff *= RtS;
                    }
                }
                else
                {
                    diff *= 0;
                }
                InternalNumberValue = InternalNumberValue + diff;
                // Wrapping jumps straight to the opposite limit with no carry of the overshoot:
                // with range 0..10, 10.4 becomes 0.
                if (WrapNumber)
                {
                    if (InternalNumberValue > MaxNumberValue)
                    {
                        InternalNumberValue = MinNumberValue;
                    }
                    else if (InternalNumberValue < MinNumberValue)
                    {
                        InternalNumberValue = MaxNumberValue;
                    }
                }
                else if (EntryType != EntryTypes.ValueSlider)
                {
                    if (InternalNumberValue > MaxNumberValue)
                    {
                        InternalNumberValue = MaxNumberValue;
                    }
                    else if (InternalNumberValue < MinNumberValue)
                    {
                        InternalNumberValue = MinNumberValue;
                    }
                }


            }
        }

        /// <summary>
        /// Copies the string char by char, swapping each underscore for a space; the ref argument
        /// is only read, and a null string throws when its length is read.
        /// </summary>
        public string ReturnSpacedVersion(ref string in_value)
        {
            char[] ch = new char[in_value.Length];
            for (int count = 0; count < in_value.Length; count++)
            {
                if (in_value[count] == '_')
                {
                    ch[count] = ' ';
                }
                else
                {
                    ch[count] = in_value[count];
                }
            }
            return new string(ch);
        }

        /// <summary>
        /// True only when the value is at least 0.01 inside both limits; with range 0..1, a value
        /// of 0.995 or 0.005 gives false.
        /// </summary>
        public bool IsNumberWithinBounds()
        {
            return (InternalNumberValue <= MaxNumberValue - 0.01f && InternalNumberValue >= MinNumberValue + 0.01f);
        }
        /// <summary>
        /// Raised by OnSelect; having a handler attached is also what makes selection do anything.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Selected = null;

        public event EventHandler<PlayerIndexEventArgs> Hover = null;

        /// <summary>
        /// Left and Right handlers are raised by OnLeft and OnRight, and whether they are attached
        /// is reported by IsLeft and IsRight.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Left = null;

        public event EventHandler<PlayerIndexEventArgs> Right = null;

        /// <summary>
        /// Does nothing when no Selected handler is attached. Otherwise non-Button entries first
        /// reset the value to DefaultValue, so the handler sees the reset value, and then the
        /// controlling player from the game constants is passed on.
        /// </summary>
        internal void OnSelect()
        {
            if (Selected != null)
            {
                switch (EntryType)
                {
                    case EntryTypes.Button: break;
                    default: InternalNumberValue = DefaultValue; break;

                }
                Selected(this, new PlayerIndexEventArgs(CastleCrushers.Source.g_Constants.GET.ControllingPlayer));
            }
        }

        internal void OnHover()
        {
            if (Hover != null)
            {
                Hover(this, new PlayerIndexEventArgs(CastleCrushers.Source.g_Constants.GET.ControllingPlayer));
            }
        }

        internal void OnLeft()
        {
            if (Left != null)
            {
                Left(this, new PlayerIndexEventArgs(CastleCrushers.Source.g_Constants.GET.ControllingPlayer));
            }
        }
        internal void OnRight()
        {
            if (Right != null)
            {
                Right(this, new PlayerIndexEventArgs(CastleCrushers.Source.g_Constants.GET.ControllingPlayer));
            }
        }
        /// <summary>
        /// Reports whether a Left handler is attached, letting callers tell entries that respond to
        /// left input from those that do not.
        /// </summary>
        internal bool IsLeft()
        {
            return !(Left == null);
        }
        internal bool IsRight()
        {
            return !(Right == null);
        }
        /// <summary>
        /// Nothing in this class reassigns this field, so Draw takes the Large branch; the Medium
        /// and Small branches only write a console message.
        /// </summary>
        private EntrySizes EntrySize = EntrySizes.Large;
        /// <summary>
        /// Builds the body and geometry straight away but does not add them to the simulator;
        /// ResetPhysics must run first to place, configure and add them.
        /// </summary>
        public WindowEntry(string text, Window in_ParentMenu, Vector2 in_Position, EntryTypes in_EntryType)
        {
            Text = text;
            ParentMenu = in_ParentMenu;
            StartPosition = in_Position;
            EntryType = in_EntryType;

            BuildPhysics();
        }
        public void BuildPhysics()
        {
            float BodMass = 2.0f;
            // Body is MenuButtonWidth by MenuButtonHeight with mass 2, while the collision
            // geometry uses the same width but a fixed height of 46.
            Bod = BodyFactory.Instance.CreateRectangleBody(g_Constants.GET.MenuButtonWidth,
                                                              g_Constants.GET.MenuButtonHeight,
                                                              BodMass);
            Geo = GeomFactory.Instance.CreateRectangleGeom(Bod, g_Constants.GET.MenuButtonWidth,
                46,
                WindowManager.GET.physicsSimulator);
        }
        /// <summary>
        /// Keeps the body inside ±640 by ±360 around the origin, then pushes it back toward the
        /// origin like a damped spring.
        /// </summary>
        void GetNewPosition(GameTime gameTime)
        {


            // A body past a limit is set one unit inside it, to 639 or 359 with the matching sign.
            if (Bod.Position.X > 640)
            {
                Bod.PositionX = 639;
            }

            if (Bod.Position.X < -640)
            {
                Bod.PositionX = -639;
            }

            if (Bod.Position.Y > 360)
            {
                Bod.PositionY = 359;
            }

            if (Bod.Position.Y < -360)
            {
                Bod.PositionY = -359;
            }

            // Spring term is -Position times 3·ms/40 and damping is displacement since last frame
            // times 300·ms/40, both scaled by the millisecond part of the frame time. At 16 ms
            // (factor 0.4), position (100,0) and last (102,0) give (-120,0) minus (-240,0), an
            // impulse of (120,0).
            Bod.ApplyImpulse(
                (-Bod.Position * (3.0f * (gameTime.ElapsedGameTime.Milliseconds / 40.0f)))
                - ((Bod.Position - LastPosition) * (300.0f * (gameTime.ElapsedGameTime.Milliseconds / 40.0f))));

            // Stored after the impulse, so next frame's damping uses the movement made since this
            // call.
            LastPosition = Bod.Position;
        }
        /// <summary>
        /// Resets motion, puts the body at its start position plus the offset, and configures it as
        /// a drag-slowed, gravity-free, never-idling body before adding it and its geometry to the
        /// simulator.
        /// </summary>
        public void ResetPhysics(CollisionCategory in_Cat, Vector2 in_PosOffset)
        {
            Bod.ResetDynamics();
            Bod.Position = StartPosition + in_PosOffset;
            // Matching LastPosition to the new position makes the first damping term zero, so a
            // reset entry gets no sudden kick.
            LastPosition = Bod.Position;
            Bod.Rotation = 0;
            Bod.IsStatic = false;
            Bod.IsAutoIdle = false;
            Bod.MinimumVelocity = 0.0001f;
            Bod.IdleTime = 0;
            Bod.IgnoreGravity = true;
            Bod.Enabled = true;
            // Body and geometry are both tagged with this entry so simulator objects can be mapped
            // back to it.
            Bod.Tag = this;
            Bod.LinearDragCoefficient = 2.0f;

            Geo.RestitutionCoefficient = 0.0f;
            Geo.FrictionCoefficient = 0.7f;
            Geo.CollisionEnabled = true;
            Geo.CollisionResponseEnabled = true;
            // Using the same category for both belonging and colliding means an entry only
            // collides with entries reset with that category.
            Geo.CollisionCategories = in_Cat;
            Geo.CollidesWith = in_Cat;
            Geo.Tag = this;

            // Adds to the simulator each time it is called; RemoveFromPhysics is the matching call
            // that takes the body and geometry out.
            AddToPhysics();
        }
        public void ResetData(string in_Value)
        {
            TextValue = in_Value;
        }
        /// <summary>
        /// Sets the value directly, skipping the input scaling of the setter, and makes the maximum
        /// twice the value but at least 1: 3 gives 6, while 0.2 gives 0.4, raised to 1.
        /// </summary>
        public void ResetData(float in_Value)
        {
            InternalNumberValue = in_Value;
            MaxNumberValue = NumberValue * 2.0f;
            if (MaxNumberValue < 1.0f)
                MaxNumberValue = 1.0f;
        }
        /// <summary>
        /// Sets the value and maximum directly; MinNumberValue and WrapNumber are left as they
        /// were.
        /// </summary>
        public void ResetData(float in_Value, float in_MaxValue)
        {
            InternalNumberValue = in_Value;
            MaxNumberValue = in_MaxValue;
        }
        public void ResetData(float in_Value, float in_MaxValue, bool in_WrapData)
        {
            WrapNumber = in_WrapData;
            InternalNumberValue = in_Value;
            MaxNumberValue = in_MaxValue;
        }
        public void ResetData(bool in_Value)
        {
            Checked = in_Value;
        }
        /// <summary>
        /// Checks each object for null before removing it from the window manager's simulator.
        /// </summary>
        public void RemoveFromPhysics()
        {
            if (Bod != null)
                WindowManager.GET.physicsSimulator.Remove(Bod);
            if (Geo != null)
                WindowManager.GET.physicsSimulator.Remove(Geo);
        }
        public void AddToPhysics()
        {
            WindowManager.GET.physicsSimulator.Add(Bod);
            WindowManager.GET.physicsSimulator.Add(Geo);
        }
        /// <summary>
        /// Moves the body, then forces rotation to zero and clears torque every frame so entries
        /// stay level whatever collisions do to them.
        /// </summary>
        public void Update(bool isSelected, GameTime gameTime)
        {
            GetNewPosition(gameTime);
            Bod.Rotation = 0;
            Bod.ClearTorque();

            // Fade moves at 4 units per second, so going fully in or out takes 0.25 s, clamped to
            // 0..1.
            float fadeSpeed = (float)gameTime.ElapsedGameTime.TotalSeconds * 4;
            SelectionFade = isSelected ? Math.Min(SelectionFade + fadeSpeed, 1) : Math.Max(SelectionFade - fadeSpeed, 0);


            switch (EntryType)
            {
                case EntryTypes.Button: break;
                case EntryTypes.CheckBox: break;
                case EntryTypes.Slider: break;
                case EntryTypes.ValueSlider: break;
                case EntryTypes.TextBox: break;
            }

        }
        /// <summary>
        /// Does nothing for disabled entries. Draws the background plate and then the widgets for
        /// the entry type at the body's position, shifted by (640, 360) so the physics origin lands
        /// at that point on screen.
        /// </summary>
        public void Draw(bool isSelected, GameTime gameTime, Color in_Color)
        {
            if (!Enabled)
            {
                return;
            }
            // Red stays full while green and blue fall as SelectionFade rises, so a fully selected
            // entry is tinted pure red; only the alpha of the passed color is used.
            Color BaseColor = new Color(1, 1 - SelectionFade, 1 - SelectionFade, 1);
            Color NewColor = new Color(BaseColor, in_Color.A);
            switch (EntrySize)
            {
                case EntrySizes.Large:
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.WindowManagerEntryPlate,
                     Bod.Position + new Vector2(640, 360),
                     NewColor, Bod.Rotation, 0.985f, 0);
                    switch (EntryType)
                    {
                        case EntryTypes.Button:
                            RenderItemNameAndPlateLarge(NewColor);
                            // In this overload, the button's text value is drawn only when it is
                            // not empty.
                            if (!String.IsNullOrEmpty(TextValue))
                            {
                                g_Camera.GET.RenderText(GetTextValue,
                                    Bod.Position + new Vector2(150 + HOffset, -18) +
                                    new Vector2(640, 360),
                                    0.5f, Bod.Rotation, NewColor);
                            }
                            break;
                        case EntryTypes.CheckBox:
                            RenderItemNameAndPlate(NewColor);
                            if (Checked == true)
                            {
                                g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.WindowManagerCheckBoxChecked,
                                    Bod.Position +
                                    new Vector2(150 + HOffset, 0) +
                                    new Vector2(640, 360),
                                    NewColor,
                                    Bod.Rotation, 1, 0);
                            }
                            else
                            {
                                g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.WindowManagerCheckBoxUnchecked,
                                    Bod.Position +
                                    new Vector2(150 + HOffset, 0) +
                                    new Vector2(640, 360),
                                    NewColor,
                                    Bod.Rotation, 1, 0);
                            }
                            break;
                        case EntryTypes.Slider:
                            RenderItemNameAndPlateSmall(NewColor);
                            g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.WindowManagerSlider,
                                Bod.Position + new Vector2(50 + HOffset, 0) +
                                new Vector2(640, 360),
                                NewColor,
                                Bod.Rotation, 1, 0);
                            // Notch x is -10 + HOffset + 120·(value/max): with max 2 and value 1
                            // it sits 50 units right of the body, the same x as the slider track.
                            g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.WindowManagerSliderNotch,
                                Bod.Position + new Vector2(640, 360) +
                                new Vector2(-10 + HOffset + (120 * (NumberValue / MaxNumberValue)), 0),
                                NewColor,
                                Bod.Rotation, 1, 0);

                            // Format "0.#" prints at most one decimal, so 2 prints as "2" and 0.5
                            // as "0.5" after the ShownNumberMulti scaling.
                            RenderItemDataAndDataPlate(NewColor,
                                (NumberValue * ShownNumberMulti).ToString(
                                    "0.#"));
                            break;
                        // Value sliders draw no track or notch, only the label and the number on a
                        // data plate.
                        case EntryTypes.ValueSlider:
                            RenderItemNameAndPlate(NewColor);

                            RenderItemDataAndDataPlate(NewColor,
                                (NumberValue * ShownNumberMulti).ToString(
                                    "0.#"));
                            break;
                    }



                    break;
                case EntrySizes.Medium:
                    Console.WriteLine("Cannot render medium windows yet...");
                    break;
                case EntrySizes.Small:
                    Console.WriteLine("Cannot render small windows yet...");
                    break;
            }
        }
        /// <summary>
        /// Same layout as the other Draw, with PosOffset added to every position; here the button's
        /// text value is drawn even when it is empty.
        /// </summary>
        public void Draw(bool isSelected, GameTime gameTime, Color in_Color, Vector2 PosOffset)
        {
            if (!Enabled)
            {
                return;
            }
            Color BaseColor = new Color(1, 1 - SelectionFade, 1 - SelectionFade, 1);
            Color NewColor = new Color(BaseColor, in_Color.A);
            switch (EntrySize)
            {
                case EntrySizes.Large:
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.WindowManagerEntryPlate,
                     PosOffset + Bod.Position + new Vector2(640, 360),
                     NewColor, Bod.Rotation, 0.985f, 0);

                    switch (EntryType)
                    {
                        case EntryTypes.Button:
                            RenderItemNameAndPlateLarge(NewColor, PosOffset);
                            g_Camera.GET.RenderText(GetTextValue,
                                PosOffset + Bod.Position + new Vector2(150 + HOffset, -18) +
                                new Vector2(640, 360),
                                0.5f, Bod.Rotation, NewColor);
                            break;
                        case EntryTypes.CheckBox:

                            RenderItemNameAndPlate(NewColor, PosOffset);
                            if (Checked == true)
                            {
                                g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.WindowManagerCheckBoxChecked,
                                    PosOffset +
                                    Bod.Position +
                                    new Vector2(150 + HOffset, 0) +
                                    new Vector2(640, 360),
                                    NewColor,
                                    Bod.Rotation, 1, 0);
                            }
                            else
                            {
                                g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.WindowManagerCheckBoxUnchecked,
                                    PosOffset +
                                    Bod.Position + new Vector2(150 + HOffset, 0) +
                                    new Vector2(640, 360),
                                    NewColor,
                                    Bod.Rotation, 1, 0);
                            }

                            break;
                        case EntryTypes.Slider:
                            RenderItemNameAndPlateSmall(NewColor, PosOffset);
                            g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.WindowManagerSlider,
                                PosOffset +
                                Bod.Position + new Vector2(50 + HOffset, 0) +
                                new Vector2(640, 360),
                                NewColor,
                                Bod.Rotation, 1, 0);
                            g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.WindowManagerSliderNotch,
                                PosOffset +
                                Bod.Position + new Vector2(640, 360) +
                                new Vector2(-10 + HOffset + (120 * (NumberValue / MaxNumberValue)), 0),
                                NewColor,
                                Bod.Rotation, 1, 0);

                            RenderItemDataAndDataPlate(NewColor,
                                (NumberValue * ShownNumberMulti).ToString("0.#"), PosOffset);
                            break;
                        case EntryTypes.ValueSlider:
                            RenderItemNameAndPlate(NewColor, PosOffset);
                            RenderItemDataAndDataPlate(NewColor, (NumberValue * ShownNumberMulti).ToString("0.#"), PosOffset);
                            break;
                    }

                    break;
                case EntrySizes.Medium:
                    Console.WriteLine("Cannot render medium windows yet...");
                    break;
                case EntrySizes.Small:
                    Console.WriteLine("Cannot render small windows yet...");
                    break;
            }
        }
        /// <summary>
        /// Label helpers draw an item plate (large at the body, normal 50 units left, small 128
        /// units left) and then the label at (-220, -19) from the body at half scale.
        /// </summary>
        private void RenderItemNameAndPlateLarge(Color color)
        {
            g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.WindowManagerItemPlateLarge,
               Bod.Position + new Vector2(0, 0) +
                new Vector2(640, 360),
               color,
               Bod.Rotation, 1, 0);
            g_Camera.GET.RenderText(GetText,
                Bod.Position + new Vector2(-220, -19) +
                new Vector2(640, 360),
                0.5f, Bod.Rotation, color);
        }
        private void RenderItemNameAndPlate(Color color)
        {
            g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.WindowManagerItemPlate,
                Bod.Position + new Vector2(-50, 0) +
                new Vector2(640, 360),
                color,
                Bod.Rotation, 1, 0);
            g_Camera.GET.RenderText(GetText,
                Bod.Position + new Vector2(-220, -19) +
                new Vector2(640, 360),
                0.5f, Bod.Rotation, color);
        }
        private void RenderItemNameAndPlateSmall(Color color)
        {
            g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.WindowManagerItemPlateSmall,
                Bod.Position + new Vector2(-128, 0) +
                new Vector2(640, 360),
                color,
                Bod.Rotation, 1, 0);
            g_Camera.GET.RenderText(GetText,
                Bod.Position + new Vector2(-220, -19) +
                new Vector2(640, 360),
                0.5f, Bod.Rotation, color);

        }


        /// <summary>
        /// Data plate sits 177 units right of the body, and the value text starts at 150 plus
        /// HOffset, 19 units up.
        /// </summary>
        private void RenderItemDataAndDataPlate(Color color, string in_String)
        {
            g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.WindowManagerDataPlate,
                Bod.Position +
                new Vector2(177, 0) +
                new Vector2(640, 360),
                color,
                Bod.Rotation, 1, 0);
            g_Camera.GET.RenderText(in_String,
                Bod.Position +
                new Vector2(150 + HOffset, -19) +
                new Vector2(640, 360),
                0.5f, Bod.Rotation, color);

        }

        /// <summary>
        /// PosOffset overloads match the helpers above but add the offset first, so a whole window
        /// can be shifted without moving the bodies.
        /// </summary>
        private void RenderItemNameAndPlateLarge(Color color, Vector2 PosOffset)
        {
            g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.WindowManagerItemPlateLarge,
                PosOffset +
                Bod.Position + new Vector2(0, 0) +
                new Vector2(640, 360),
                color,
                Bod.Rotation, 1, 0);
            g_Camera.GET.RenderText(GetText,
                PosOffset + Bod.Position + new Vector2(-220, -19) +
                new Vector2(640, 360),
                0.5f, Bod.Rotation, color);

        }

        private void RenderItemNameAndPlate(Color color, Vector2 PosOffset)
        {
            g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.WindowManagerItemPlate,
                PosOffset +
                Bod.Position +
                new Vector2(-50, 0) +
                new Vector2(640, 360),
                color,
                Bod.Rotation, 1, 0);
            g_Camera.GET.RenderText(GetText,
                PosOffset +
                Bod.Position + new Vector2(-220, -19) +
                new Vector2(640, 360),
                0.5f, Bod.Rotation, color);

        }

        private void RenderItemNameAndPlateSmall(Color color, Vector2 PosOffset)
        {
            g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.WindowManagerItemPlateSmall,
                PosOffset +
                Bod.Position + new Vector2(-128, 0) +
                new Vector2(640, 360),
                color,
                Bod.Rotation, 1, 0);
            g_Camera.GET.RenderText(GetText,
                PosOffset +
                Bod.Position + new Vector2(-220, -19) +
                new Vector2(640, 360),
                0.5f, Bod.Rotation, color);

        }
        /// <summary>
        /// Offset version of the data plate and value text, used by the PosOffset Draw for sliders
        /// and value sliders.
        /// </summary>
        private void RenderItemDataAndDataPlate(Color color, string in_String, Vector2 PosOffset)
        {
            g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.WindowManagerDataPlate,
                PosOffset +
                Bod.Position +
                new Vector2(177, 0) +
                new Vector2(640, 360),
                color,
                Bod.Rotation, 1, 0);
            g_Camera.GET.RenderText(in_String,
                PosOffset +
                Bod.Position +
                new Vector2(150 + HOffset, -19) +
                new Vector2(640, 360),
                0.5f, Bod.Rotation, color);
        }
    }
}
