using System;

using CyviRex.Phys.Interfaces;


namespace CyviRex.Phys.Controllers
{
	/// <summary>
	/// Abstract base class for a Controller.
	/// </summary>
    public abstract class Controller : IIsDisposable
	{
		#region Properties

		/// <summary>
		/// Tag, this variable is something the user can put anything he/she likes on.
		/// </summary>
		public Object Tag { get; set; }

		/// <summary>
		/// True if the Controller is disposed of.
		/// </summary>
		public bool IsDisposed { get; set; }
		#endregion

		/// <summary>
		/// True if the Controller is enabled.
		/// </summary>
		public bool Enabled = true;

		/// <summary>
		/// Release controller resources.
		/// </summary>
		public void Dispose()
		{
			// Subclasses clean up by overriding Dispose(bool), and the finalizer is suppressed
			// because that cleanup has already run.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Handles the disposing of the controller.
		/// </summary>
		/// <param name="disposing">Does nothing.</param>
		protected virtual void Dispose(bool disposing)
		{
			// Overrides should call this base so that IsDisposed ends up true.
			IsDisposed = true;
		}

		/// <summary>
		/// Validates the Controller.
		/// </summary>
		public abstract void Validate();

		/// <summary>
		/// Updates the Controller.
		/// </summary>
		/// <param name="dt">The simulation timestep</param>
		/// <param name="dtReal">The actual timestep.</param>
        public abstract void Update(float dt, float dtReal);
	}
}
