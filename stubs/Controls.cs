// Stand-in for the host framework's controls and timer: the WinForms ones.
namespace Siemens.Welrator.Hmi.Utah.Common.UI.Controls
{
	public class ListView : System.Windows.Forms.ListView
	{
	}

	public class TabControl : System.Windows.Forms.TabControl
	{
	}
}

namespace Siemens.Welrator.Hmi.Utah.Common.Utils
{
	/// <summary>
	/// Ticks on the UI thread.
	/// </summary>
	public class UtahTimer : System.Windows.Forms.Timer
	{
	}
}
