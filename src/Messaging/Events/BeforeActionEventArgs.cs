using System.ComponentModel;

namespace InstallerAPI.Messaging.Events
{
	/// <summary>
	/// Abstraction for BeforeXEventArgs
	/// </summary>
	public abstract class BeforeActionEventArgs : CancelEventArgs, IActionEventArgs
	{
		/// <summary>
		/// Execute action type
		/// </summary>
		public abstract string Action { get; }
	}
}
