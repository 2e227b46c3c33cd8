/*
 * Runs a two-entry menu that picks a save slot and saves the editor game into it. Pressing the
 * slot entry advances SaveSlotNumber through 1 to 10, or keeps it at 1 in trial mode, and mirrors
 * the number into the entry. Pressing Save opens SaveSlotWindow with that slot when a save already
 * exists there. Otherwise it starts a timed sequence: rendering of windows is switched off, the
 * game is saved with a picture, rendering comes back, and a "Game Saved" message appears.
 */
using CastleCrushers.Source;
using NORTALOR;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using CyviRex.Phys;

namespace GameStateManagement
{
	using Project_Universe_XNA.Source.Textors;

	internal class SaveGameWindow : MenuWindow
	{
		private static SaveGameWindow Instance;
		private readonly WindowEntry SaveSlot;
		private readonly WindowEntry Save;
		private int SaveSlotNumber = 1;
		public static SaveGameWindow GET
		{
			get { return Instance; }
		}

		public SaveGameWindow()
			: base("Save Game")
		{
			Instance = this;
			this.MainCat = CollisionCategory.Cat2;
			this.MenuPos = new Vector2(-350, 0);
			// -(h/2*2) + h works out to 0, so the slot entry sits at the origin and Save one
			// button height below.
			int Height = (int) -(g_Constants.GET.MenuButtonHeight/2f*2) + g_Constants.GET.MenuButtonHeight;

			this.SaveSlot = new WindowEntry("Save Slot", this, new Vector2(0, Height), EntryTypes.ValueSlider);
			Height += g_Constants.GET.MenuButtonHeight;
			this.Save = new WindowEntry("Save", this, new Vector2(0, Height), EntryTypes.Button);
			this.SaveSlot.Selected += this.SelectedControlPressed;
			this.Save.Selected += this.SelectedAttachedToPressed;
			this.Save.HOffset = -150;
			//Add the entries to the list
			this.MenuEntries.Add(this.SaveSlot);
			this.MenuEntries.Add(this.Save);
		}

		public void ResetValues()
		{
			this.SaveSlot.NumberValue = 1;
			this.SaveSlot.DefaultValue = 1;
			this.SaveSlot.InternalNumberValue = 1;
			this.SaveSlotNumber = 1;
		}

		#region Update and Draw

		public override void Update(GameTime gameTime, bool otherWindowHasFocus, bool coveredByOtherWindow)
		{
			base.Update(gameTime, otherWindowHasFocus, coveredByOtherWindow);
		}


		public override void Draw(GameTime gameTime)
		{
			// Puts a slot number outside 1 to 10 back to 1 before drawing.
			if (this.SaveSlotNumber > 10 || this.SaveSlotNumber == 0)
			{
				this.SaveSlotNumber = 1;
			}
			base.Draw(gameTime);
		}

		#endregion

		private void SelectedControlPressed(object sender, PlayerIndexEventArgs e)
		{
			if (Guide.IsTrialMode)
			{
				var Selected = (WindowEntry)sender;
				this.SaveSlotNumber++;
				// In trial mode any increment past 1 resets to 1, so only slot 1 can be chosen.
				if (this.SaveSlotNumber > 1 || this.SaveSlotNumber == 0)
				{
					this.SaveSlotNumber = 1;
				}
				Selected.InternalNumberValue = this.SaveSlotNumber;
			}
			else
			{
				var Selected = (WindowEntry)sender;
				this.SaveSlotNumber++;
				// Full mode wraps 10 back to 1.
				if (this.SaveSlotNumber > 10 || this.SaveSlotNumber == 0)
				{
					this.SaveSlotNumber = 1;
				}
				Selected.InternalNumberValue = this.SaveSlotNumber;
			}
		}

		private void SelectedAttachedToPressed(object sender, PlayerIndexEventArgs e)
		{
			if (Levels.Source.g_SaveManager.GET.DoesSaveExist(this.SaveSlotNumber))
			{
				SaveSlotWindow.GET.ResetValues(this.SaveSlotNumber);
				WindowManager.GET.HideWindow(this);
				// Hands over to SaveSlotWindow with this window as the one to return to, and
				// clears SwapToOldMenu afterwards.
				WindowManager.GET.ShowWindow(SaveSlotWindow.GET, this);
				this.SwapToOldMenu = false;
			}
			else
			{
				// The timers run in order: the save with picture at 0.1 s, window rendering back
				// at 0.8 s and the message at 1 s. Each lambda reads SaveSlotNumber when it fires,
				// not when it is scheduled.
				WindowManager.GET.RenderWindows = false;
				Timer.CreateTimer(0.8f, () => WindowManager.GET.RenderWindows = true);
				Timer.CreateTimer(1f, () => new TextorMessage("Game Saved"));
				Timer.CreateTimer(0.1f, () => EditorScreen.GET.SaveGameWithPic("Save " + this.SaveSlotNumber));
			}
		}
	}
}
