#region File Description
//-----------------------------------------------------------------------------
// This window edits an objects menu instance.
//-----------------------------------------------------------------------------
#endregion

#region Using Statements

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
    /// Menu window that edits the physics and display settings of
    /// g_EditorStats.GET.CurrentSelectedObject. The constructor lays out twelve entries and hooks
    /// their events, and ResetData loads them from the selection. Each numeric Left/Right handler
    /// steps the entry's number and writes it straight to the body or object. The bounded handlers
    /// undo the step when the new value fails a bounds check. Buttons reload another window from
    /// the same selection, hide this one and show that one. Every handler reads the selection at
    /// event time, so one must be selected while this window takes input.
    /// </summary>
    class EditBodyWindow : MenuWindow
    {
        #region ThreadSafeSingleton

        /// <summary>
        /// Set by the constructor to the window being built, so GET returns the most recently
        /// constructed instance and null before any exists.
        /// </summary>
        private static EditBodyWindow Instance;

        public static EditBodyWindow GET
        {
            get { return Instance; }
        }

        #endregion

        /// <summary>
        /// Each entry is created once in the constructor and reused by ResetData for every new
        /// selection.
        /// </summary>
        readonly WindowEntry AddParticleEmitter;
        readonly WindowEntry Bounce;
        readonly WindowEntry Drag;
        readonly WindowEntry Friction;
        readonly WindowEntry Mass;
        readonly WindowEntry Rotation;
        readonly WindowEntry RotationalDrag;
        readonly WindowEntry Scale;
        readonly WindowEntry StaticEnabled;
        readonly WindowEntry ChangeLayer;
        readonly WindowEntry ChangeTexture;
        readonly WindowEntry TrackingEnabled;

        /// <summary>
        /// Holds the brush area read the last time ResetData ran; it starts at 1.
        /// </summary>
        float OldArea = 1.0f;
        public EditBodyWindow() : base("Edit Body")
        {
            Instance = this;
            MainCat = CollisionCategory.Cat1;

            MenuPos = new Vector2(350, 0);

            // Starts the column half of twelve button heights above the centre so the twelve
            // entries stack evenly around it. With a height of 40 this gives -240, and the entries
            // sit at -240, -200 and so on down to 200.
            int yOffset = (int)(-(g_Constants.GET.MenuButtonHeight / 2.0f) * 12);
            Rotation = new WindowEntry("Rotation", this, new Vector2(0, yOffset), EntryTypes.ValueSlider); yOffset += g_Constants.GET.MenuButtonHeight;
            Scale = new WindowEntry("Scale", this, new Vector2(0, yOffset), EntryTypes.ValueSlider); yOffset += g_Constants.GET.MenuButtonHeight;
            Mass = new WindowEntry("Mass", this, new Vector2(0, yOffset), EntryTypes.ValueSlider); yOffset += g_Constants.GET.MenuButtonHeight;

            Bounce = new WindowEntry("Bounce", this, new Vector2(0, yOffset), EntryTypes.Slider); yOffset += g_Constants.GET.MenuButtonHeight;
            Friction = new WindowEntry("Friction", this, new Vector2(0, yOffset), EntryTypes.Slider); yOffset += g_Constants.GET.MenuButtonHeight;
            Drag = new WindowEntry("Drag", this, new Vector2(0, yOffset), EntryTypes.Slider); yOffset += g_Constants.GET.MenuButtonHeight;
            RotationalDrag = new WindowEntry("Spin Drag", this, new Vector2(0, yOffset), EntryTypes.Slider); yOffset += g_Constants.GET.MenuButtonHeight;

            TrackingEnabled = new WindowEntry("Camera Track", this, new Vector2(0, yOffset), EntryTypes.CheckBox); yOffset += g_Constants.GET.MenuButtonHeight;
            AddParticleEmitter = new WindowEntry("Add Particles", this, new Vector2(0, yOffset), EntryTypes.Button); yOffset += g_Constants.GET.MenuButtonHeight;
            StaticEnabled = new WindowEntry("Custimize Gravity", this, new Vector2(0, yOffset), EntryTypes.Button); yOffset += g_Constants.GET.MenuButtonHeight;
            ChangeLayer = new WindowEntry("Change Layer", this, new Vector2(0, yOffset), EntryTypes.Button); yOffset += g_Constants.GET.MenuButtonHeight;
            // The last entry does not advance yOffset because nothing is placed after it.
            ChangeTexture = new WindowEntry("Change Texture", this, new Vector2(0, yOffset), EntryTypes.Button);

            // Selected fires on press. For the sliders it applies the shown number or resets the
            // property; for the buttons it opens another window or toggles tracking.
            StaticEnabled.Selected += GravityEnabledPressed;
            TrackingEnabled.Selected += TrackingEnabledPressed;
            AddParticleEmitter.Selected += AddParticleEmitterPressed;
            ChangeLayer.Selected += ChangeLayerPressed;
            ChangeTexture.Selected += ChangeTexturePressed;
            
            Rotation.Selected += RotationPressed;
            Bounce.Selected += BouncePressed;
            Mass.Selected += MassPressed;
            Friction.Selected += FrictionPressed;
            Scale.Selected += ScalePressed;
            Drag.Selected += DragPressed;
            RotationalDrag.Selected += RotationalDragPressed;

            // Left and Right are hooked only on the seven numeric entries; the check box and
            // buttons respond to Selected alone.
            Rotation.Left += RotationLeft;
            Bounce.Left += BounceLeft;
            Mass.Left += MassLeft;
            Friction.Left += FrictionLeft;
            Scale.Left += ScaleLeft;
            Drag.Left += DragLeft;
            RotationalDrag.Left += RotationalDragLeft;

            Rotation.Right += RotationRight;
            Bounce.Right += BounceRight;
            Mass.Right += MassRight;
            Friction.Right += FrictionRight;
            Scale.Right += ScaleRight;
            Drag.Right += DragRight;
            RotationalDrag.Right += RotationalDragRight;


            // Entries are added in the same top-to-bottom order as their offsets, so list order
            // matches screen order.
            MenuEntries.Add(Rotation);
            MenuEntries.Add(Scale);
            MenuEntries.Add(Mass);
            MenuEntries.Add(Bounce);
            MenuEntries.Add(Friction);
            MenuEntries.Add(Drag);
            MenuEntries.Add(RotationalDrag);
            MenuEntries.Add(TrackingEnabled);
            MenuEntries.Add(AddParticleEmitter);
            MenuEntries.Add(StaticEnabled);
            MenuEntries.Add(ChangeLayer);
            MenuEntries.Add(ChangeTexture);
        }

        /// <summary>
        /// Loads every entry from the current selection. Call it before this window handles input,
        /// because the handlers later write whatever number the entries hold. Bounce and friction
        /// are read from Geo[0] only, so the selection needs at least one geometry.
        /// </summary>
        public void ResetData()
        {
            OldArea = g_EditorStats.GET.CurrentSelectedObject.Brush.Vertices.GetArea();
            Rotation.ResetData(g_EditorStats.GET.CurrentSelectedObject.Bod.Rotation, 6.24f, true);
            // Rotation is kept in radians; 57.2958 is degrees per radian, so a rotation of 1.5708
            // becomes about 90 for display.
            Rotation.ShownNumberMulti = 57.2958f;
            Rotation.DefaultValue = 0.0f;

            // Bounce gets a 0 to 2 range and friction below gets 0 to 1; the Left/Right handlers
            // step both by 0.05 within these ranges.
            Bounce.ResetData(g_EditorStats.GET.CurrentSelectedObject.Geo[0].RestitutionCoefficient, 2.0f);
            Bounce.DefaultValue = 0.0f;
            Bounce.MinNumberValue = 0.0f;
            Bounce.MaxNumberValue = 2.0f;

            // Mass is kept between 10 and 10000; MassLeft and MassRight test against these limits.
            Mass.ResetData(g_EditorStats.GET.CurrentSelectedObject.Bod.mass);
            Mass.MinNumberValue = 10f;
            Mass.MaxNumberValue = 10000.0f;

            Friction.ResetData(g_EditorStats.GET.CurrentSelectedObject.Geo[0].FrictionCoefficient, 1.0f);
            Friction.DefaultValue = 0.0f;
            Friction.MinNumberValue = 0.0f;
            Friction.MaxNumberValue = 1.0f;

            // Scale starts at 1 on every reset instead of reading a stored value, so it is
            // relative to the object's size when the data was loaded.
            Scale.ResetData(1.0f);
            Scale.MinNumberValue = 0.1f;
            Scale.MaxNumberValue = 100.0f;

            // The two drag entries only get maximums here, 2000 and 5000, matching their 5-unit
            // steps.
            Drag.ResetData(g_EditorStats.GET.CurrentSelectedObject.Bod.LinearDragCoefficient);
            Drag.MaxNumberValue = 2000.0f;
            Drag.DefaultValue = 0.0f;


            RotationalDrag.ResetData(g_EditorStats.GET.CurrentSelectedObject.Bod.RotationalDragCoefficient);
            RotationalDrag.MaxNumberValue = 5000.0f;
            RotationalDrag.DefaultValue = 0.0f;

            // The gravity button's entry is loaded from IsStatic; ChangeLayer is a plain button
            // and gets false.
            StaticEnabled.ResetData(g_EditorStats.GET.CurrentSelectedObject.Bod.IsStatic);
            ChangeLayer.ResetData(false);

            // The check box starts out matching whether the camera already tracks the selection.
            TrackingEnabled.ResetData(g_EditorStats.GET.CurrentSelectedObject.AmIBeingTrackedByTheCamera());
        }

        void GravityEnabledPressed(object sender, PlayerIndexEventArgs e)
        {
            // The gravity window is reloaded from the current selection, as the layer window is.
            EditObjectGravityWindow.GET.ResetDataForMenu();
            WindowManager.GET.HideWindow(this);
            WindowManager.GET.ShowWindow(EditObjectGravityWindow.GET, this);
        }

        /// <summary>
        /// Flips the check box first, then makes the camera state match it. Checking adds a camera
        /// object only when the selection is not already tracked, so repeated checks cannot add it
        /// twice; unchecking removes it.
        /// </summary>
        void TrackingEnabledPressed(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry Entry = (WindowEntry)sender;
            Entry.Checked = !Entry.Checked;

            if (Entry.Checked == true)
            {
                if (g_EditorStats.GET.CurrentSelectedObject.AmIBeingTrackedByTheCamera() == false)
                {                
                    g_EditorStats.GET.CurrentSelectedObject.AddCameraObject();
                }
            }
            else
            {
                g_EditorStats.GET.CurrentSelectedObject.RemoveCameraObject();
            }
        }

        /// <summary>
        /// Caps emitters at three: with three or more, the press returns and no window opens.
        /// Otherwise the emitter window's values are reset before it is shown.
        /// </summary>
        void AddParticleEmitterPressed(object sender, PlayerIndexEventArgs e)
        {
            if (g_EditorStats.GET.CurrentSelectedObject.HowManyEmittersDoIHave() >= 3)
            {
                return;
            }
            CreateEmitterWindow.GET.ResetValues();

            WindowManager.GET.HideWindow(this);
            WindowManager.GET.ShowWindow(CreateEmitterWindow.GET, this);
        }

        /// <summary>
        /// Same hand-off as the other buttons: reload the target from the selection, hide this
        /// window, then show the target with this window passed to ShowWindow.
        /// </summary>
        void ChangeLayerPressed(object sender, PlayerIndexEventArgs e)
        {
            EditLayerWindow.GET.ResetDataForMenu();
            WindowManager.GET.HideWindow(this);
            WindowManager.GET.ShowWindow(EditLayerWindow.GET, this);
        }

        /// <summary>
        /// Reloads the texture window from the current brush before showing it, so its label and
        /// colour sliders start from the selection.
        /// </summary>
        void ChangeTexturePressed(object sender, PlayerIndexEventArgs e)
        {
            EditTextureWindow.GET.ResetDataForMenu();
            WindowManager.GET.HideWindow(this);
            WindowManager.GET.ShowWindow(EditTextureWindow.GET, this);
        }

        /// <summary>
        /// Pressing the rotation entry sets the body's rotation back to zero.
        /// </summary>
        void RotationPressed(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry Entry = (WindowEntry)sender;
            g_EditorStats.GET.CurrentSelectedObject.Bod.Rotation = 0.0f;
        }

        /// <summary>
        /// Applies the slider's current number as bounce and passes -1 in the friction slot;
        /// FrictionPressed makes the same call with the arguments swapped.
        /// </summary>
        void BouncePressed(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry Entry = (WindowEntry)sender;
            g_EditorStats.GET.CurrentSelectedObject.CustimiseBounceAndFriction(Entry.NumberValue, -1);
        }

        /// <summary>
        /// Lets the object recompute its own mass, then reloads the entry from the result so the
        /// slider shows the new mass.
        /// </summary>
        void MassPressed(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry Entry = (WindowEntry)sender;
            g_EditorStats.GET.CurrentSelectedObject.ResetMass();
            Entry.ResetData(g_EditorStats.GET.CurrentSelectedObject.Bod.mass);
        }

        void FrictionPressed(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry Entry = (WindowEntry)sender;
            g_EditorStats.GET.CurrentSelectedObject.CustimiseBounceAndFriction(-1, Entry.NumberValue);
        }

        void ScalePressed(object sender, PlayerIndexEventArgs e)
        {
        }

        /// <summary>
        /// Writes the slider's current number straight to the body's linear drag.
        /// </summary>
        void DragPressed(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry Entry = (WindowEntry)sender;
            g_EditorStats.GET.CurrentSelectedObject.Bod.LinearDragCoefficient = Entry.NumberValue;
        }

        /// <summary>
        /// Writes the slider's current number straight to the body's rotational drag.
        /// </summary>
        void RotationalDragPressed(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry Entry = (WindowEntry)sender;
            g_EditorStats.GET.CurrentSelectedObject.Bod.RotationalDragCoefficient = Entry.NumberValue;
        }

        /// <summary>
        /// Steps rotation by 0.05 radians, about 2.9 degrees, with no bounds check, so repeated
        /// presses keep turning into negative values.
        /// </summary>
        void RotationLeft(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry Entry = (WindowEntry)sender;
            Entry.NumberValue -= 0.05f;
            g_EditorStats.GET.CurrentSelectedObject.Bod.Rotation = Entry.NumberValue;                
        }



        /// <summary>
        /// Step-then-check pattern shared by the bounded handlers. Change the number, and keep it
        /// and push it to the object when IsNumberWithinBounds accepts it; otherwise undo the step
        /// so the entry keeps its last accepted value. Under the 0 to 2 range from ResetData, 0.0
        /// steps to -0.05, which lies outside it, and is put back to 0.0.
        /// </summary>
        void BounceLeft(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry Entry = (WindowEntry)sender;
            Entry.NumberValue -= 0.05f;
            if (Entry.IsNumberWithinBounds())
            {
                g_EditorStats.GET.CurrentSelectedObject.CustimiseBounceAndFriction(Entry.NumberValue, -1);
            }
            else
            {
                Entry.NumberValue += 0.05f;
            }
               
        }

        /// <summary>
        /// Lowers mass by a factor rather than a fixed step, so each press removes about 9 percent:
        /// 1000 becomes about 909.1. If the result fails the check, multiplying by 1.1 restores it;
        /// for example, 10 / 1.1 = 9.09 lies below the minimum of 10.
        /// </summary>
        void MassLeft(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry Entry = (WindowEntry)sender;
            Entry.NumberValue /= 1.1f;
            if (Entry.IsNumberWithinBounds())
            {                
                g_EditorStats.GET.CurrentSelectedObject.ChangeMass(Entry.NumberValue);
            }
            else
            {
                Entry.NumberValue *= 1.1f;
            }
                
        }
        
        /// <summary>
        /// Same pattern as BounceLeft on the 0 to 1 friction range, with -1 passed in the bounce
        /// slot.
        /// </summary>
        void FrictionLeft(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry Entry = (WindowEntry)sender;
            Entry.NumberValue -= 0.05f;
            if (Entry.IsNumberWithinBounds())
            {
                g_EditorStats.GET.CurrentSelectedObject.CustimiseBounceAndFriction(-1, Entry.NumberValue);
            }
            else
            {
                Entry.NumberValue += 0.05f;
            }
        }

        /// <summary>
        /// Shrinks the object by a factor of 1.01 and the shown number by 1.05, then reads the
        /// brush area after the change. If the area fell below 10, both are scaled back up by the
        /// same factors. The object is resized before the test because the test reads the resized
        /// vertices.
        /// </summary>
        void ScaleLeft(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry Entry = (WindowEntry)sender;
            float OldNumber = Entry.NumberValue;
            Entry.NumberValue = Entry.NumberValue / 1.05f;
            g_EditorStats.GET.CurrentSelectedObject.ScaleObject(1.0f/1.01f);
            
            if (g_EditorStats.GET.CurrentSelectedObject.Brush.Vertices.GetArea() < 10)
            {
                g_EditorStats.GET.CurrentSelectedObject.ScaleObject(1.01f);
                Entry.NumberValue = Entry.NumberValue * 1.05f;
            }
        }



        /// <summary>
        /// Lowers linear drag by 5 per press; a failed bounds check adds the 5 back.
        /// </summary>
        void DragLeft(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry Entry = (WindowEntry)sender;
            Entry.NumberValue -= 5.0f;
            if (Entry.IsNumberWithinBounds())
            {
                g_EditorStats.GET.CurrentSelectedObject.Bod.LinearDragCoefficient = Entry.NumberValue;
            }
            else
            {
                Entry.NumberValue += 5.0f;
            }
        }

        /// <summary>
        /// Lowers rotational drag by 5 per press; a failed bounds check adds the 5 back.
        /// </summary>
        void RotationalDragLeft(object sender, PlayerIndexEventArgs e)
        {
             WindowEntry Entry = (WindowEntry)sender;
            Entry.NumberValue -= 5.0f;
            if (Entry.IsNumberWithinBounds())
            {
                g_EditorStats.GET.CurrentSelectedObject.Bod.RotationalDragCoefficient = Entry.NumberValue;
            }
            else
            {
                Entry.NumberValue += 5.0f;
            }
        }


        /// <summary>
        /// Mirror of RotationLeft: adds 0.05 radians with no bounds check.
        /// </summary>
        void RotationRight(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry Entry = (WindowEntry)sender;
            
            Entry.NumberValue += 0.05f;
            g_EditorStats.GET.CurrentSelectedObject.Bod.Rotation = Entry.NumberValue;             
        }

        /// <summary>
        /// Mirror of BounceLeft: 2.0 steps to 2.05, which lies above the 2.0 maximum, and is put
        /// back.
        /// </summary>
        void BounceRight(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry Entry = (WindowEntry)sender;
            Entry.NumberValue += 0.05f;
            if (Entry.IsNumberWithinBounds())
            {
                g_EditorStats.GET.CurrentSelectedObject.CustimiseBounceAndFriction(Entry.NumberValue, -1);
            }
            else
            {
                Entry.NumberValue -= 0.05f;
            }
        }

        /// <summary>
        /// Raises mass by a fixed 5, not by a factor, so 100 becomes 105. At 9998 the step to 10003
        /// passes the 10000 maximum and is undone.
        /// </summary>
        void MassRight(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry Entry = (WindowEntry)sender;
            Entry.NumberValue += 5.0f;
            if (Entry.IsNumberWithinBounds())
            {
                g_EditorStats.GET.CurrentSelectedObject.ChangeMass(Entry.NumberValue);
            }
            else
            {
                Entry.NumberValue -= 5.0f;
            }
        }

        /// <summary>
        /// Mirror of FrictionLeft: 1.0 steps to 1.05, which lies above the 1.0 maximum, and is put
        /// back.
        /// </summary>
        void FrictionRight(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry Entry = (WindowEntry)sender;
            Entry.NumberValue += 0.05f;
            if (Entry.IsNumberWithinBounds())
            {
                g_EditorStats.GET.CurrentSelectedObject.CustimiseBounceAndFriction(-1, Entry.NumberValue);
            }
            else
            {
                Entry.NumberValue -= 0.05f;
            }       
        }

        /// <summary>
        /// Grows the object by 1.01 and the shown number by 1.05. If the brush area afterwards
        /// exceeds 2000*1000, that is 2,000,000, both are divided back.
        /// </summary>
        void ScaleRight(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry Entry = (WindowEntry)sender;
            float OldNumber = Entry.NumberValue;           
            Entry.NumberValue = Entry.NumberValue*1.05f;
            g_EditorStats.GET.CurrentSelectedObject.ScaleObject(1.01f);
            
            if (g_EditorStats.GET.CurrentSelectedObject.Brush.Vertices.GetArea() > 2000*1000)
            {
                g_EditorStats.GET.CurrentSelectedObject.ScaleObject(1.0f/1.01f);
                Entry.NumberValue = Entry.NumberValue / 1.05f;
            }
        }

       

        /// <summary>
        /// Raises linear drag by 5; at 1998 the step to 2003 passes the 2000 maximum and is undone.
        /// </summary>
        void DragRight(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry Entry = (WindowEntry)sender;
            Entry.NumberValue += 5.0f;
            if (Entry.IsNumberWithinBounds())
            {
                g_EditorStats.GET.CurrentSelectedObject.Bod.LinearDragCoefficient = Entry.NumberValue;
            }
            else
            {
                Entry.NumberValue -= 5.0f;
            }
        }

        /// <summary>
        /// Raises rotational drag by 5; at 4998 the step to 5003 passes the 5000 maximum and is
        /// undone.
        /// </summary>
        void RotationalDragRight(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry Entry = (WindowEntry)sender;
            Entry.NumberValue += 5.0f;
            if (Entry.IsNumberWithinBounds())
            {
                g_EditorStats.GET.CurrentSelectedObject.Bod.RotationalDragCoefficient = Entry.NumberValue;
            }
            else
            {
                Entry.NumberValue -= 5.0f;
            }

        }

    }
}
