namespace GameStateManagement
{
	using CastleCrushers.Source;
	using Microsoft.Xna.Framework;
	using PhysicsObjects.Components;
	using StackIt.Code;
	using CyviRex.Phys;

	internal class CreateControllerFullWindow : MenuWindow
	{
		/// <summary>
		/// Holds the most recently constructed window, which GET hands to other code, so only one
		/// live instance is expected.
		/// </summary>
		private static CreateControllerFullWindow Instance;
		public ControllerObjectType ControllerObjectAttachType;
		private ControllerObjectDirection ControllerObjectDirectionType;
		private ControllerObjectMode ControllerObjectModeType;
		private readonly WindowEntry SelectedAttachedTo;
		private readonly WindowEntry SelectedControl;
		private readonly WindowEntry SelectedFinish;
		private readonly WindowEntry SelectedMode;
		public WindowEntry SelectedDirection;
		private SmoothButton SmoothButtonType;
		public static CreateControllerFullWindow GET
		{
			get { return Instance; }
		}

		public CreateControllerFullWindow()
			: base("Creation")
		{
			Instance = this;
			this.MainCat = CollisionCategory.Cat2;
			this.MenuPos = new Vector2(-350, 0);
			// Entries are stacked one button height apart starting one height above the origin, so
			// with height h the five rows sit at -h, 0, h, 2h and 3h.
			int Height = (int) (-g_Constants.GET.MenuButtonHeight*1);

			this.SelectedMode = new WindowEntry("When I :", this, new Vector2(0, Height), EntryTypes.Button);
			Height += g_Constants.GET.MenuButtonHeight;
			this.SelectedControl = new WindowEntry("The :", this, new Vector2(0, Height), EntryTypes.Button);
			Height += g_Constants.GET.MenuButtonHeight;
			this.SelectedAttachedTo = new WindowEntry("I Will :", this, new Vector2(0, Height), EntryTypes.Button);
			Height += g_Constants.GET.MenuButtonHeight;
			this.SelectedDirection = new WindowEntry("In The Direction :", this, new Vector2(0, Height), EntryTypes.Button);
			Height += g_Constants.GET.MenuButtonHeight;
			this.SelectedFinish = new WindowEntry("Finish", this, new Vector2(0, Height), EntryTypes.Button);

			this.SelectedControl.Selected += this.SelectedControlPressed;
			this.SelectedAttachedTo.Selected += this.SelectedAttachedToPressed;
			this.SelectedDirection.Selected += this.SelectedDirectionPressed;
			this.SelectedMode.Selected += this.SelectedModePressed;
			this.SelectedFinish.Selected += this.SelectedFinishPressed;
			this.SelectedControl.HOffset = -150;
			this.SelectedAttachedTo.HOffset = -150;
			this.SelectedDirection.HOffset = -150;
			this.SelectedMode.HOffset = -150;
			this.SelectedFinish.HOffset = -150;
			//Add the entries to the list
			this.MenuEntries.Add(this.SelectedMode);
			this.MenuEntries.Add(this.SelectedControl);
			this.MenuEntries.Add(this.SelectedAttachedTo);
			this.MenuEntries.Add(this.SelectedDirection);
			this.MenuEntries.Add(this.SelectedFinish);
		}

		/// <summary>
		/// Sets each field and the text of its entry to the same default, because the press
		/// handlers take the current value from the entry text rather than from the fields.
		/// </summary>
		public void ResetValues()
		{
			this.SmoothButtonType = SmoothButton.Left_Trigger;
			this.ControllerObjectModeType = ControllerObjectMode.Hold;
			this.ControllerObjectAttachType = ControllerObjectType.Rotate;
			this.ControllerObjectDirectionType = ControllerObjectDirection.Backward;

			this.SelectedControl.ResetData(SmoothButton.Left_Trigger.ToString());
			this.SelectedAttachedTo.ResetData(ControllerObjectType.Rotate.ToString());
			this.SelectedDirection.ResetData(ControllerObjectDirection.Backward.ToString());
			this.SelectedMode.ResetData(ControllerObjectMode.Hold.ToString());
			this.SelectedDirection.Enabled = true;
		}
		#region Update and Draw

		public override void Update(GameTime gameTime, bool otherWindowHasFocus, bool coveredByOtherWindow)
		{
			base.Update(gameTime, otherWindowHasFocus, coveredByOtherWindow);
		}


		public override void Draw(GameTime gameTime)
		{
			base.Draw(gameTime);
		}

		#endregion

		#region Get int of button type

		/// <summary>
		/// Linear search that compares the text with the names of SmoothButton values 0 to 15 and
		/// returns the first match, or -1 when the text names none of them.
		/// </summary>
		public int GetIntOfSmoothButton(string in_Value)
		{
			for (int i = 0; i < 16; i++)
			{
				if (in_Value == ((SmoothButton) i).ToString())
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Same lookup over ControllerObjectMode values 0 and 1, returning -1 when nothing matches.
		/// </summary>
		public int GetIntOfControllerObjectMode(string in_Value)
		{
			for (int i = 0; i < 2; i++)
			{
				if (in_Value == ((ControllerObjectMode) i).ToString())
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Same lookup over ControllerObjectDirection values 0 and 1.
		/// </summary>
		public int GetIntOfControllerObjectDirection(string in_Value)
		{
			for (int i = 0; i < 2; i++)
			{
				if (in_Value == ((ControllerObjectDirection) i).ToString())
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Same lookup over ControllerObjectType values 0 to 2.
		/// </summary>
		public int GetIntOfControllerObjectType(string in_Value)
		{
			for (int i = 0; i < 3; i++)
			{
				if (in_Value == ((ControllerObjectType) i).ToString())
				{
					return i;
				}
			}
			return -1;
		}

		#endregion

		private void SelectedControlPressed(object sender, PlayerIndexEventArgs e)
		{
			var Selected = (WindowEntry) sender;
			int currentIndex = this.GetIntOfSmoothButton(Selected.TextValue);
			// Advances to the next button and wraps after 15, so 15 becomes 0, and text that
			// matched nothing (-1) also lands on 0.
			currentIndex++;
			if (currentIndex == 16)
			{
				currentIndex = 0;
			}
			this.SelectedControl.ResetData(((SmoothButton) currentIndex).ToString());
			this.SmoothButtonType = (SmoothButton) currentIndex;
		}

		private void SelectedAttachedToPressed(object sender, PlayerIndexEventArgs e)
		{
			var Selected = (WindowEntry) sender;
			int currentIndex = this.GetIntOfControllerObjectType(Selected.TextValue);
			// Toggles the action between index 1 and index 2. Any other index, including 0, goes
			// to 1. Moving to 2 re-enables the direction entry and forces the mode back to Hold,
			// while index 1 disables direction.
			if (currentIndex == 1)
			{
				this.SelectedDirection.Enabled = true;
				currentIndex = 2;
				this.SelectedMode.ResetData(ControllerObjectMode.Hold.ToString());
				this.ControllerObjectModeType = ControllerObjectMode.Hold;
			}
			else
			{
				currentIndex = 1;
				this.SelectedDirection.Enabled = false;
			}
			this.SelectedAttachedTo.ResetData(((ControllerObjectType) currentIndex).ToString());
			this.ControllerObjectAttachType = (ControllerObjectType) currentIndex;
		}

		private void SelectedDirectionPressed(object sender, PlayerIndexEventArgs e)
		{
			var Selected = (WindowEntry) sender;
			int currentIndex = this.GetIntOfControllerObjectDirection(Selected.TextValue);
			currentIndex++;
			if (currentIndex == 2)
			{
				currentIndex = 0;
			}
			this.SelectedDirection.ResetData(((ControllerObjectDirection) currentIndex).ToString());
			this.ControllerObjectDirectionType = (ControllerObjectDirection) currentIndex;
		}

		private void SelectedModePressed(object sender, PlayerIndexEventArgs e)
		{
			var Selected = (WindowEntry) sender;
			int currentIndex = this.GetIntOfControllerObjectMode(Selected.TextValue);
			// When the action shown is index 2 the mode is pinned to index 0. Otherwise it flips
			// between 0 and 1.
			if (this.GetIntOfControllerObjectType(this.SelectedAttachedTo.TextValue) == 2)
			{
				currentIndex = 0;
			}
			else if (currentIndex == 0)
			{
				currentIndex = 1;
			}
			else if (currentIndex == 1)
			{
				currentIndex = 0;
			}
			this.SelectedMode.ResetData(((ControllerObjectMode) currentIndex).ToString());
			this.ControllerObjectModeType = (ControllerObjectMode) currentIndex;
		}

		private void SelectedFinishPressed(object sender, PlayerIndexEventArgs e)
		{
			// A Fire binding always receives Forward, whatever direction was chosen. Every other
			// type passes the stored direction.
			if (this.ControllerObjectAttachType == ControllerObjectType.Fire)
			{
				g_EditorStats.GET.CurrentSelectedObject.AddControllerObject(this.SmoothButtonType,
				                                                            ControllerObjectDirection.Forward,
				                                                            this.ControllerObjectModeType,
				                                                            this.ControllerObjectAttachType);
			}
			else
			{
				g_EditorStats.GET.CurrentSelectedObject.AddControllerObject(this.SmoothButtonType,
				                                                            this.ControllerObjectDirectionType,
				                                                            this.ControllerObjectModeType,
				                                                            this.ControllerObjectAttachType);
			}
			// The window hides itself right after adding the binding, so the next opening needs
			// ResetValues again.
			WindowManager.GET.HideWindow(this);
		}
	}
}
