using System.Security.Cryptography;

namespace CydaVan
{
	/// <summary>
	/// Declares no members of its own beyond those of QuasaliaKey.
	/// </summary>
	public class RsaKey : QuasaliaKey
	{
		public RsaKey() : base()
		{
		}
	}
}
