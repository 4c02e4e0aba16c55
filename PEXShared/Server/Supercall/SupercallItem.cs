using System;

namespace PEXShared.Server.Supercall
{
	/// <summary>
	/// One part of a Supercall request: it names its section in the request and reads that
	/// section of the answer.
	/// </summary>
	public abstract class SupercallItem
	{
		/// <summary>The code sent in the "items" list, e.g. "news".</summary>
		internal abstract string Code { get; }

		/// <summary>Reads this item's section and stores it; throws when the answer is short.</summary>
		internal abstract void Read(SupercallProxyServer server);
	}
}
