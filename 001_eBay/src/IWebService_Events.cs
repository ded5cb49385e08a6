using System.Runtime.InteropServices;

namespace eBay
{
    /// <summary>
    /// COM event interface named by WebService's ComSourceInterfaces. No event is raised yet, so
    /// it has no members.
    /// </summary>
    [ComVisible(true)]
    [Guid("6C2B8E5A-3F41-4D7B-9A0E-2B7C4E1D5F63")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IWebService_Events
    {
    }
}
