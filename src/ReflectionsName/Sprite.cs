/*
 * Stores a sprite's position and the matching position of its reflection, keeping their X values
 * moving together.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using CastleCrushers.Source;
using Microsoft.Xna.Framework.Content;

namespace ReflectionsName
{
	// Represents a sprite which has an animated reflection under it
	public class Sprite
	{
		public Vector2 Position = new Vector2( 0, 300 );
		public Vector2 Origin;
		public Vector2 Reflection;		
		public float TargetPosition;
		public float TargetScale;
		
		float scale = 1;
		Texture2D texture;
		
		public Texture2D Texture {
			get { return texture; }
			set {
				texture = value;
				// Puts the origin at the left edge and halfway down the texture, with integer
				// halving, so a height of 101 gives 50.
				Origin = new Vector2( 0, (texture.Height / 2) );
			}
		}
		
		public float Scale
		{
			get { return scale; }
			set {
				scale = value;
				// Places the reflection one pixel below the scaled texture, so Y 300, height 100
				// and scale 0.5 give 351. This needs Texture set first and is not recomputed when
				// Position.Y changes later.
				Reflection.Y = Position.Y + ((texture.Height * scale) + 1);
			}
		}
		
		/// <summary>
		/// Leaves texture null, so Scale must not be set until Texture has been assigned.
		/// </summary>
		public Sprite() {
		}
		
		public Sprite(Texture2D texture) {
			Texture = texture;
		}
		
		public void Set( float x ) {
			Position.X = x;
			Reflection.X = x;
		}
		public void Move( float velocity ) {
			Position.X += velocity;
			Reflection.X += velocity;
		}
	}
}
