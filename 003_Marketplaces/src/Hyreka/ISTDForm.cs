namespace Hyreka
{
	/// <summary>
	/// Base interface of the shop connector forms. It declares no members of its own.
	/// </summary>
	public interface ISTDForm
	{
	}
}
