/*
 * Provides one shared set of game math helpers: random draws, angle wrapping and turning in
 * radians and degrees, angle-to-offset vectors, position wrapping, ratio normalising, stepwise
 * tweening and distances. Callers reach everything through the static GET property. Every random
 * method draws from the single public GameRandom generator, so replacing it or calling MathStartup
 * changes the sequence all of them see. The turning and tween helpers take their moving value by
 * ref, and each call moves it one bounded step, so repeated calls approach the target.
 */
using System;
using Microsoft.Xna.Framework;

namespace Library.Helper
{
    public class PeldezaMath
    {
        //Fields.
        public System.Random GameRandom;
        /// <summary>
        /// Built once during type initialisation, before GET first returns it.
        /// </summary>
        private static readonly PeldezaMath instance = new PeldezaMath();
        //Getter properties.
        public static PeldezaMath GET
        {
            get
            {     
                return instance;               
            }
        }

        /// <summary>
        /// Private, so the instance handed out by GET is the only one.
        /// </summary>
        private PeldezaMath()
        {
            GameRandom = new Random();
        }

        /// <summary>
        /// Replaces the generator with a new unseeded one, so later draws do not continue the
        /// earlier sequence.
        /// </summary>
        public void MathStartup()
        {
            GameRandom = new Random();
        }

        /// <summary>
        /// NextDouble gives [0,1), which is scaled by the width and shifted, so the result lies in
        /// [min,max). For min 2, max 6 and a draw of 0.5 the result is 4.
        /// </summary>
        public float GetRandomFloat(float min, float max)
        {
            return (float)GameRandom.NextDouble() * (max - min) + min;
        }

        #region RandomMethods

        /// <summary>
        /// Scratch fields for GetRandomFloatLarge. They live on the shared instance, so every
        /// caller of GET writes the same ones.
        /// </summary>
        float GetRandomFloatRetVal;
        float mintempVar2;
        long NumberMax;
        float NumberMax2;
        long NumberMin;
        float NumberMin2;      

        /// <summary>
        /// Truncates both bounds to whole numbers, multiplies them by 1024 with a shift of 10,
        /// picks an integer with Next (upper bound excluded), then scales back by 1/1024. For min
        /// 2.7 and max 5 that gives 2048 and 5120, and a draw of 3000 returns about 2.93. Results
        /// lie in [2,5) in steps of 1/1024.
        /// </summary>
        public float GetRandomFloatLarge(float min, float max)
        {
            this.NumberMin =(long) min;
            this.NumberMax =(long) max;
            this.NumberMin <<= 10;
            this.NumberMax <<= 10;
            this.GetRandomFloatRetVal = GameRandom.Next((int)this.NumberMin, (int)this.NumberMax);
            return this.GetRandomFloatRetVal * 0.0009765625f;
        }

        public float GetRandomFloatBiasedToMiddle(float min, float max)
        {
            float meanMarker;
            float lowInterMarker;
            float highInterMarker;
            float result;

            meanMarker = (min + max) / 2;

            lowInterMarker = (min + meanMarker) / 2;
            highInterMarker = (max + meanMarker) / 2;

            // The returned value is this uniform draw; nothing after it changes the result.
            result = GetRandomFloat(min, max);

            if (result > highInterMarker)
            {

            }
            return result;
        }

        /// <summary>
        /// Biases toward the middle by mixing two uniform ranges: the full range and a narrower
        /// band centred on the mean.
        /// </summary>
        public float GetRandomFloatBiasedToMiddleMark2(float min, float max)
        {
            float result = 0;

            float meanMarker = (min + max) / 2;

            float lowInterMarker = (min + meanMarker) / 2;
            float highInterMarker = (max + meanMarker) / 2;

            // interHalfRange is a quarter of the width, and interHalfRange/0.6 is trimmed from
            // both ends. For min 0 and max 12: mean 6, low marker 3, interHalfRange 3, trim 5, so
            // the narrow band is [5,7).
            float interHalfRange = meanMarker - lowInterMarker;

            // Next(1,4) yields 1, 2 or 3 with equal chance. One draw in three uses the full range
            // and two in three use the narrow band.
            switch (GameRandom.Next(1, 4))
            {
                case 1:
                    result = GetRandomFloat(min, max);
                    break;
                case 2:
                    result = GetRandomFloat(min + (interHalfRange / 0.6f), max - (interHalfRange / 0.6f));
                    break;
                case 3:
                    result = GetRandomFloat(min + (interHalfRange / 0.6f), max - (interHalfRange / 0.6f));
                    break;
                case 4:
                    result = GetRandomFloat(min + (interHalfRange / 0.6f), max - (interHalfRange / 0.6f));
                    break;
            }

            return result;
        }//End func.

        #endregion

        #region AngleStuffRadians

        /// <summary>
        /// Adds or subtracts whole turns until the angle lies in [0, 2π]; exactly 2π is kept. For
        /// example, -1 becomes about 5.28. The loop count grows with the angle's size.
        /// </summary>
        public void WrapAngleRadians(ref float angleRadians)
        {
            while (angleRadians < 0)
                angleRadians += ((float)Math.PI * 2);
            while (angleRadians > (float)Math.PI * 2)
                angleRadians -= ((float)Math.PI * 2);                 
        }

        /// <summary>
        /// Atan2 returns (-π, π]. Angle 0 points along +X and grows toward +Y.
        /// </summary>
        public float AngleFromVectorRadians(Vector2 Vector)
        {
            return (float)Math.Atan2(Vector.Y, Vector.X);
        }

        /// <summary>
        /// The desired angle is passed by value, so wrapping it is local. The current angle is
        /// written back wrapped and stepped, and it may land just outside [0, 2π] until the next
        /// call wraps it again.
        /// </summary>
        public void ChangeDirectionRadians(ref float in_CurrentAngle, float in_DesiredAngle, float in_TurnSpeed)
        {
            float Threshold = in_TurnSpeed;
            float TurnSpeed2 = in_TurnSpeed / 4;
            float TurnSpeed4 = in_TurnSpeed / 4;

            float Threshold4 = MathHelper.ToDegrees(Threshold);

            WrapAngleRadians(ref in_DesiredAngle);
            WrapAngleRadians(ref in_CurrentAngle);
           
            // Farther than one turn speed from the target, the angle steps by the full speed.
            // Between a quarter and a full speed away, it steps by a quarter. Within a quarter
            // speed it is left alone, so it settles near the target rather than exactly on it.
            if(in_CurrentAngle <= in_DesiredAngle - Threshold || in_CurrentAngle >= in_DesiredAngle + Threshold)
            {             
                float angleDifference = 0;
                angleDifference = in_CurrentAngle - in_DesiredAngle;

                if(Math.Abs(angleDifference) < Threshold)
                {
                    in_CurrentAngle = in_DesiredAngle;
                }

                if (angleDifference > Math.PI)
                {
                    angleDifference += (float)Math.PI * 2;
                }
                else if (angleDifference < -Math.PI)
                {
                    angleDifference -= (float)Math.PI * 2;
                }
                // A positive difference below π means current is ahead of desired, so it
                // decreases. π or more means the shorter way crosses the wrap point, so it
                // increases; negative differences are mirrored. Example: current 0.1, desired 6.2
                // gives a difference of -6.1, which is below -π, so current decreases past 0 and
                // wraps toward 6.2 on the next call.
                if (angleDifference > 0)
                {
                    if (angleDifference < Math.PI)
                    {
                        in_CurrentAngle -= in_TurnSpeed;
                    }
                    else
                    {
                        in_CurrentAngle += in_TurnSpeed;
                    }
                }
                else
                {
                    if (angleDifference > -Math.PI)
                    {
                        in_CurrentAngle += in_TurnSpeed;
                    }
                    else
                    {
                        in_CurrentAngle -= in_TurnSpeed;
                    }
                }
            }
            else if (in_CurrentAngle <= in_DesiredAngle - TurnSpeed4 || in_CurrentAngle >= in_DesiredAngle + TurnSpeed4)
            {
                float angleDifference = 0;


                angleDifference = in_CurrentAngle - in_DesiredAngle;

                if (Math.Abs(angleDifference) < TurnSpeed4)
                {
                    in_CurrentAngle = in_DesiredAngle;
                }

                if (angleDifference > Math.PI)
                {
                    angleDifference += (float)Math.PI * 2;
                }
                else if (angleDifference < -Math.PI)
                {
                    angleDifference -= (float)Math.PI * 2;
                }
                if (angleDifference > 0)
                {
                    if (angleDifference < Math.PI)
                    {
                        in_CurrentAngle -= TurnSpeed4;
                    }
                    else
                    {
                        in_CurrentAngle += TurnSpeed4;
                    }
                }
                else
                {
                    if (angleDifference > -Math.PI)
                    {
                        in_CurrentAngle += TurnSpeed4;
                    }
                    else
                    {
                        in_CurrentAngle -= TurnSpeed4;
                    }
                }
            }
        }

        /// <summary>
        /// X = -sin and Y = cos, so angle 0 gives (0,1) and π/2 gives (-1,0). This differs from the
        /// Atan2 convention in AngleFromVectorRadians, where 0 points along +X.
        /// </summary>
        public Vector2 GetOffset(float in_AngleRadians, float in_Speed)
        {
            Vector2 vOffset = Vector2.Zero;

            vOffset.X = -(float)Math.Sin(in_AngleRadians);
            vOffset.Y = (float)Math.Cos(in_AngleRadians);

            // The vector already has length 1 here, so the result has length equal to the absolute
            // speed.
            vOffset.Normalize();

            return vOffset * in_Speed;
        }

        /// <summary>
        /// Angle of the direction from my position to the other, in Atan2's range. Equal positions
        /// give 0.
        /// </summary>
        public float AngleRadianReleventTo(Vector2 in_MyPosition, Vector2 in_otherPosition)
        {

            in_otherPosition = in_otherPosition - in_MyPosition;
            float tempAngle = (float)Math.Atan2(in_otherPosition.Y, in_otherPosition.X);

            return tempAngle;

        }

        /// <summary>
        /// Point is a struct, so the edits below change only the local copy and the caller's point
        /// is untouched.
        /// </summary>
        public float AngleRadianReleventTo(Point in_MyPosition, Point in_otherPosition)
        {

            in_otherPosition.X = in_otherPosition.X - in_MyPosition.X;

            in_otherPosition.Y = in_otherPosition.Y - in_MyPosition.Y;

            float tempAngle = (float)Math.Atan2(in_otherPosition.Y, in_otherPosition.X);

            return tempAngle;

        }
        #endregion

        #region AngleStuffDegree

        /// <summary>
        /// Converts to radians and reuses GetOffset's convention, so 0 degrees gives (0, speed).
        /// </summary>
        public Vector2 GetOffsetDegrees(float in_AngleDegrees, float in_Speed)
        {
            float tempHolder = MathHelper.ToRadians(in_AngleDegrees);

            return GetOffset(tempHolder, in_Speed);
        }

        /// <summary>
        /// Results lie in [0,360). An input of 0 is lifted to 360 and then brought back to 0; -30
        /// becomes 330, and 720 becomes 0.
        /// </summary>
        public void WrapAngleDegrees(ref float angleDegrees)
        {
            while (angleDegrees <= 0)
                angleDegrees += 360;
            while (angleDegrees >= 360)
                angleDegrees -= 360;
        }

        /// <summary>
        /// Same as the radian version, in degrees, with range (-180,180].
        /// </summary>
        public float AngleFromVectorDegrees(Vector2 Vector)
        {
            float val = MathHelper.ToDegrees((float)Math.Atan2(Vector.Y, Vector.X));
            return val;
        }

        /// <summary>
        /// Only the desired angle is wrapped; current is compared as given, so it must already be
        /// in the same 0–360 range for the direction tests to hold. Each step is the full turn
        /// speed with no snapping, so the angle can pass the target by up to one step.
        /// </summary>
        public void ChangeDirectionDegrees(ref float in_CurrentAngle, float in_DesiredAngle, float in_TurnSpeed)
        {
            // Dead zone of 0.05 radians, about 2.86 degrees, inside which the angle does not
            // change.
            float threshold1 = MathHelper.ToDegrees(0.05f);

            WrapAngleDegrees(ref in_DesiredAngle);

            if (in_CurrentAngle <= in_DesiredAngle - threshold1 || in_CurrentAngle >= in_DesiredAngle + threshold1)
            {
                float angleDifference = 0;
                angleDifference = in_CurrentAngle - in_DesiredAngle;
                // Examples: current 90, desired 30 gives a difference of 60, so current decreases.
                // Current 10, desired 300 gives -290, which is below -180, so current also
                // decreases and crosses 0.
                if (angleDifference > 0)
                {
                    if (angleDifference < 180)
                    {
                        in_CurrentAngle -= in_TurnSpeed;
                    }
                    else
                    {
                        in_CurrentAngle += in_TurnSpeed;
                    }
                }
                else
                {
                    if (angleDifference > -180)
                    {
                        in_CurrentAngle += in_TurnSpeed;
                    }
                    else
                    {
                        in_CurrentAngle -= in_TurnSpeed;
                    }
                }
            }

        }


        /// <summary>
        /// Same as the radian overload, converted to degrees in (-180,180].
        /// </summary>
        public float AngleDegreeReleventTo(Vector2 in_MyPosition, Vector2 in_OtherPosition)
        {
            in_OtherPosition = in_OtherPosition - in_MyPosition;
            float tempAngle = (float)Math.Atan2(in_OtherPosition.Y, in_OtherPosition.X);

            tempAngle = MathHelper.ToDegrees(tempAngle);

            return tempAngle;
        }

        #endregion

        #region WrapPosition

        /// <summary>
        /// Shifts each axis by at most one boundary width, so a position more than one width
        /// outside stays outside. X of -5 with width 800 becomes 795; exactly 0 or the width itself
        /// is kept.
        /// </summary>
        public void WrapPosition(ref Vector2 Position, Vector2 levelBoundry)
        {
            if(Position.X < 0f)
            {
                Position.X = levelBoundry.X + Position.X;
            }
            else if(Position.X > levelBoundry.X)
            {
                Position.X = Position.X - levelBoundry.X;
            }

            if(Position.Y < 0)
            {
                Position.Y = levelBoundry.Y + Position.Y;
            }
            else if(Position.Y > levelBoundry.Y)
            {
                Position.Y = Position.Y - levelBoundry.Y;
            }

        }

        #endregion

        #region VectorStuff

        /// <summary>
        /// Ratio of the value to the max, written back through ref. A zero max or a zero value
        /// yields 1 instead of dividing. For example, 50 of 200 gives 0.25.
        /// </summary>
        public void PercentMultiplier(float in_MaxValue, ref float in_ToNormalise)
        {
            if (in_MaxValue == 0 || in_ToNormalise == 0)
            {
                in_ToNormalise = 1;
            }
            else
            {
                in_ToNormalise = in_ToNormalise / in_MaxValue;
            }
        }

        /// <summary>
        /// Same rule as the ref overload; the parameter is a local copy, and the ratio is returned.
        /// </summary>
        public float PercentMultiplier(float in_MaxValue, float in_ToNormalise)
        {
            if (in_MaxValue == 0 || in_ToNormalise == 0)
            {
                in_ToNormalise = 1;
            }
            else
            {
                in_ToNormalise = in_ToNormalise / in_MaxValue;
            }
            return in_ToNormalise;
        }

        /// <summary>
        /// Like PercentMultiplier, then clamps ratios above 1, so 300 of 200 gives 1. Negative
        /// ratios pass through.
        /// </summary>
        public void PercentMultiplierCapped(float in_MaxValue, ref float in_ToNormalise)
        {
            if (in_MaxValue == 0 || in_ToNormalise == 0)
            {
                in_ToNormalise = 1;
            }
            else
            {
                in_ToNormalise = in_ToNormalise / in_MaxValue;
            }

            if (in_ToNormalise > 1)
            {
                in_ToNormalise = 1;
            }

        }

        /// <summary>
        /// Gives the same result as the ref overload, returned instead of written back.
        /// </summary>
        public float PercentMultiplierCapped(float in_MaxValue, float in_ToNormalise)
        {
            if (in_MaxValue == 0 || in_ToNormalise == 0)
            {
                in_ToNormalise = 1;
            }
            else
            {
                in_ToNormalise = in_ToNormalise / in_MaxValue;

                if (in_ToNormalise > 1)
                {
                    in_ToNormalise = 1;
                }
            }

            return in_ToNormalise;
        }

        #endregion

        #region 

        /// <summary>
        /// Moves by the amount and clamps at the target, so it never passes it. For example, 10
        /// toward 3 by 5 gives 5, then 3. An equal value is left unchanged.
        /// </summary>
        public void TweenTowards(ref float in_FromValue, float in_TargetValue, float in_Amount)
        {
            if (in_FromValue > in_TargetValue)
            {
                in_FromValue -= in_Amount;
                if (in_FromValue < in_TargetValue)
                {
                    in_FromValue = in_TargetValue;
                }
            }
            else if (in_FromValue < in_TargetValue)
            {
                in_FromValue += in_Amount;

                if (in_FromValue > in_TargetValue)
                {
                    in_FromValue = in_TargetValue;
                }
            }

        }

        /// <summary>
        /// The comparisons run in int arithmetic, so a result below 0 or above 255 is caught and
        /// set to the target instead of wrapping round. For example, 3 toward 0 by 5 tests -2 &lt;
        /// 0 and returns 0.
        /// </summary>
        public void TweenTowardsByte(ref byte in_FromValue, byte in_TargetValue, byte in_Amount)
        {
            if (in_FromValue > in_TargetValue)
            {
                if (in_FromValue - in_Amount < in_TargetValue)
                {
                    in_FromValue = in_TargetValue;
                }
                else
                {
                    in_FromValue -= in_Amount;
                }
            }
            else if (in_FromValue < in_TargetValue)
            {
                if (in_FromValue + in_Amount > in_TargetValue)
                {
                    in_FromValue = in_TargetValue;
                }
                else
                {
                    in_FromValue += in_Amount;
                }
            }
        }

        #endregion

        #region Other Math Stuff

        /// <summary>
        /// Squared distance skips the square root and orders pairs the same way, so compare it only
        /// with squared thresholds.
        /// </summary>
        public float GetComparitiveDistance(Vector2 in_LeftPos, Vector2 in_RightPos)
        {
            return Vector2.DistanceSquared(in_LeftPos, in_RightPos);
        }

        public float GetActualDistance(Vector2 in_LeftPos, Vector2 in_RightPos)
        {
            return Vector2.Distance(in_LeftPos, in_RightPos);
        }
        #endregion

        #region Some Useful Stuff

        /// <summary>
        /// Each component is uniform in [-1,1) and then scaled. The results fill a square rather
        /// than a circle, so lengths reach max·√2.
        /// </summary>
        public Vector2 GetRandomVector(float max)
        {
            Vector2 vRandom = Vector2.Zero;

            vRandom.X = ((float)GameRandom.NextDouble() * 2) - 1;
            vRandom.Y = ((float)GameRandom.NextDouble() * 2) - 1;

            return vRandom * max;
        }

        /// <summary>
        /// Redraws until the length is at least min. After 101 redraws it stops and returns the
        /// last draw, which may be shorter than min, for example when min exceeds max·√2. Note the
        /// argument order: max first, then min.
        /// </summary>
        public Vector2 GetRandomVector(float max, float min)
        {
            Vector2 vRandom = GetRandomVector(max);

            int safeguard = 0;
            while (vRandom.LengthSquared() < min * min)
            {
                safeguard += 1;
                vRandom = GetRandomVector(max);

                if (safeguard > 100)
                    break;
            }

            return vRandom;

        }

        /// <summary>
        /// A uniform draw in [0,360) degrees, converted to [0, 2π) radians.
        /// </summary>
        public float GetRandomAngleRadians()
        {
            return MathHelper.ToRadians((float)(GameRandom.NextDouble() * 360));
        }

        #endregion
    }
}
