/*
 * Edits the motor settings of the editor's currently selected object through a menu window of two
 * buttons, two sliders and two checkboxes. The constructor lays out the entries, wires each
 * entry's Selected, Left and Right events to handlers, and registers itself as the instance
 * returned by GET. ResetData copies the selected motor's torque, speed, enabled and direction
 * values into the entries and sets the slider bounds. Each handler reads the current motor type
 * and writes the entry's value into the Pin, FixedPin or UnfixedMotor members that type uses.
 */
#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using CastleCrushers.Source;
using Project_Universe_XNA.Source.Textors;
using CyviRex.Phys;
#endregion

namespace GameStateManagement
{
    class EditMotorWindow : MenuWindow
    {

        /// <summary>
        /// Set by the constructor, so the most recently built window replaces any earlier one, and
        /// GET returns null until one has been constructed.
        /// </summary>
        private static EditMotorWindow Instance;
        public static EditMotorWindow GET
        {
            get
            {
                return Instance;
            }
        }

        /// <summary>
        /// Kept as fields so that ResetData can load values into the entries after construction and
        /// the handlers can be attached to them.
        /// </summary>
        WindowEntry AddController;
        WindowEntry RemoveAllControllers;
        WindowEntry Enabled;
        WindowEntry Direction;

        WindowEntry MaxSpeed;
        WindowEntry Torque;

        public EditMotorWindow()
            : base("Edit Motor")
        {
            Instance = this;
            MainCat = CollisionCategory.Cat1;

            MenuPos = new Vector2(350, 0);

            // The vertical offsets start two button heights above zero, and each entry first adds
            // one height. For example, with MenuButtonHeight 40 the start is -80, giving offsets
            // -40, 0, 40, 80, 120 and 160 for the six entries from top to bottom.
            int ConHeight = -(int)((g_Constants.GET.MenuButtonHeight / 2f) * 4);

            ConHeight += g_Constants.GET.MenuButtonHeight;

            AddController = new WindowEntry("Add Controller", this, new Vector2(0, ConHeight), EntryTypes.Button);

            ConHeight += g_Constants.GET.MenuButtonHeight;

            RemoveAllControllers = new WindowEntry("Remove All Controllers", this, new Vector2(0, ConHeight), EntryTypes.Button);

            ConHeight += g_Constants.GET.MenuButtonHeight;

            Torque = new WindowEntry("Torque", this, new Vector2(0, ConHeight), EntryTypes.Slider);

            ConHeight += g_Constants.GET.MenuButtonHeight;


            MaxSpeed = new WindowEntry("MaxSpeed", this, new Vector2(0, ConHeight), EntryTypes.Slider);

            ConHeight += g_Constants.GET.MenuButtonHeight;

            Enabled = new WindowEntry("Enabled", this, new Vector2(0, ConHeight), EntryTypes.CheckBox);

            ConHeight += g_Constants.GET.MenuButtonHeight;

            Direction = new WindowEntry("Spin Clockwise", this, new Vector2(0, ConHeight), EntryTypes.CheckBox);



            // Buttons and checkboxes only react to Selected. On the sliders, Selected re-applies
            // the current value, while Left and Right step it before applying it.
            AddController.Selected += AddControllerPressed;
            RemoveAllControllers.Selected += RemoveControllersPressed;

            Enabled.Selected += EnabledPressed;
            Direction.Selected += DirectionPressed;
            Torque.Selected += TorquePressed;
            MaxSpeed.Selected += MaxSpeedPressed;

            Torque.Left += TorqueLeft;
            MaxSpeed.Left += MaxSpeedLeft;
            Torque.Right += TorqueRight;
            MaxSpeed.Right += MaxSpeedRight;


            // Added in the same top-to-bottom order as their vertical offsets.
            MenuEntries.Add(AddController);
            MenuEntries.Add(RemoveAllControllers);
            MenuEntries.Add(Torque);
            MenuEntries.Add(MaxSpeed);
            MenuEntries.Add(Enabled);
            MenuEntries.Add(Direction);
        }
        /// <summary>
        /// Sets up the GUI for what is on the selecteditem
        /// </summary>
        public void ResetData()
        {
            // Reads CurrentSelectedObject without a null check, so an object must already be
            // selected when this runs. The flag passed to AddController is false once the object
            // has more than one controller. This is the same limit at which AddControllerPressed
            // ignores presses.
            PhysicsObjects.MotorType MyMotorType = g_EditorStats.GET.CurrentSelectedObject.GetMyMotorType();
            switch (MyMotorType)
            {
                // Pin and FixedPin motors both use Motor_MaxTorque, Top_Motor_Speed, Motor_Enabled
                // and Motor_Direction, each on its own member. Spin motors instead use
                // UnfixedMotor's MaxMotorTorque, TargetMotorSpeed, Enabled and Motor_Direction.
                case PhysicsObjects.MotorType.Pin:
                    if (g_EditorStats.GET.CurrentSelectedObject.HowManyControlsDoIHave() > 1)
                    {
                        AddController.ResetData(false);
                    }
                    else
                    {
                        AddController.ResetData(true);
                    }
                    Torque.ResetData(g_EditorStats.GET.CurrentSelectedObject.Pin.Motor_MaxTorque);
                    MaxSpeed.ResetData(g_EditorStats.GET.CurrentSelectedObject.Pin.Top_Motor_Speed);
                    Enabled.ResetData(g_EditorStats.GET.CurrentSelectedObject.Pin.Motor_Enabled);
                    Direction.ResetData(g_EditorStats.GET.CurrentSelectedObject.Pin.Motor_Direction);
                    break;
                case PhysicsObjects.MotorType.FixedPin:
                    if (g_EditorStats.GET.CurrentSelectedObject.HowManyControlsDoIHave() > 1)
                    {
                        AddController.ResetData(false);
                    }
                    else
                    {
                        AddController.ResetData(true);
                    }
                    Torque.ResetData(g_EditorStats.GET.CurrentSelectedObject.FixedPin.Motor_MaxTorque);
                    MaxSpeed.ResetData(g_EditorStats.GET.CurrentSelectedObject.FixedPin.Top_Motor_Speed);
                    Enabled.ResetData(g_EditorStats.GET.CurrentSelectedObject.FixedPin.Motor_Enabled);
                    Direction.ResetData(g_EditorStats.GET.CurrentSelectedObject.FixedPin.Motor_Direction);
                    break;
                case PhysicsObjects.MotorType.Spin:
                    if (g_EditorStats.GET.CurrentSelectedObject.HowManyControlsDoIHave() > 1)
                    {
                        AddController.ResetData(false);
                    }
                    else
                    {
                        AddController.ResetData(true);
                    }
                    Torque.ResetData(g_EditorStats.GET.CurrentSelectedObject.UnfixedMotor.MaxMotorTorque);
                    MaxSpeed.ResetData(g_EditorStats.GET.CurrentSelectedObject.UnfixedMotor.TargetMotorSpeed);
                    Enabled.ResetData(g_EditorStats.GET.CurrentSelectedObject.UnfixedMotor.Enabled);
                    Direction.ResetData(g_EditorStats.GET.CurrentSelectedObject.UnfixedMotor.Motor_Direction);
                    break;
                // An object with no motor throws here, so the window cannot be set up for it. Any
                // enum value not listed falls through and leaves the entries unchanged.
                case PhysicsObjects.MotorType.None:
                    throw new Exception("Bad Motor");
            }

            // All three motor types get the same bounds: speed up to 50 and torque up to 2500.
            // These are assigned after the current values have been loaded into the sliders.
            switch (g_EditorStats.GET.CurrentSelectedObject.GetMyMotorType())
            {
                case PhysicsObjects.MotorType.Pin:
                case PhysicsObjects.MotorType.FixedPin:
                case PhysicsObjects.MotorType.Spin:
                    MaxSpeed.MaxNumberValue = 50;
                    Torque.MaxNumberValue = 2500;
                    break;
                case PhysicsObjects.MotorType.None:
                    throw new Exception("Bad Motor");
                default:
                    break;
            }

            // Assigned on every call that gets past both switches, whatever the motor type, so all
            // motor types share the defaults 500 for torque and 5 for speed.
            Torque.DefaultValue = 500;
            MaxSpeed.DefaultValue = 5;
        }

        /// <summary>
        /// Pushes an instance of CreateControllerWindow
        /// </summary>
        private void AddControllerPressed(object sender, PlayerIndexEventArgs e)
        {

            // The press is ignored when the selected object already has two or more controllers.
            // If nothing is selected, the check is skipped and the controller window still opens.
            if (g_EditorStats.GET.CurrentSelectedObject != null &&
                g_EditorStats.GET.CurrentSelectedObject.HowManyControlsDoIHave() >= 2)
            {
                return;
            }

            // The controller window is reset for a Motor controller before it is shown, so it
            // opens configured for this kind of controller. This window is hidden and passed to
            // ShowWindow as the second argument.
            CreateControllerWindow.GET.ResetValues(PhysicsObjects.Components.ControllerObjectType.Motor);

            WindowManager.GET.HideWindow(this);

            WindowManager.GET.ShowWindow(CreateControllerWindow.GET, this);
        }


        /// <summary>
        /// Removes all controllers from the selected object
        /// </summary>
        private void RemoveControllersPressed(object sender, PlayerIndexEventArgs e)
        {
            // The count is read before RemoveAllControllers runs, so the message reports how many
            // controllers the object had before they were cleared.
            new TextorMessage("Removed " + g_EditorStats.GET.CurrentSelectedObject.HowManyControlsDoIHave() + " Controllers");


            g_EditorStats.GET.CurrentSelectedObject.RemoveAllControllers();
        }


        /// <summary>
        /// Toggles the checkbox and then writes its new state to the motor of the selected object.
        /// With nothing selected, only the checkbox changes.
        /// </summary>
        private void EnabledPressed(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry mySender = (WindowEntry)sender;
            // The entry's state is flipped here rather than by the entry itself. A checked box
            // becomes unchecked, and that false value is what the switch below stores.
            mySender.Checked = mySender.Checked ? false : true;

            if (g_EditorStats.GET.CurrentSelectedObject != null)
            {
                switch (g_EditorStats.GET.CurrentSelectedObject.GetMyMotorType())
                {
                    case PhysicsObjects.MotorType.Pin:
                        g_EditorStats.GET.CurrentSelectedObject.Pin.Motor_Enabled = mySender.Checked;
                        break;
                    case PhysicsObjects.MotorType.FixedPin:
                        g_EditorStats.GET.CurrentSelectedObject.FixedPin.Motor_Enabled = mySender.Checked;
                        break;
                    case PhysicsObjects.MotorType.Spin:
                        g_EditorStats.GET.CurrentSelectedObject.UnfixedMotor.Enabled = mySender.Checked;
                        break;
                    case PhysicsObjects.MotorType.None:
                        throw new Exception("Bad Motor");
                    default:
                        break;
                }
            }

        }


        /// <summary>
        /// Works like EnabledPressed, but it writes Motor_Direction, and it has no guard for an
        /// empty selection. A checked "Spin Clockwise" box is stored as true on whichever member
        /// matches the motor type.
        /// </summary>
        private void DirectionPressed(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry mySender = (WindowEntry)sender;
            mySender.Checked = mySender.Checked ? false : true;

            switch (g_EditorStats.GET.CurrentSelectedObject.GetMyMotorType())
            {
                case PhysicsObjects.MotorType.Pin:
                    g_EditorStats.GET.CurrentSelectedObject.Pin.Motor_Direction = mySender.Checked;
                    break;
                case PhysicsObjects.MotorType.FixedPin:
                    g_EditorStats.GET.CurrentSelectedObject.FixedPin.Motor_Direction = mySender.Checked;
                    break;
                case PhysicsObjects.MotorType.Spin:
                    g_EditorStats.GET.CurrentSelectedObject.UnfixedMotor.Motor_Direction = mySender.Checked;
                    break;
                case PhysicsObjects.MotorType.None:
                    throw new Exception("Bad Motor");
                default:
                    break;
            }
        }


        /// <summary>
        /// Writes the slider's current NumberValue to the motor's torque without changing the
        /// value, so the displayed torque is re-applied as it stands.
        /// </summary>
        private void TorquePressed(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry mySender = (WindowEntry)sender;

            switch (g_EditorStats.GET.CurrentSelectedObject.GetMyMotorType())
            {
                case PhysicsObjects.MotorType.Pin:
                    g_EditorStats.GET.CurrentSelectedObject.Pin.Motor_MaxTorque = mySender.NumberValue;
                    break;
                case PhysicsObjects.MotorType.FixedPin:
                    g_EditorStats.GET.CurrentSelectedObject.FixedPin.Motor_MaxTorque = mySender.NumberValue;

                    break;
                case PhysicsObjects.MotorType.Spin:
                    g_EditorStats.GET.CurrentSelectedObject.UnfixedMotor.MaxMotorTorque = mySender.NumberValue;
                    break;
                case PhysicsObjects.MotorType.None:
                    throw new Exception("Bad Motor");
                default:
                    break;
            }
        }

        /// <summary>
        /// Re-applies the displayed speed in the same way. For Spin motors, the value goes to
        /// TargetMotorSpeed rather than to Top_Motor_Speed.
        /// </summary>
        private void MaxSpeedPressed(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry mySender = (WindowEntry)sender;

            switch (g_EditorStats.GET.CurrentSelectedObject.GetMyMotorType())
            {
                case PhysicsObjects.MotorType.Pin:
                    g_EditorStats.GET.CurrentSelectedObject.Pin.Top_Motor_Speed = mySender.NumberValue;

                    break;
                case PhysicsObjects.MotorType.FixedPin:
                    g_EditorStats.GET.CurrentSelectedObject.FixedPin.Top_Motor_Speed = mySender.NumberValue;
                    break;
                case PhysicsObjects.MotorType.Spin:
                    g_EditorStats.GET.CurrentSelectedObject.UnfixedMotor.TargetMotorSpeed = mySender.NumberValue;
                    break;
                case PhysicsObjects.MotorType.None:
                    throw new Exception("Bad Motor");
                default:
                    break;
            }
        }


        /// <summary>
        /// Steps the torque slider down by 10 and then stores the stepped value. For example, the
        /// default 500 becomes 490 on both the slider and the motor.
        /// </summary>
        private void TorqueLeft(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry mySender = (WindowEntry)sender;

            // The step is applied before the switch, so the motor always receives the
            // already-stepped value. Any limit on NumberValue is left to WindowEntry.
            mySender.NumberValue -= 10;

            switch (g_EditorStats.GET.CurrentSelectedObject.GetMyMotorType())
            {
                case PhysicsObjects.MotorType.Pin:
                    g_EditorStats.GET.CurrentSelectedObject.Pin.Motor_MaxTorque = mySender.NumberValue;
                    break;
                case PhysicsObjects.MotorType.FixedPin:
                    g_EditorStats.GET.CurrentSelectedObject.FixedPin.Motor_MaxTorque = mySender.NumberValue;
                    break;
                case PhysicsObjects.MotorType.Spin:
                    g_EditorStats.GET.CurrentSelectedObject.UnfixedMotor.MaxMotorTorque = mySender.NumberValue;
                    break;
                case PhysicsObjects.MotorType.None:
                    throw new Exception("Bad Motor");
                default:
                    break;
            }
        }
        /// <summary>
        /// Steps the speed slider down by 1 and then writes it to the motor. For example, 5 becomes
        /// 4, stored in Top_Motor_Speed for pin motors and in TargetMotorSpeed for Spin motors.
        /// </summary>
        private void MaxSpeedLeft(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry mySender = (WindowEntry)sender;

            mySender.NumberValue -= 1;

            switch (g_EditorStats.GET.CurrentSelectedObject.GetMyMotorType())
            {
                case PhysicsObjects.MotorType.Pin:
                    g_EditorStats.GET.CurrentSelectedObject.Pin.Top_Motor_Speed = mySender.NumberValue;
                    break;
                case PhysicsObjects.MotorType.FixedPin:
                    g_EditorStats.GET.CurrentSelectedObject.FixedPin.Top_Motor_Speed = mySender.NumberValue;
                    break;
                case PhysicsObjects.MotorType.Spin:
                    g_EditorStats.GET.CurrentSelectedObject.UnfixedMotor.TargetMotorSpeed = mySender.NumberValue;
                    break;
                case PhysicsObjects.MotorType.None:
                    throw new Exception("Bad Motor");
                default:
                    break;
            }
        }

        /// <summary>
        /// Mirrors TorqueLeft with a step of plus 10. For example, 500 becomes 510 before it is
        /// written to Motor_MaxTorque or MaxMotorTorque.
        /// </summary>
        private void TorqueRight(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry mySender = (WindowEntry)sender;

            mySender.NumberValue += 10;

            switch (g_EditorStats.GET.CurrentSelectedObject.GetMyMotorType())
            {
                case PhysicsObjects.MotorType.Pin:
                    g_EditorStats.GET.CurrentSelectedObject.Pin.Motor_MaxTorque = mySender.NumberValue;
                    break;
                case PhysicsObjects.MotorType.FixedPin:
                    g_EditorStats.GET.CurrentSelectedObject.FixedPin.Motor_MaxTorque = mySender.NumberValue;
                    break;
                case PhysicsObjects.MotorType.Spin:
                    g_EditorStats.GET.CurrentSelectedObject.UnfixedMotor.MaxMotorTorque = mySender.NumberValue;
                    break;
                case PhysicsObjects.MotorType.None:
                    throw new Exception("Bad Motor");
                default:
                    break;
            }
        }
        /// <summary>
        /// Mirrors MaxSpeedLeft with a step of plus 1. For example, 5 becomes 6 before it is stored
        /// in the speed member that matches the current motor type.
        /// </summary>
        private void MaxSpeedRight(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry mySender = (WindowEntry)sender;

            mySender.NumberValue += 1;

            switch (g_EditorStats.GET.CurrentSelectedObject.GetMyMotorType())
            {
                case PhysicsObjects.MotorType.Pin:
                    g_EditorStats.GET.CurrentSelectedObject.Pin.Top_Motor_Speed = mySender.NumberValue;
                    break;
                case PhysicsObjects.MotorType.FixedPin:
                    g_EditorStats.GET.CurrentSelectedObject.FixedPin.Top_Motor_Speed = mySender.NumberValue;
                    break;
                case PhysicsObjects.MotorType.Spin:
                    g_EditorStats.GET.CurrentSelectedObject.UnfixedMotor.TargetMotorSpeed = mySender.NumberValue;
                    break;
                case PhysicsObjects.MotorType.None:
                    throw new Exception("Bad Motor");
                default:
                    break;
            }
        }

        /// <summary>
        /// Adds nothing of its own and passes the focus and cover flags through to MenuWindow.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherWindowHasFocus, bool coveredByOtherWindow)
        {
            base.Update(gameTime, otherWindowHasFocus, coveredByOtherWindow);
        }

        /// <summary>
        /// Drawing is handled entirely by MenuWindow.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }
    }
}
