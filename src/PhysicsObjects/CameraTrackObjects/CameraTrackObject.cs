/*
 * Holds a position with a scale and strength, plus a debug circle brush. The full constructor and
 * Clone each build a new brush and load it on the graphics device of g_Camera.GET, so that camera
 * must be set up before either is called. The parameterless constructor leaves DebugBrush null.
 */
using Library;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using RalriDor.SimpleSamplesXNA.RenderingSystem;

using CyviRex.Phys.Collisions;
using CastleCrushers.Cameras;
using Tutorials.Source;

namespace PhysicsObjects.CameraTrackObjects
{
    public class CameraTrackObject
    {
        public PolygonBrush DebugBrush;

        public Vector2 Position;
        public float Scale;
        public float Strength;

        public CameraTrackObject()
        {
        }

        public CameraTrackObject(Vector2 in_Pos, float in_Scale, float in_Strength)
        {
            Position = in_Pos;
            Scale = in_Scale;
            Strength = in_Strength;
            DebugBrush = new PolygonBrush(Vertices.CreateCircle(32f, 8), new Color(0f, 1f, 0f, 0.4f), new Color(0f, 0f, 0f, 0.5f), 1f, 0.5f, TextureType.MaxTypes);
            DebugBrush.Load(g_Camera.GET.Graphics.GraphicsDevice);
        }

        public static void Clone(ref CameraTrackObject in_Object, out CameraTrackObject out_Object)
        {
            out_Object = new CameraTrackObject();
            out_Object.Position = in_Object.Position;
            out_Object.Scale = in_Object.Scale;
            out_Object.Strength = in_Object.Strength;
            // Builds a new brush from the source brush's properties instead of sharing it, and
            // needs in_Object.DebugBrush to be set, which the parameterless constructor does not
            // do.
            out_Object.DebugBrush = new PolygonBrush(in_Object.DebugBrush.Vertices, in_Object.DebugBrush.Color, in_Object.DebugBrush.BorderColor, in_Object.DebugBrush.BorderThickness, in_Object.DebugBrush.Layer, TextureType.MaxTypes);
            out_Object.DebugBrush.Load(g_Camera.GET.Graphics.GraphicsDevice);
        }

        /// <summary>
        /// Only replaces Position; in_GameTime is not read.
        /// </summary>
        public void Update(GameTime in_GameTime, Vector2 in_Pos)
        {
            Position = in_Pos;
        }

        public void Render()
        {
        }
    }
}
