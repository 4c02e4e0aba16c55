namespace PEXShared.Interfaces
{
	/// <summary>
	/// An item the vertical ticker can show: its text is what ToString returns.
	/// </summary>
	public interface ISupportGetTickerText
	{
	}
}
