/************************************************
*			INTERFCACE SHOPCONNECTOR			*
*			04.02.2010.							*
************************************************/

using System;
using System.Runtime.InteropServices;

namespace Marketplaces
{
    /// <summary>
    /// Exposed to COM under a fixed interface GUID, so COM clients find this contract by that
    /// identifier and by its member layout. Changing the GUID or reordering members breaks clients
    /// built against the current layout.
    /// </summary>
    [ComVisible(true), GuidAttribute("9F3F2E5F-F29A-4948-920D-86CD3707437F")]
    public interface IShopConnector : Hyreka.ISTDForm
    {
		#region Properties
		
		/// <summary>
		/// The three callback addresses are typed Int32 rather than IntPtr, so any pointer passed
		/// through them must fit into 32 bits.
		/// </summary>
		Int32 CompareCustomerAddress { get; set; }
        Int32 ReleaseCallbackAddress { get; set; }
        Int32 EventCallbackAddress { get; set; }
		IntPtr Hwnd { get; }
        IntPtr Handle { get; }
        String Text { get; set; }
        Int32 Width { get; set; }
        Int32 Height { get; set; }
        Int32 Left { get; }
        Int32 Right { get; }
		Int32 SessionID { get; set; }

		#endregion

		#region Methods

		void OpenChild(Int32 Handle);
		Boolean SetOrderStatus(String OrderID, String CustomerID, Boolean Import, Boolean Reserved);
		void DeleteOrderFromList(String OrderID);

		#endregion

		String CurrentUser { get; set; }
	}
}
