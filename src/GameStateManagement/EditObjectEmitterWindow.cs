/*
 * Lets the editor tune the physics emitter on the currently selected object. The constructor lays
 * out nine entries (three buttons and six sliders) and wires their events. ResetDataForMenu binds
 * the window to the editor's selection and loads the emitter's values into the sliders. The slider
 * handlers then write changed values straight back to that emitter. Every handler reads
 * ObjectEmmiterObject, so ResetDataForMenu must have bound an emitter before any entry is used.
 * The chooser button hands control to the editor to pick a projectile, which
 * SetObjectToFireOnLastEmitter attaches; the controller buttons add controllers (up to three) or
 * remove them all.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CastleCrushers.Source;
using Tutorials.Source;
using Project_Universe_XNA.Source.Textors;
using PhysicsObjects;
using CastleCrushers.Cameras;
using Project_Universe_XNA;

namespace GameStateManagement
{
    class EditObjectEmitterWindow : MenuWindow
    {
        /// <summary>
        /// Shared instance set by the constructor; GET returns null until a window has been built,
        /// and a later construction replaces the earlier one.
        /// </summary>
        private static EditObjectEmitterWindow Instance = null;
        static public EditObjectEmitterWindow GET { get { return Instance; } }

        public EditObjectEmitterWindow() : base("Edit Object Emmiter")
        {
            Instance = this;

            MainCat = CyviRex.Phys.CollisionCategory.Cat1;
            MenuPos = new Vector2(350, 0);

            // Entries stack downward one button height apart, starting at -(h/2)*8 + h = -3h; with
            // h = 40 the nine entries sit at -120, -80, and so on down to 200.
            float ents = 0;

            ents = -(g_Constants.GET.MenuButtonHeight / 2f) * 8;
            ents += g_Constants.GET.MenuButtonHeight;
            ObjectChooser = new WindowEntry("Choose Object", this, new Vector2(0 + 0, ents), EntryTypes.Button);
            ents += g_Constants.GET.MenuButtonHeight;
            AddController = new WindowEntry("Add Controller", this, new Vector2(0 + 0, ents), EntryTypes.Button);
            ents += g_Constants.GET.MenuButtonHeight;
            RemoveAllControllers = new WindowEntry("Remove All Controllers", this, new Vector2(0 + 0, ents), EntryTypes.Button);
            ents += g_Constants.GET.MenuButtonHeight;
            FireingDirection = new WindowEntry("Direction", this, new Vector2(0 + 0, ents), EntryTypes.ValueSlider);
            ents += g_Constants.GET.MenuButtonHeight;  
            FireingForce = new WindowEntry("Force", this, new Vector2(0 + 0, ents), EntryTypes.Slider);
            ents += g_Constants.GET.MenuButtonHeight;
            SpawnIntererval = new WindowEntry("Spawn Rate", this, new Vector2(0 + 0, ents), EntryTypes.Slider);
            ents += g_Constants.GET.MenuButtonHeight;
            ObjectLifespan = new WindowEntry("Object Life", this, new Vector2(0 + 0, ents), EntryTypes.Slider);
            ents += g_Constants.GET.MenuButtonHeight;
            AimRandom = new WindowEntry("Aim Random", this, new Vector2(0 + 0, ents), EntryTypes.Slider);
            ents += g_Constants.GET.MenuButtonHeight;
            ForceRandom = new WindowEntry("Force Random", this, new Vector2(0 + 0, ents), EntryTypes.Slider);

            // Selected copies a slider's current value to the emitter, while Left and Right step
            // the value first; the three buttons only get Selected.
            ObjectChooser.Selected += new EventHandler<PlayerIndexEventArgs>(ObjectChooserPressed);
            AddController.Selected += new EventHandler<PlayerIndexEventArgs>(AddControllerPressed);
            RemoveAllControllers.Selected += new EventHandler<PlayerIndexEventArgs>(RemoveControllersPressed);
            FireingDirection.Selected += new EventHandler<PlayerIndexEventArgs>(FireingDirectionPressed);
            FireingForce.Selected += new EventHandler<PlayerIndexEventArgs>(FireingForcePressed);
            SpawnIntererval.Selected += new EventHandler<PlayerIndexEventArgs>(SpawnInterervalPressed);
            ObjectLifespan.Selected += new EventHandler<PlayerIndexEventArgs>(ObjectLifespanPressed);
            AimRandom.Selected += new EventHandler<PlayerIndexEventArgs>(AimRandomPressed);
            ForceRandom.Selected += new EventHandler<PlayerIndexEventArgs>(ForceRandomPressed);
            FireingDirection.Left += new EventHandler<PlayerIndexEventArgs>(FireingDirectionLeft);
            FireingForce.Left += new EventHandler<PlayerIndexEventArgs>(FireingForceLeft);
            SpawnIntererval.Left += new EventHandler<PlayerIndexEventArgs>(SpawnInterervalLeft);
            ObjectLifespan.Left += new EventHandler<PlayerIndexEventArgs>(ObjectLifespanLeft);
            AimRandom.Left += new EventHandler<PlayerIndexEventArgs>(AimRandomLeft);
            ForceRandom.Left += new EventHandler<PlayerIndexEventArgs>(ForceRandomLeft);
            FireingDirection.Right += new EventHandler<PlayerIndexEventArgs>(FireingDirectionRight);
            FireingForce.Right += new EventHandler<PlayerIndexEventArgs>(FireingForceRight);
            SpawnIntererval.Right += new EventHandler<PlayerIndexEventArgs>(SpawnInterervalRight);
            ObjectLifespan.Right += new EventHandler<PlayerIndexEventArgs>(ObjectLifespanRight);
            AimRandom.Right += new EventHandler<PlayerIndexEventArgs>(AimRandomRight);
            ForceRandom.Right += new EventHandler<PlayerIndexEventArgs>(ForceRandomRight);
            

            // The order of these calls is the order of the entries in MenuEntries.
            MenuEntries.Add(ObjectChooser);
            MenuEntries.Add(AddController);
            MenuEntries.Add(RemoveAllControllers);
            MenuEntries.Add(FireingDirection);
            MenuEntries.Add(FireingForce);
            MenuEntries.Add(SpawnIntererval);
            MenuEntries.Add(ObjectLifespan);
            MenuEntries.Add(AimRandom);
            MenuEntries.Add(ForceRandom);
        }

        WindowEntry AddController;
        WindowEntry RemoveAllControllers;
        WindowEntry AimRandom;
        WindowEntry FireingDirection;
        WindowEntry FireingForce;
        WindowEntry ForceRandom;
        WindowEntry ObjectChooser;
        WindowEntry ObjectLifespan;
        WindowEntry SpawnIntererval;

        /// <summary>
        /// Object whose PhysicsEmitter is edited. It is set only by ResetDataForMenu and is not
        /// cleared when the chooser closes the windows, so SetObjectToFireOnLastEmitter can still
        /// reach it afterwards.
        /// </summary>
        PhysicsObject ObjectEmmiterObject;
        /// <summary>
        /// Projectile last chosen; in this class it is only stored and handed to the emitter
        /// object.
        /// </summary>
        PhysicsObject ObjectToEmit;

        /// <summary>
        /// If the selection has no emitter, the window hides itself and logs, and
        /// ObjectEmmiterObject keeps whatever it held before.
        /// </summary>
        public void ResetDataForMenu()
        {
            if (g_EditorStats.GET.CurrentSelectedObject.PhysicsEmitter != null)
            {
                // Setup runs before the selection is stored and the entries are reloaded.
                Setup();
                ObjectEmmiterObject = g_EditorStats.GET.CurrentSelectedObject;

                // Direction tops out at 6.24, just under 2π (about 6.283); it is the only entry
                // given a third argument of true. 57.2958 is the number of degrees in one radian.
                FireingDirection.ResetData(ObjectEmmiterObject.PhysicsEmitter.FireingDirection, 6.24f, true);
                FireingDirection.ShownNumberMulti = 57.2958f;
                FireingDirection.DefaultValue = 0;
                FireingForce.ResetData(ObjectEmmiterObject.PhysicsEmitter.FireingForce, 500f);
                // Spawn rate and object life get a floor and a default above zero (0.2 and 0.1) on
                // top of their 10 maximum.
                SpawnIntererval.ResetData(ObjectEmmiterObject.PhysicsEmitter.SpawnIntererval, 10f); SpawnIntererval.MinNumberValue = 0.2f; SpawnIntererval.DefaultValue = 0.2f;
                ObjectLifespan.ResetData(ObjectEmmiterObject.PhysicsEmitter.ObjectLifespan, 10f); ObjectLifespan.MinNumberValue = 0.1f; ObjectLifespan.DefaultValue = 0.1f;
                AimRandom.ResetData(ObjectEmmiterObject.PhysicsEmitter.AimRandom, 100f);
                ForceRandom.ResetData(ObjectEmmiterObject.PhysicsEmitter.ForceRandom, 100f);
            }
            else
            {
                WindowManager.GET.HideWindow(this);
                Console.WriteLine("Selected object does not contain an emmiter in ResetDataForMenu in ObjectEmitterMenu");
            }
        }

        /// <summary>
        /// Attaches the projectile to the emitter object bound by the last ResetDataForMenu. A null
        /// input is only logged, and the earlier choice stays in place.
        /// </summary>
        public void SetObjectToFireOnLastEmitter(PhysicsObject in_PhysicsObject)
        {
            if (in_PhysicsObject != null)
            {
                ObjectToEmit = in_PhysicsObject;
                ObjectEmmiterObject.SetObjectEmittersObject(ObjectToEmit);
            }
            else
            {
                Console.WriteLine("Selected object is null in SetObjectToFireOnLastEmitter in ObjectEmitterMenu");
            }
        }

        public override void Update(GameTime gameTime, bool otherWindowHasFocus, bool coveredByOtherWindow)
        {
            base.Update(gameTime, otherWindowHasFocus, coveredByOtherWindow);
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }

        void ObjectChooserPressed(object sender, PlayerIndexEventArgs e)
        {
            // Puts the editor into the state for picking the emitter's projectile, then clears the
            // selection and closes every window so the scene itself can be clicked.
            EditorScreen.GET.StatePhysicsPlace = EditorPlaceState.CHOOSEEMITTERBULLET;
            g_EditorStats.GET.ClearSelection(true);
            WindowManager.GET.ExitAllWindows();
        }

        void AddControllerPressed(object sender, PlayerIndexEventArgs e)
        {            
            // At three or more controllers the press is ignored without any message.
            if (ObjectEmmiterObject.HowManyControlsDoIHave() >= 3) { return; }
            // The controller window's values are reset before it is shown, and this window is
            // hidden rather than exited.
            CreateControllerFullWindow.GET.ResetValues();
            WindowManager.GET.HideWindow(this);
            WindowManager.GET.ShowWindow(CreateControllerFullWindow.GET);
        }

        void RemoveControllersPressed(object sender, PlayerIndexEventArgs e)
        {
            // The count is read before RemoveAllControllers, so the message reports how many were
            // removed, for example "Removed 2 Controllers".
            new TextorMessage("Removed " + ObjectEmmiterObject.HowManyControlsDoIHave() + " Controllers");
            ObjectEmmiterObject.RemoveAllControllers();
        }

        /// <summary>
        /// These Selected handlers copy the entry's value to the matching emitter property with no
        /// bounds check.
        /// </summary>
        void FireingDirectionPressed(object sender, PlayerIndexEventArgs e) { WindowEntry E = sender as WindowEntry; ObjectEmmiterObject.PhysicsEmitter.FireingDirection = E.NumberValue; }
        void FireingForcePressed(object sender, PlayerIndexEventArgs e) { WindowEntry E = sender as WindowEntry; ObjectEmmiterObject.PhysicsEmitter.FireingForce = E.NumberValue; }
        void SpawnInterervalPressed(object sender, PlayerIndexEventArgs e) { WindowEntry E = sender as WindowEntry; ObjectEmmiterObject.PhysicsEmitter.SpawnIntererval = E.NumberValue; }
        void ObjectLifespanPressed(object sender, PlayerIndexEventArgs e) { WindowEntry E = sender as WindowEntry; ObjectEmmiterObject.PhysicsEmitter.ObjectLifespan = E.NumberValue; }
        void AimRandomPressed(object sender, PlayerIndexEventArgs e) { WindowEntry E = sender as WindowEntry; ObjectEmmiterObject.PhysicsEmitter.AimRandom = E.NumberValue; }
        void ForceRandomPressed(object sender, PlayerIndexEventArgs e) { WindowEntry E = sender as WindowEntry; ObjectEmmiterObject.PhysicsEmitter.ForceRandom = E.NumberValue; }

        /// <summary>
        /// Direction steps by 0.1 and, unlike the other sliders, is written without an
        /// IsNumberWithinBounds check.
        /// </summary>
        void FireingDirectionLeft(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry E = sender as WindowEntry;
            E.NumberValue -= 0.1f;
            ObjectEmmiterObject.PhysicsEmitter.FireingDirection = E.NumberValue;
        }
        /// <summary>
        /// Force steps by 10. The entry's value changes before the check, so when
        /// IsNumberWithinBounds rejects it, the entry moves but the emitter keeps its old force.
        /// </summary>
        void FireingForceLeft(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry E = sender as WindowEntry;
            E.NumberValue -= 10f;
            if (E.IsNumberWithinBounds())
            {
                ObjectEmmiterObject.PhysicsEmitter.FireingForce = E.NumberValue;
            }
        }
        /// <summary>
        /// Spawn rate steps by 0.5; the emitter is written only when the new value passes
        /// IsNumberWithinBounds.
        /// </summary>
        void SpawnInterervalLeft(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry E = sender as WindowEntry;
            E.NumberValue -= 0.5f;
            if (E.IsNumberWithinBounds())
            {
                ObjectEmmiterObject.PhysicsEmitter.SpawnIntererval = E.NumberValue;
            }
        }
        /// <summary>
        /// Object life uses the same 0.5 step and the same bounds gate as spawn rate.
        /// </summary>
        void ObjectLifespanLeft(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry E = sender as WindowEntry;
            E.NumberValue -= 0.5f;
            if (E.IsNumberWithinBounds())
            {
                ObjectEmmiterObject.PhysicsEmitter.ObjectLifespan = E.NumberValue;
            }
        }
        /// <summary>
        /// Both randomness sliders step by 2 inside a 100 maximum.
        /// </summary>
        void AimRandomLeft(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry E = sender as WindowEntry;
            E.NumberValue -= 2f;
            if (E.IsNumberWithinBounds())
            {
                ObjectEmmiterObject.PhysicsEmitter.AimRandom = E.NumberValue;
            }
        }
        void ForceRandomLeft(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry E = sender as WindowEntry;
            E.NumberValue -= 2f;
            if (E.IsNumberWithinBounds())
            {
                ObjectEmmiterObject.PhysicsEmitter.ForceRandom = E.NumberValue;
            }
        }
        /// <summary>
        /// The Right handlers mirror the Left ones, adding the same step sizes instead of
        /// subtracting them.
        /// </summary>
        void FireingDirectionRight(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry E = sender as WindowEntry;
            E.NumberValue += 0.1f;
            ObjectEmmiterObject.PhysicsEmitter.FireingDirection = E.NumberValue;
        }
        void FireingForceRight(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry E = sender as WindowEntry;
            E.NumberValue += 10f;
            if (E.IsNumberWithinBounds())
            {
                ObjectEmmiterObject.PhysicsEmitter.FireingForce = E.NumberValue;
            }
        }
        void SpawnInterervalRight(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry E = sender as WindowEntry;
            E.NumberValue += 0.5f;
            if (E.IsNumberWithinBounds())
            {
                ObjectEmmiterObject.PhysicsEmitter.SpawnIntererval = E.NumberValue;
            }
        }
        void ObjectLifespanRight(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry E = sender as WindowEntry;
            E.NumberValue += 0.5f;
            if (E.IsNumberWithinBounds())
            {
                ObjectEmmiterObject.PhysicsEmitter.ObjectLifespan = E.NumberValue;
            }
        }
        void AimRandomRight(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry E = sender as WindowEntry;
            E.NumberValue += 2f;
            if (E.IsNumberWithinBounds())
            {
                ObjectEmmiterObject.PhysicsEmitter.AimRandom = E.NumberValue;
            }
        }
        void ForceRandomRight(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry E = sender as WindowEntry;
            E.NumberValue += 2f;
            if (E.IsNumberWithinBounds())
            {
                ObjectEmmiterObject.PhysicsEmitter.ForceRandom = E.NumberValue;
            }
        }
    }
}
