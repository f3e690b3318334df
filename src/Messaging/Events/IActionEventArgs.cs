namespace InstallerAPI.Messaging.Events
{
	/// <summary>
	/// Event arguments that name the action they are raised for
	/// </summary>
	public interface IActionEventArgs
	{
		/// <summary>
		/// Execute action type
		/// </summary>
		string Action { get; }
	}
}
