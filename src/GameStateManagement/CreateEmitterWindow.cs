/*
 * Runs an editor menu that configures a particle emitter for the currently selected editor object,
 * using a type button plus red, green, blue, alpha, amount and size sliders. Each slider's Left or
 * Right handler first nudges the entry's NumberValue, then copies the result into a private spawn
 * field. Every frame, Draw fires a preview burst from those same fields at the window's preview
 * position, shaped by a polygon set through SetupParticlePolygon. Finish hands the fields to
 * AddParticleEmitter and hides the window. ResetValues sets slider ranges and starting values and
 * keeps the spawn fields in step with what the sliders show.
 */
namespace GameStateManagement
{
	using System;
	using CastleCrushers.Source;
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Graphics;
	using ProjectMercury.Emitters;
	using CyviRex.Phys;
	using CyviRex.Phys.Collisions;

	internal class CreateEmitterWindow : MenuWindow
	{
		private static CreateEmitterWindow Instance;
		private readonly WindowEntry Amount;
		private readonly WindowEntry ColorA;
		private readonly WindowEntry ColorB;
		private readonly WindowEntry ColorG;
		private readonly WindowEntry ColorR;

		private readonly WindowEntry CreateParticleSystem;
		private readonly WindowEntry ParticleTypeButton;
		private readonly WindowEntry Size;
		private float AmountToSpawn = 1;
		private Color ColorToSpawn;
		/// <summary>
		/// Outline the preview particles are emitted from. The constructor seeds it with an 80 by
		/// 20 rectangle.
		/// </summary>
		private PolygonPointCollection PolygonForParticles;
		private float SizeToSpawn = 1;
		private ParticleType TypeToSpawn;
		public static CreateEmitterWindow GET
		{
			get { return Instance; }
		}

		public CreateEmitterWindow()
			: base("New Emitter")
		{
			Instance = this;
			this.MainCat = CollisionCategory.Cat2;


			this.MenuPos = new Vector2(-350, 0);
			// Starts three button heights above the origin: -(h/2*8) + h = -3h. The eight rows
			// therefore run from -3h for Type down to 4h for Finish.
			int Height = (int) -(g_Constants.GET.MenuButtonHeight/2f*8) + g_Constants.GET.MenuButtonHeight;


			this.ParticleTypeButton = new WindowEntry("Type", this, new Vector2(0, Height), EntryTypes.Button);
			Height += g_Constants.GET.MenuButtonHeight;
			this.ColorR = new WindowEntry("Red", this, new Vector2(0, Height), EntryTypes.Slider);
			Height += g_Constants.GET.MenuButtonHeight;
			this.ColorG = new WindowEntry("Green", this, new Vector2(0, Height), EntryTypes.Slider);
			Height += g_Constants.GET.MenuButtonHeight;
			this.ColorB = new WindowEntry("Blue", this, new Vector2(0, Height), EntryTypes.Slider);
			Height += g_Constants.GET.MenuButtonHeight;
			this.ColorA = new WindowEntry("Alpha", this, new Vector2(0, Height), EntryTypes.Slider);
			Height += g_Constants.GET.MenuButtonHeight;
			this.Amount = new WindowEntry("Amount", this, new Vector2(0, Height), EntryTypes.Slider);
			Height += g_Constants.GET.MenuButtonHeight;
			this.Size = new WindowEntry("Size", this, new Vector2(0, Height), EntryTypes.Slider);
			Height += g_Constants.GET.MenuButtonHeight;
			this.CreateParticleSystem = new WindowEntry("Finish", this, new Vector2(0, Height), EntryTypes.Button);
			this.ParticleTypeButton.Selected += this.ParticleTypeButtonPressed;
			this.CreateParticleSystem.Selected += this.CreateParticleEmitter;
			this.Amount.Left += this.AmountLeft;
			this.Size.Left += this.SizeLeft;
			this.Amount.Right += this.AmountRight;
			this.Size.Right += this.SizeRight;
			this.ColorR.Left += this.ColorRLeft;
			this.ColorG.Left += this.ColorGLeft;
			this.ColorB.Left += this.ColorBLeft;
			this.ColorA.Left += this.ColorALeft;
			this.ColorR.Right += this.ColorRRight;
			this.ColorG.Right += this.ColorGRight;
			this.ColorB.Right += this.ColorBRight;
			this.ColorA.Right += this.ColorARight;

			this.MenuEntries.Add(this.ParticleTypeButton);
			this.MenuEntries.Add(this.ColorR);
			this.MenuEntries.Add(this.ColorG);
			this.MenuEntries.Add(this.ColorB);
			this.MenuEntries.Add(this.Amount);
			this.MenuEntries.Add(this.Size);
			this.MenuEntries.Add(this.CreateParticleSystem);

			this.SetupParticlePolygon(new Vertices(Vertices.CreateSimpleRectangle(80, 20)));
		}

		/// <summary>
		/// Reuses the existing collection by clearing it, creating it only on first use, and then
		/// copies every vertex across in order.
		/// </summary>
		public void SetupParticlePolygon(Vertices in_Verts)
		{
			if (this.PolygonForParticles == null)
			{
				this.PolygonForParticles = new PolygonPointCollection();
			}
			else
			{
				this.PolygonForParticles.Clear();
			}
			for (int i = 0; i < in_Verts.Count; i++)
			{
				this.PolygonForParticles.Add(in_Verts[i]);
			}
		}

		/// <summary>
		/// Besides resetting what each entry shows, this sets the slider limits and the default
		/// values entries use. It also writes the spawn fields directly, because the slider
		/// handlers only update those fields when a slider is nudged.
		/// </summary>
		public void ResetValues()
		{
			this.ParticleTypeButton.ResetData("Flames");
			this.ColorR.ResetData(128);
			this.ColorR.DefaultValue = 128;
			this.ColorG.ResetData(128);
			this.ColorG.DefaultValue = 128;
			this.ColorB.ResetData(128);
			this.ColorB.DefaultValue = 128;
			this.ColorA.ResetData(255);
			this.ColorA.DefaultValue = 128;
			this.Amount.ResetData(1f);
			this.Amount.DefaultValue = 1f;
			this.Size.ResetData(1f);
			this.Size.DefaultValue = 1f;

			ColorR.MaxNumberValue = 255;
			ColorG.MaxNumberValue = 255;
			ColorB.MaxNumberValue = 255;
			ColorA.MaxNumberValue = 255;
			Amount.MaxNumberValue = 2f;
			Size.MaxNumberValue = 2f;

			Amount.MinNumberValue = 1f;
			Size.MinNumberValue = 0.2f;

			// Must match the "Flames" text set above, since the type button finds its next value
			// from the displayed text.
			TypeToSpawn = ParticleType.FirePoly;
			ColorToSpawn = new Color(128, 128, 128, 255);
			SizeToSpawn = 1;
			AmountToSpawn = 1;
		}

		#region Update and Draw

		public override void Update(GameTime gameTime, bool otherWindowHasFocus, bool coveredByOtherWindow)
		{
			base.Update(gameTime, otherWindowHasFocus, coveredByOtherWindow);
		}


		public override void Draw(GameTime gameTime)
		{
			// Prints the current spawn colour to the console on every frame that draws.
			Console.WriteLine(ColorToSpawn.ToString());
			var rot = 0f;
			Vector2 PrePos = WindowManager.GET.GetPreviewRenderPos(g_Constants.GET.WindowPreviewObjectPosition);
			// The enum's integer value indexes the effect array. Amount, size, colour and polygon
			// are passed by reference straight from this window's fields.
			g_ParticleEmitters.GET.PolyParticleEffects[(int) TypeToSpawn].TriggerPoly(ref PrePos, ref rot, ref AmountToSpawn, ref SizeToSpawn, ref ColorToSpawn, ref PolygonForParticles);
			base.Draw(gameTime);
		}

		#endregion

		/// <summary>
		/// Cycles the type in a fixed ring: Flames, Sparks, Bubbles, Snow, Hearts, Gas, Darkness,
		/// Leaves, Smoke, then back to Flames. Text outside this list leaves both the button and
		/// TypeToSpawn unchanged.
		/// </summary>
		private void ParticleTypeButtonPressed(object sender, PlayerIndexEventArgs e)
		{
			var Selected = (WindowEntry) sender;
			switch (Selected.TextValue)
			{
				case "Leaves":
					this.ParticleTypeButton.ResetData("Smoke");
					this.TypeToSpawn = ParticleType.SmokePoly;
					break;
				case "Smoke":
					this.ParticleTypeButton.ResetData("Flames");
					this.TypeToSpawn = ParticleType.FirePoly;
					break;
				case "Flames":
					this.ParticleTypeButton.ResetData("Sparks");
					this.TypeToSpawn = ParticleType.SparksPoly;
					break;
				case "Sparks":
					this.ParticleTypeButton.ResetData("Bubbles");
					this.TypeToSpawn = ParticleType.BubblesPoly;
					break;
				case "Bubbles":
					this.ParticleTypeButton.ResetData("Snow");
					this.TypeToSpawn = ParticleType.SnowPoly;
					break;
				case "Snow":
					this.ParticleTypeButton.ResetData("Hearts");
					this.TypeToSpawn = ParticleType.HeartsPoly;
					break;
				case "Hearts":
					this.ParticleTypeButton.ResetData("Gas");
					this.TypeToSpawn = ParticleType.GasPoly;
					break;
				case "Gas":
					this.ParticleTypeButton.ResetData("Darkness");
					this.TypeToSpawn = ParticleType.DarknessPoly;
					break;
				case "Darkness":
					this.ParticleTypeButton.ResetData("Leaves");
					this.TypeToSpawn = ParticleType.LeavesPoly;
					break;
			}
		}

		/// <summary>
		/// Copies the slider value into the colour channel without changing the slider. The G, B
		/// and A versions below work the same way.
		/// </summary>
		private void ColorRPressed(object sender, PlayerIndexEventArgs e)
		{
			var Selected = (WindowEntry) sender;
			this.ColorToSpawn.R = (byte) Selected.NumberValue;
		}

		private void ColorGPressed(object sender, PlayerIndexEventArgs e)
		{
			var Selected = (WindowEntry) sender;
			this.ColorToSpawn.G = (byte) Selected.NumberValue;
		}

		private void ColorBPressed(object sender, PlayerIndexEventArgs e)
		{
			var Selected = (WindowEntry) sender;
			this.ColorToSpawn.B = (byte) Selected.NumberValue;
		}

		private void ColorAPressed(object sender, PlayerIndexEventArgs e)
		{
			var Selected = (WindowEntry) sender;
			this.ColorToSpawn.A = (byte) Selected.NumberValue;
		}

		private void AmountPressed(object sender, PlayerIndexEventArgs e)
		{
			var Selected = (WindowEntry) sender;
			// The amount is rounded to a whole number before use. The size value below is copied
			// as it is.
			this.AmountToSpawn = (float) Math.Round(Selected.NumberValue);
		}

		private void SizePressed(object sender, PlayerIndexEventArgs e)
		{
			var Selected = (WindowEntry) sender;
			this.SizeToSpawn = Selected.NumberValue;
		}

		/// <summary>
		/// Each Left or Right press moves a colour channel by 5 and truncates it to a byte, so red
		/// at 128 becomes 123 on Left and 133 on Right.
		/// </summary>
		private void ColorRLeft(object sender, PlayerIndexEventArgs e)
		{
			var Selected = (WindowEntry) sender;
			Selected.NumberValue -= 5;
			this.ColorToSpawn.R = (byte) Selected.NumberValue;
		}

		private void ColorGLeft(object sender, PlayerIndexEventArgs e)
		{
			var Selected = (WindowEntry) sender;
			Selected.NumberValue -= 5;
			this.ColorToSpawn.G = (byte) Selected.NumberValue;
		}

		private void ColorBLeft(object sender, PlayerIndexEventArgs e)
		{
			var Selected = (WindowEntry) sender;
			Selected.NumberValue -= 5;
			this.ColorToSpawn.B = (byte) Selected.NumberValue;
		}

		private void ColorALeft(object sender, PlayerIndexEventArgs e)
		{
			var Selected = (WindowEntry) sender;
			Selected.NumberValue -= 5;
			this.ColorToSpawn.A = (byte) Selected.NumberValue;
		}

		/// <summary>
		/// The amount slider moves in steps of 0.1 but is rounded. Within the 1 to 2 range set in
		/// ResetValues, the spawned amount changes only when the slider crosses the midpoint.
		/// </summary>
		private void AmountLeft(object sender, PlayerIndexEventArgs e)
		{
			var Selected = (WindowEntry) sender;
			Selected.NumberValue -= 0.1f;
			this.AmountToSpawn = (float) Math.Round(Selected.NumberValue);
		}

		/// <summary>
		/// Size moves in steps of 0.5 and is used unrounded.
		/// </summary>
		private void SizeLeft(object sender, PlayerIndexEventArgs e)
		{
			var Selected = (WindowEntry) sender;
			Selected.NumberValue -= 0.5f;
			this.SizeToSpawn = Selected.NumberValue;
		}

		private void ColorRRight(object sender, PlayerIndexEventArgs e)
		{
			var Selected = (WindowEntry) sender;
			Selected.NumberValue += 5;
			this.ColorToSpawn.R = (byte) Selected.NumberValue;
		}

		private void ColorGRight(object sender, PlayerIndexEventArgs e)
		{
			var Selected = (WindowEntry) sender;
			Selected.NumberValue += 5;
			this.ColorToSpawn.G = (byte) Selected.NumberValue;
		}

		private void ColorBRight(object sender, PlayerIndexEventArgs e)
		{
			var Selected = (WindowEntry) sender;
			Selected.NumberValue += 5;
			this.ColorToSpawn.B = (byte) Selected.NumberValue;
		}

		private void ColorARight(object sender, PlayerIndexEventArgs e)
		{
			var Selected = (WindowEntry) sender;
			Selected.NumberValue += 5;
			this.ColorToSpawn.A = (byte) Selected.NumberValue;
		}

		private void AmountRight(object sender, PlayerIndexEventArgs e)
		{
			var Selected = (WindowEntry) sender;
			Selected.NumberValue += 0.1f;
			this.AmountToSpawn = (float) Math.Round(Selected.NumberValue);
		}

		private void SizeRight(object sender, PlayerIndexEventArgs e)
		{
			var Selected = (WindowEntry) sender;
			Selected.NumberValue += 0.5f;
			this.SizeToSpawn = Selected.NumberValue;
		}

		/// <summary>
		/// Creates the emitter from the spawn fields, not from the entries, then hides the window.
		/// </summary>
		private void CreateParticleEmitter(object sender, PlayerIndexEventArgs e)
		{
			g_EditorStats.GET.CurrentSelectedObject.AddParticleEmitter(TypeToSpawn, this.ColorToSpawn, AmountToSpawn, SizeToSpawn);
			WindowManager.GET.HideWindow(this);
		}
	}
}
