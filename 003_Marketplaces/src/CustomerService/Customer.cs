using System.Runtime.Serialization;

namespace Marketplaces.CustomerService
{
	/// <summary>
	/// Data contract of the CustomerService reference. No member of it is read in this library.
	/// </summary>
	[DataContract]
	public class Customer
	{
	}
}
