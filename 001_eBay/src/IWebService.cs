/*
 * Exposes to COM clients a fixed-GUID interface in which every operation takes and returns strings
 * or a bool, and the token, server URL and session ID are read-write properties held by the
 * implementing object.
 */
using System;
using System.Runtime.InteropServices;
using eBay.Service.Core.Sdk;
using eBay.Service.Core.Soap;

namespace eBay
{
  /// <summary>
  /// COM clients bind to this interface through its GUID, so changing the GUID breaks existing
  /// registered callers.
  /// </summary>
  [ComVisible(true)]
  [Guid("49AFAB87-DF04-4742-B318-1152DD521132")]
  public interface IWebService
  {
    string eBayToken
    {
      get;
      set;
    }

    string APIServerUrl
    {
      get;
      set;
    }

    string SessionID
    {
      get;
      set;
    }

    bool CreateService();

    string GetBayTime();

    string URLDecode(string Url);

    string GetOrders(string DateFrom, string DateTo, int PageNumber);
    /// <summary>
    /// Callers may omit the last three arguments, which then default to an empty ItemID and false
    /// for SendCopy and Public.
    /// </summary>
    string AddMemberMessageRTQ(string UserID, string MessageID, string Body, string ItemID = "", bool SendCopy = false, bool Public = false);
    string ConfirmShipping(string OrderID, string ShippedTime, string TrackingID, string CarrierName);

    string LeaveFeedback(string UserID, string ItemID, string TransactionID, string FeedBack, string Comment);

    string ReviseItem(string ItemID, string SKU);

    string GetMemberMessage(string DateFrom, string DateTo);

    string GetUser(string UserId, string ItemId);

    string parseDate(string date);
    string GetItemList();


    string GetSessionID();

    string GetSignInURL();

    string getAuthToken();      
  }
}
