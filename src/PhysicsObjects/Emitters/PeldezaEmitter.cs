/*
 * Holds particle emission settings for an object: offset, speed, particle type, size and colour,
 * plus SpawnMulti, a spawn multiplier derived from the object's area. SetObjectSize puts the area
 * into a size step from 1 to 6 and multiplies that step by the wanted amount, capping the result
 * at 20. Clone copies the computed values instead of recalculating them.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CastleCrushers.Source;

namespace PhysicsObjects.Emitters
{
    public class PeldezaEmitter
    {
        public Vector2 Offset = new Vector2(0, 0);
        public float Speed = 1;
        public ParticleType Type = new ParticleType();
        private float AmountWanted = 1;
        public float Size = 1;
        public Color Color = new Color();
        private float ObjectSize = 1;

        public float SpawnMulti = 1;

        public PeldezaEmitter()
        {

        }


        public PeldezaEmitter(ParticleType in_Type, Vector2 in_Offset, Color in_Color)
        {
            Type = in_Type;
            Offset = in_Offset;
            Color = in_Color;

            // This overload always throws after setting its fields, so only the six-argument
            // constructor produces a usable emitter.
            throw new NotImplementedException("Cannot make emmiters of this complexity until Physics Lab 2");
        }

        public PeldezaEmitter(ParticleType in_Type, Vector2 in_Offset, float in_Amount, float in_Size,  Color in_Color, float in_ObjectArea)
        {
            Type = in_Type;
            Size = in_Size;
            Offset = in_Offset;
            AmountWanted = in_Amount;
            // AmountWanted must already be set, because SetObjectSize multiplies by it.
            SetObjectSize(in_ObjectArea);
            Color = in_Color;
        }


        public void SetObjectSize(float in_ObjectArea)
        {
            // Example: an area of 1600 falls in the under-2500 band and gives 2.5; with
            // AmountWanted 4, SpawnMulti is 10. An area of 10,000,000 or more matches no band and
            // keeps the previous ObjectSize.
            if (in_ObjectArea <= 100) 
            {
                ObjectSize = 1;
            } else if (in_ObjectArea < 300)
            {
                ObjectSize = 1.5f;
            } else if (in_ObjectArea < 900)
            {
                ObjectSize = 2;
            } else if (in_ObjectArea < 2500)
            {
                ObjectSize = 2.5f;
            } else if (in_ObjectArea < 10000)
            {
                ObjectSize = 3f;
            } else if (in_ObjectArea < 25000)
            {
                ObjectSize = 3.5f;
            } else if (in_ObjectArea < 100000)
            {
                ObjectSize = 4;
            } else if (in_ObjectArea < 250000)
            {
                ObjectSize = 4.5f;
            } else if (in_ObjectArea < 1000000)
            {
                ObjectSize = 5f;
            } else if (in_ObjectArea < 2500000)
            {
                ObjectSize = 5.5f;
            } else if (in_ObjectArea < 10000000)
            {
                ObjectSize = 6f;
            }


            SpawnMulti = ObjectSize * AmountWanted;

            // Example: an area of 5,000,000 gives 6, and an amount of 5 would make 30, which is
            // stored as 20.
            if (SpawnMulti > 20)
                SpawnMulti = 20;
        }

        public PeldezaEmitter Clone()
        {
            // ObjectSize and SpawnMulti are copied directly, so the clone matches even though
            // SetObjectSize is not called.
            return new PeldezaEmitter() {AmountWanted = this.AmountWanted, Offset = this.Offset, Speed = this.Speed, Type = this.Type, Color = this.Color, Size = this.Size, ObjectSize = this.ObjectSize, SpawnMulti= this.SpawnMulti} ;
        }
    }
}
