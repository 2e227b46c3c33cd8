/*
 * Turns one input on gamepad 0 into a control value of zero or more, which other objects read
 * through ControllerValue. Update reads the button, trigger or stick axis chosen by TriggerButton
 * and stores it through the ControllerValue setter, so the previous reading moves into
 * LastControlValue. It then clamps negative readings to zero. ControlDirection only flips the sign
 * when the value is read. Update should run once per frame before anything reads the value, so
 * LastControlValue holds the previous frame's reading.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using StackIt.Code;

namespace PhysicsObjects.Components
{
    public class ControllerObject
    {
        public ControllerObjectDirection ControlDirection;
        public ControllerObjectMode ControlMode;
        public ControllerObjectType ControlType;
        /// <summary>
        /// Raw reading, zero or above after each Update. Its sign is applied only on read.
        /// </summary>
        private float ControlValue;

        /// <summary>
        /// The value ControlValue held before the latest set. Callers compare it with zero to
        /// detect a fresh press.
        /// </summary>
        public float LastControlValue = 0;

        public float ControllerValue
        {
            get
            {
                // Example: a stored 0.6 reads as 0.6 for Positive and as -0.6 for any other
                // direction.
                if (ControlDirection == ControllerObjectDirection.Positive)
                {
                    return ControlValue;
                }
                else
                {
                    return -ControlValue;
                }
            }
            set
            {
                // Every set shifts the old raw value into LastControlValue, so setting it twice in
                // one frame loses the earlier reading.
                LastControlValue = ControlValue;
                ControlValue = value;
            }
        }

        public SmoothButton TriggerButton;



        public ControllerObject()
        {


        }

        public ControllerObject(SmoothButton in_Button, ControllerObjectMode in_Mode, ControllerObjectDirection in_Direction, ControllerObjectType in_Type)
        {   
            ControlValue = 0;


            TriggerButton = in_Button;
            ControlMode = in_Mode;
            ControlDirection = in_Direction;
            ControlType = in_Type;
        }

        public ControllerObject Clone()
        {
            // Only the configuration is copied. The clone starts with ControlValue and
            // LastControlValue both at zero.
            return new ControllerObject(TriggerButton, ControlMode, ControlDirection, ControlType);
        }

        public void Update()
        {
            // Face buttons and bumpers give 1 or 0, and triggers give how far they are pulled.
            // Stick directions give the axis value, negated for Down and Left so that pushing that
            // way gives a positive number. A TriggerButton with no case here leaves the values
            // unchanged.
            switch (TriggerButton)
            {
                case SmoothButton.A_Button:
                    ControllerValue = g_Controller.GET.GamePadStates[0].Buttons.A == ButtonState.Pressed ? 1 : 0;
                    break;
                case SmoothButton.B_Button:
                    ControllerValue = g_Controller.GET.GamePadStates[0].Buttons.B == ButtonState.Pressed ? 1 : 0;
                    break;
                case SmoothButton.X_Button:
                    ControllerValue = g_Controller.GET.GamePadStates[0].Buttons.X == ButtonState.Pressed ? 1 : 0;
                    break;
                case SmoothButton.Y_Button:
                    ControllerValue = g_Controller.GET.GamePadStates[0].Buttons.Y == ButtonState.Pressed ? 1 : 0;
                    break;
                case SmoothButton.Left_Bumper:
                    ControllerValue = g_Controller.GET.GamePadStates[0].Buttons.LeftShoulder == ButtonState.Pressed ? 1 : 0;
                    break;
                case SmoothButton.Right_Bumper:
                    ControllerValue = g_Controller.GET.GamePadStates[0].Buttons.RightShoulder == ButtonState.Pressed ? 1 : 0;
                    break;
                case SmoothButton.Left_Trigger:
                    ControllerValue = g_Controller.GET.GamePadStates[0].Triggers.Left;
                    break;
                case SmoothButton.Right_Trigger:
                    ControllerValue = g_Controller.GET.GamePadStates[0].Triggers.Right;
                    break;
                case SmoothButton.Left_Stick_Up:
                    ControllerValue = g_Controller.GET.GamePadStates[0].ThumbSticks.Left.Y;
                    break;
                case SmoothButton.Left_Stick_Right:
                    ControllerValue = g_Controller.GET.GamePadStates[0].ThumbSticks.Left.X;
                    break;
                case SmoothButton.Left_Stick_Down:
                    ControllerValue = -g_Controller.GET.GamePadStates[0].ThumbSticks.Left.Y;
                    break;
                case SmoothButton.Left_Stick_Left:
                    ControllerValue = -g_Controller.GET.GamePadStates[0].ThumbSticks.Left.X;
                    break;
                case SmoothButton.Right_Stick_Up:
                    ControllerValue = g_Controller.GET.GamePadStates[0].ThumbSticks.Right.Y;
                    break;
                case SmoothButton.Right_Stick_Right:
                    ControllerValue = g_Controller.GET.GamePadStates[0].ThumbSticks.Right.X;
                    break;
                case SmoothButton.Right_Stick_Down:
                    ControllerValue = -g_Controller.GET.GamePadStates[0].ThumbSticks.Right.Y;
                    break;
                case SmoothButton.Right_Stick_Left:
                    ControllerValue = -g_Controller.GET.GamePadStates[0].ThumbSticks.Right.X;
                    break;
            }

            // Example: the left stick pushed left gives X = -0.8, so Left_Stick_Right stores 0
            // while Left_Stick_Left stores 0.8. The clamp writes the field directly, so
            // LastControlValue is not disturbed.
            if (ControlValue < 0)
            {
                ControlValue = 0;
            }
        }

        public void Render()
        {

        }
    }


}
