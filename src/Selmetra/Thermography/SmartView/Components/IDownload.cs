using System.Collections.Generic;

namespace Selmetra.Thermography.SmartView.Components
{
	#region Delegates
	/// <summary>
	/// A delegate referencing the DownloadHandler.
	/// </summary>
	public delegate List<IsiImage> DownloadHandler();
	#endregion Delegates
}
