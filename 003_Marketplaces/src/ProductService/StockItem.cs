using System.Runtime.Serialization;

namespace Marketplaces.ProductService
{
	/// <summary>
	/// Data contract of the ProductService reference. No member of it is read in this library.
	/// </summary>
	[DataContract]
	public class StockItem
	{
	}
}
