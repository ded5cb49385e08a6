using System.Runtime.Serialization;

namespace Marketplaces.OrderService
{
	/// <summary>
	/// Data contract of the OrderService reference. No member of it is read in this library.
	/// </summary>
	[DataContract]
	public class Order
	{
	}
}
