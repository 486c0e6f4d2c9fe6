namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// Image rotation type.
	/// </summary>
	public enum AutorotationType
	{
		/// <summary>
		/// No Rotation
		/// </summary>
		DoNotRotate,

		/// <summary>
		/// Landscape
		/// </summary>
		Landscape,

		/// <summary>
		/// Portrait
		/// </summary>
		Portrait,
		None,
	}
}
