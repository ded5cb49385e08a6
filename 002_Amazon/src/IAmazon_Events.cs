using System.Runtime.InteropServices;

namespace Amazon
{
    /// <summary>
    /// COM event interface named by WebService's ComSourceInterfaces. No event is raised yet, so
    /// it has no members.
    /// </summary>
    [ComVisible(true)]
    [Guid("B0D4F1A7-58C2-4E39-8D16-7A3E9C25F0B4")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IAmazon_Events
    {
    }
}
