using System.Windows.Forms;

namespace PEXShared.Interfaces
{
	/// <summary>
	/// A part of a channel form that takes the focus and the handheld's keys. Each move returns
	/// false at the control's edge, so the form can pass the focus to its neighbour.
	/// </summary>
	public interface ISupportTabbing
	{
		bool MoveUp();
		bool MoveDown();
		bool MoveLeft(bool bRocker);
		bool MoveRight(bool bRocker);
		bool Action();
		bool HandleKey(KeyEventArgs e);
		bool SetFocus();
		bool LoseFocus();
	}
}
