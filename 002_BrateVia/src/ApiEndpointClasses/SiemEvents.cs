using System.Collections.Generic;

namespace BrateVia.ApiEndpointClasses
{
	/// <summary>
	/// The reply of the /siem/events endpoint: a list of SIEM events.
	/// </summary>
	public class SiemEvents : List<SiemEvent>
	{
	}
}
