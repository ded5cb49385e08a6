/*
 * Wraps eBay .NET SDK trading calls in a COM-visible class whose methods take and return plain
 * strings. A COM client can use it to sign a seller in, read orders, messages, users and listings,
 * and send replies, shipping confirmations, feedback and SKU changes. CreateService must run
 * first: it builds the shared ApiContext from the token, the server URL and the fixed account
 * keys, and every call method passes that context to its SDK call object. Sign-in uses two steps:
 * GetSignInURL stores a session ID in SessionID, and getAuthToken exchanges that session ID for a
 * token. Results are built as XML text by string concatenation, with free text entity-escaped by
 * XmlText, wrapped by CData, or URL-encoded so that URLDecode can restore it.
 */
using System;
using System.ComponentModel;
using System.Linq;
using eBay.Service.Call;
using eBay.Service.Core.Soap;
using eBay.Service.Core.Sdk;
using System.Net.Security;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Web;

namespace eBay
{
    /// <summary>
    /// The fixed GUID gives the class a stable COM class identity. ClassInterfaceType.None
    /// generates no class interface, so COM clients reach the members only through IWebService.
    /// ComSourceInterfaces names IWebService_Events as the interface through which events are
    /// raised to COM clients.
    /// </summary>
    [
        Guid("D51B5112-7872-4390-8ED1-5CE8B6AACD4D"),
        ClassInterface(ClassInterfaceType.None),
        ComSourceInterfaces(typeof(IWebService_Events)),
        ComVisible(true)
    ]
    public class WebService :IWebService
    {
        /// <summary>
        /// Shared by every call method and null until CreateService runs. Each call object is
        /// constructed over this same instance, so calling CreateService again changes the context
        /// used by all later calls.
        /// </summary>
        public ApiContext apiContext;




        /// <summary>
        /// Read only when CreateService builds the credential, so a new value takes effect only
        /// after CreateService is called again.
        /// </summary>
        public string eBayToken { get; set; }
        /// <summary>
        /// Becomes the SOAP endpoint of the context when CreateService runs, so it must be set
        /// before that call, like eBayToken.
        /// </summary>
        public string APIServerUrl { get; set; }
        /// <summary>
        /// Written by GetSignInURL and read by getAuthToken. A client can also assign it directly
        /// before calling getAuthToken.
        /// </summary>
        public string SessionID { get; set; }
        /// <summary>
        /// RuName and the three account keys are private and assigned only in the constructor, so
        /// COM clients cannot change them. RuName goes into both the session request and the
        /// sign-in URL.
        /// </summary>
        private string RuName { get; set; }
        private string AppID { get; set; }
        private string CertID { get; set; }
        private string DEVID { get; set; }



        /// <summary>
        /// Assigns the fixed account values that CreateService and the sign-in methods read. The
        /// token, server URL and session ID start as null and are left for the client to set.
        /// </summary>
        public WebService()
        {
            RuName = "YOUR_RUNAME";
            DEVID= "YOUR_DEV_ID";
            AppID= "YOUR_APP_ID";
            CertID= "YOUR_CERT_ID";
        }

        /// <summary>
        /// Builds a fresh ApiContext from APIServerUrl, eBayToken and the private account keys. Any
        /// exception returns false instead of propagating. apiContext is replaced before the
        /// credential is filled, so a failure can leave it holding a new, partly set context rather
        /// than the previous one.
        /// </summary>
        public bool CreateService()
        {
            try
            {
                apiContext = new ApiContext();
                apiContext.SoapApiServerUrl = APIServerUrl;
                // The token and the three account keys travel together in one credential object,
                // which is attached to the context only once it is filled.
                ApiCredential apiCredential = new ApiCredential();
                apiCredential.eBayToken = eBayToken;
                apiCredential.ApiAccount.Application = this.AppID;
                apiCredential.ApiAccount.Certificate = this.CertID;
                apiCredential.ApiAccount.Developer = this.DEVID;
                apiContext.ApiCredential = apiCredential;
                // The site is fixed here, so every call made through this context targets the
                // German site, whatever server URL was given.
                apiContext.Site = Service.Core.Soap.SiteCodeType.Germany;
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        /// <summary>
        /// Asks the service for its official time and formats it with DateTime.ToString, so the
        /// text follows the current culture of the calling thread. Nothing is caught, so a failed
        /// call or a null context reaches the caller as an exception.
        /// </summary>
        public string GetBayTime()
        {
            Service.Call.GeteBayOfficialTimeCall apicall = new Service.Call.GeteBayOfficialTimeCall(apiContext);
            return apicall.GeteBayOfficialTime().ToString();
        }
        /// <summary>
        /// Requests a session ID bound to RuName. On any exception it returns the exception message
        /// in place of an ID, so a caller cannot tell failure from success by the return type
        /// alone.
        /// </summary>
        public string GetSessionID()
        {
            try
            {
                Service.Call.GetSessionIDCall apicall = new Service.Call.GetSessionIDCall(apiContext);
                return apicall.GetSessionID(this.RuName);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }

        }
        /// <summary>
        /// Exchanges the stored SessionID for a user token through FetchTokenCall, so SessionID
        /// must be set first, either by GetSignInURL or by direct assignment. The token is only
        /// returned and is not written into eBayToken. To use it, a client can assign it to
        /// eBayToken and call CreateService again.
        /// </summary>
        public string getAuthToken()
        {

            Service.Call.FetchTokenCall apicall = new Service.Call.FetchTokenCall(apiContext);
            return apicall.FetchToken(this.SessionID);
        }
        /// <summary>
        /// Fetches a new session ID, stores it in SessionID for getAuthToken, and appends it with
        /// RuName to the fixed sign-in address. If GetSessionID caught an exception, both SessionID
        /// and the URL carry its message text instead of an ID.
        /// </summary>
        public string GetSignInURL()
        {
            SessionID = GetSessionID();
            string url = "https://signin.ebay.de/ws/eBayISAPI.dll?SignIn&runame="
                + this.RuName + "&SessID=" + this.SessionID;
            return url;
        }

        /// <summary>
        /// Reverses the HttpUtility.UrlEncode applied to free-text fields in the XML built below,
        /// so a client can restore names, addresses, subjects and bodies. For example,
        /// "Main+St%2c+5" decodes to "Main St, 5".
        /// </summary>
        public string URLDecode(string Url)
        {

            return HttpUtility.UrlDecode(Url);
        }

        /// <summary>
        /// Escapes text for an element body with SecurityElement.Escape, which replaces &lt;, &gt;,
        /// &amp;, quote and apostrophe with entities, so "A&amp;B" becomes "A&amp;amp;B". Null
        /// passes through, and concatenating a null result yields an empty element.
        /// </summary>
        private static string XmlText(string value)
        {
            return value == null ? null : SecurityElement.Escape(value);
        }

        /// <summary>
        /// Keeps text valid inside a CDATA section by splitting every "]]&gt;" across two sections.
        /// For "a]]&gt;b" the result is "a]]]]&gt;&lt;![CDATA[&gt;b". Wrapped as
        /// &lt;![CDATA[...]]&gt;, this reads as the sections "a]]" and "&gt;b", which a parser
        /// joins back into "a]]&gt;b". Null passes through.
        /// </summary>
        private static string CData(string value)
        {
            return value == null ? null : value.Replace("]]>", "]]]]><![CDATA[>");
        }


        /// <summary>
        /// Parses the date with DateTime.Parse under the current culture and rewrites it in the
        /// round-trip "o" format. An unparsable string throws FormatException to the caller.
        /// </summary>
        public string parseDate(string date)
        {

            DateTime dt = DateTime.Parse(date);
      


            // Input without an offset parses with an unspecified kind, so the "o" output carries
            // no zone suffix. Input with an offset becomes local time and gains the local offset.
            return dt.ToString("o");
        }

       
        /// <summary>
        /// Returns one page of orders, in the seller role, modified between DateFrom and DateTo, at
        /// most 100 per page, as an Orders document. To read further pages, the caller calls again
        /// with the next PageNumber while HasMoreOrders is True. Both dates go through
        /// DateTime.Parse, so a bad string throws before any request, and nothing around Execute is
        /// caught.
        /// </summary>
        public string GetOrders(string DateFrom,string DateTo,int PageNumber=1)
        { 
            string xml = "";

            // The declaration and opening tag are written before the request. The failure branch
            // below reassigns xml, which drops them and returns a bare error element.
            xml += "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + Environment.NewLine;
            xml += "<Orders>" + Environment.NewLine;
            Service.Call.GetOrdersCall api = new Service.Call.GetOrdersCall(apiContext);
            // ReturnAll asks for the full level of detail for each order, which the per-order
            // fields below read from.
            api.DetailLevelList = new DetailLevelCodeTypeCollection();
            //Specify the level of call information that you need in the orders that are returned
            api.DetailLevelList.Add(DetailLevelCodeType.ReturnAll);
            //Specify whether or not you want the orders with all status returned
            api.OrderStatus = OrderStatusCodeType.All;


            api.OrderRole = TradingRoleCodeType.Seller;

            // Both bounds use the orders' modification time, not their creation time, so an older
            // order modified inside the range is included.
            api.ModTimeFrom = DateTime.Parse(DateFrom);
            api.ModTimeTo = DateTime.Parse(DateTo);

            // The Specified flags accompany the values so both are sent. With EntriesPerPage 100
            // and PageNumber 3, for example, the request covers orders 201 to 300 of the range.
            PaginationType pagination = new PaginationType();
           pagination.EntriesPerPageSpecified = true;
            pagination.EntriesPerPage = 100;
            pagination.PageNumberSpecified = true;
            pagination.PageNumber = PageNumber;
            api.Pagination = pagination;

            //execute the API call
            api.Execute();


            // Any ack other than Failure, Warning included, is treated as success and produces the
            // full document.
            if (api.ApiResponse.Ack != Service.Core.Soap.AckCodeType.Failure)
            {

                // HasMoreOrders tells the caller whether to request PageNumber+1. OrderArrayCount
                // counts the orders on this page only, not in the whole range.
                xml += "    <HasMoreOrders>" + api.HasMoreOrders.ToString() + "</HasMoreOrders>" + Environment.NewLine;
                xml += "    <OrderArrayCount>" + api.ApiResponse.OrderArray.Count.ToString() + "</OrderArrayCount>" + Environment.NewLine;
                xml += "    <Timestamp>" + api.ApiResponse.Timestamp .ToString()+ "</Timestamp>" + Environment.NewLine;

                //Get the list of orders returned from the API
                foreach (OrderType order in api.ApiResponse.OrderArray)
                {
                    //Get the list of transactions for the order
                    TransactionTypeCollection transactions = order.TransactionArray;

                    xml += "    <Order>" + Environment.NewLine;



                    // Each order becomes one Order element. Dates and amounts are converted to
                    // text with the current culture, so a client parsing them needs the same
                    // culture.
                    xml += "        <OrderID>" + order.OrderID + "</OrderID>" + Environment.NewLine;
                    xml += "        <OrderStatus>" + order.OrderStatus.ToString() + "</OrderStatus>" + Environment.NewLine;
                    xml += "        <CreatedTime>" + order.CreatedTime + "</CreatedTime>" + Environment.NewLine;
                    xml += "        <LastModifiedTime>" + order.CheckoutStatus.LastModifiedTime + "</LastModifiedTime>" + Environment.NewLine;
                    xml += "        <AmountPaid>" + order.AmountPaid.Value.ToString() + "</AmountPaid>" + Environment.NewLine;
                    xml += "        <AmountSaved>" + order.AmountSaved.Value.ToString() + "</AmountSaved>" + Environment.NewLine;

                    // CurrencyCode is read from Total. No separate currency is written for
                    // AmountPaid, AmountSaved or SubTotal.
                    xml += "        <CurrencyCode>" + order.Total.currencyID.ToString() + "</CurrencyCode>" + Environment.NewLine;
                    xml += "        <Total>" + order.Total.Value.ToString() + "</Total>" + Environment.NewLine;
                    xml += "        <SubTotal>" + order.Subtotal.Value.ToString() + "</SubTotal>" + Environment.NewLine;



                    // Checkout status, payment method and payment status are enum values written
                    // by their names.
                    xml += "        <CheckoutStatus>" + order.CheckoutStatus.Status.ToString() + "</CheckoutStatus>" + Environment.NewLine;

                    xml += "        <PaymentMethod>" + order.CheckoutStatus.PaymentMethod.ToString() + "</PaymentMethod>" + Environment.NewLine;
                    xml += "        <eBayPaymentStatus>" + order.CheckoutStatus.eBayPaymentStatus.ToString() + "</eBayPaymentStatus>" + Environment.NewLine;
                    xml += "        <PaidTime>" + order.PaidTime.ToString() + "</PaidTime>" + Environment.NewLine;
                    // The buyer ID is entity-escaped, while the checkout message below is
                    // URL-encoded, so a client decodes each one in its own way.
                    xml += "        <BuyerUserID>" + XmlText(order.BuyerUserID.ToString()) + "</BuyerUserID>" + Environment.NewLine;
                    // A null message still produces an empty element, so every Order carries the
                    // same element set in either case.
                    if (order.BuyerCheckoutMessage != null)
                    {
                        xml += "        <BuyerCheckoutMessage>" + HttpUtility.UrlEncode(order.BuyerCheckoutMessage) + "</BuyerCheckoutMessage>" + Environment.NewLine;
                    }
                    else
                    {
                        xml += "        <BuyerCheckoutMessage></BuyerCheckoutMessage>" + Environment.NewLine;
                    }

                    // The selected shipping service is written as given, without escaping.
                    xml += "        <IsMultilegShipping>" + order.IsMultiLegShipping.ToString() + "</IsMultilegShipping>" + Environment.NewLine;
                    xml += "        <ShippingServiceSelected>" + order.ShippingServiceSelected.ShippingService + "</ShippingServiceSelected>" + Environment.NewLine;
                    // The email is taken from the buyer of the first transaction only. If the
                    // transaction list is null or empty, or that buyer is null, the resulting
                    // exception is caught and an empty Email element is written instead.
                    try
                    {
                        var buyer = transactions[0].Buyer;
                        xml += "        <Email>" + XmlText(buyer.Email) + "</Email>" + Environment.NewLine;
                    }
                    catch (Exception ex)
                    {
                        xml += "        <Email></Email>" + Environment.NewLine;
                    }
                    // A null ExternalTransaction collection is replaced by an empty one, so such
                    // orders have none of these elements. Several external transactions appear as
                    // repeated, ungrouped groups of ID, time and amount, in collection order.
                    ExternalTransactionTypeCollection externalTransactions = order.ExternalTransaction;
                    foreach (ExternalTransactionType externalTransaction in externalTransactions ?? new ExternalTransactionTypeCollection())
                    {
                        //The ExternalTransaction might be a payment or refund transaction
                        xml += "        <ExternalTransactionID>" + externalTransaction.ExternalTransactionID + "</ExternalTransactionID>" + Environment.NewLine;
                        xml += "        <ExternalTransactionTime>" + externalTransaction.ExternalTransactionTime + "</ExternalTransactionTime>" + Environment.NewLine;
                        //The amount that has been paid or refunded
                        xml += "        <PaymentAmount>" + externalTransaction.PaymentOrRefundAmount.Value + "</PaymentAmount>" + Environment.NewLine;

                    }

                    // Every address part is URL-encoded, including the Country enum name. Spaces
                    // become "+" and punctuation becomes percent codes, so URLDecode is needed
                    // before display.
                    xml += "        <ShippingAddress>" + Environment.NewLine;
                    xml += "            <CompanyName>" + HttpUtility.UrlEncode(order.ShippingAddress.CompanyName) + "</CompanyName>" + Environment.NewLine;
                    xml += "            <Name>" + HttpUtility.UrlEncode(order.ShippingAddress.Name) + "</Name>" + Environment.NewLine;
                    xml += "            <LastName>" + HttpUtility.UrlEncode(order.ShippingAddress.LastName) + "</LastName>" + Environment.NewLine;
                    xml += "            <StateOrProvince>" + HttpUtility.UrlEncode(order.ShippingAddress.StateOrProvince) + "</StateOrProvince>" + Environment.NewLine;
                    xml += "            <Street1>" + HttpUtility.UrlEncode(order.ShippingAddress.Street1) + "</Street1>" + Environment.NewLine;
                    xml += "            <Street2>" + HttpUtility.UrlEncode(order.ShippingAddress.Street2) + "</Street2>" + Environment.NewLine;
                    xml += "            <PostalCode>" + HttpUtility.UrlEncode(order.ShippingAddress.PostalCode) + "</PostalCode>" + Environment.NewLine;
                    xml += "            <CityName>" + HttpUtility.UrlEncode(order.ShippingAddress.CityName) + "</CityName>" + Environment.NewLine;
                    xml += "            <Country>" + HttpUtility.UrlEncode(order.ShippingAddress.Country.ToString()) + "</Country>" + Environment.NewLine;
                    xml += "            <Phone>" + HttpUtility.UrlEncode(order.ShippingAddress.Phone) + "</Phone>" + Environment.NewLine;
                    xml += "        </ShippingAddress>" + Environment.NewLine;


                    // Each transaction of the order becomes one Item, so an order with three
                    // transactions yields three Item elements under a single Items element.
                    xml += "        <Items>" + Environment.NewLine;
                    foreach (TransactionType tran in transactions)
                    {
                        xml += "            <Item>" + Environment.NewLine;
                        xml += "                <ItemID>" + tran.Item.ItemID + "</ItemID>" + Environment.NewLine;
                        // The title is wrapped in CDATA through CData, while the SKU below is
                        // entity-escaped. Both keep markup characters from breaking the document.
                        xml += "                <Title><![CDATA[" + CData(tran.Item.Title) + "]]></Title>" + Environment.NewLine;
                        // A variation's SKU takes precedence. The listing's own SKU is used only
                        // when the transaction has no variation.
                        if (tran.Variation!=null)
                        {
                            xml += "                <SKU>" + XmlText(tran.Variation.SKU) + "</SKU>" + Environment.NewLine;
                        }
                        else
                        {
                            xml += "                <SKU>" + XmlText(tran.Item.SKU) + "</SKU>" + Environment.NewLine;
                        }

                        // Quantity, price and IDs are per transaction, so the same ItemID can
                        // repeat within one order with different line item IDs.
                        xml += "                <QuantityPurchased>" + tran.QuantityPurchased + "</QuantityPurchased>" + Environment.NewLine;
                        xml += "                <ItemPrice>" + tran.TransactionPrice.Value.ToString() + "</ItemPrice>" + Environment.NewLine;
                        xml += "                <TransactionID>" + tran.TransactionID + "</TransactionID>" + Environment.NewLine;
                        xml += "                <OrderLineItemID>" + tran.OrderLineItemID + "</OrderLineItemID>" + Environment.NewLine;
                        xml += "            </Item>" + Environment.NewLine;
                    }
                    xml += "        </Items>" + Environment.NewLine;

                    xml += "    </Order>" + Environment.NewLine;


                }
                // The closing tag is written only on this branch, because the failure branch
                // replaces the whole text.
                xml += "</Orders>" + Environment.NewLine;


            }
            else
            {
                // The error element holds only the ack value, not any error messages from the
                // response.
                xml = "<error>" + Environment.NewLine;
                xml += "    <Ack>" + api.ApiResponse.Ack + "</Ack>" + Environment.NewLine;
                xml += "</error>";

            }

            return xml;
        }


        /// <summary>
        /// Sends Body as a reply to the message MessageID, addressed to the single recipient UserID
        /// and optionally tied to ItemID. On success it returns an AddMemberMessageRTQ element with
        /// ack and timestamp. On a Failure ack it returns an error element with the ack. If Execute
        /// throws, it returns an error element with the exception's message and source.
        /// </summary>
        public string AddMemberMessageRTQ(string UserID, string MessageID, string Body,string ItemID ="",bool SendCopy=false,bool Public=false)
        {


            string xml = "";
            //Instantiate a AddMemberMessageRTQCall API call with the user's credentials.
            eBay.Service.Call.AddMemberMessageRTQCall addMemberMessageRTQCall = new eBay.Service.Call.AddMemberMessageRTQCall(this.apiContext);

            // An empty ItemID leaves the call's ItemID unset, so no item is sent with the reply.
            if (ItemID.Length > 0)
            {
                addMemberMessageRTQCall.ItemID = ItemID;

            }
            addMemberMessageRTQCall.MemberMessage = new Service.Core.Soap.MemberMessageType();
            addMemberMessageRTQCall.MemberMessage.Body = Body;
            // RecipientID is a collection, and exactly one recipient is added to it.
            addMemberMessageRTQCall.MemberMessage.RecipientID = new Service.Core.Soap.StringCollection();
            addMemberMessageRTQCall.MemberMessage.RecipientID.Add(UserID);
            // MessageID is sent as the parent message, which links this reply to the question it
            // answers.
            addMemberMessageRTQCall.MemberMessage.ParentMessageID = MessageID;


            // Only Execute and the result formatting sit inside the try. Failures while building
            // the request above reach the caller as exceptions.
            try
            {
                //Invoke the API call.
                addMemberMessageRTQCall.Execute();

                if (addMemberMessageRTQCall.ApiResponse.Ack != Service.Core.Soap.AckCodeType.Failure)
                {
                    xml += "<AddMemberMessageRTQ>" + Environment.NewLine;
                    // The ack is written even on success, so a client can tell Success from
                    // Warning.
                    xml += "    <Ack>" + addMemberMessageRTQCall.ApiResponse.Ack + "</Ack>" + Environment.NewLine;
                    xml += "    <Timestamp>" + addMemberMessageRTQCall.ApiResponse.Timestamp + "</Timestamp>" + Environment.NewLine;
                    xml += "</AddMemberMessageRTQ>";
                }
                else
                {
                    xml += "<error>" + Environment.NewLine;
                    xml += "    <Ack>" + addMemberMessageRTQCall.ApiResponse.Ack + "</Ack>" + Environment.NewLine;
                    xml += "</error>";
                }

            }
            catch (Exception ex)
            {
                // ex.Message and ex.Source are escaped, as they may hold markup characters.
                xml += "<error>" + Environment.NewLine;
                xml += "    <Message>" + XmlText(ex.Message) + "</Message>" + Environment.NewLine;
                xml += "    <Source>" + XmlText(ex.Source) + "</Source>" + Environment.NewLine;
                xml += "</error>";
            }


            return xml;


        }


        /// <summary>
        /// Marks OrderID as shipped at ShippedTime through CompleteSaleCall. It returns a
        /// CompleteSale element holding the timestamp, an error element with the ack on Failure, or
        /// an error element with the exception's message and source if Execute throws.
        /// </summary>
        public string ConfirmShipping(string OrderID, string ShippedTime, string TrackingID, string CarrierName)
        {

            string xml = "";
            eBay.Service.Call.CompleteSaleCall api = new eBay.Service.Call.CompleteSaleCall(apiContext);
            api.OrderID = OrderID;
            api.Shipped = true;
            api.Shipment = new eBay.Service.Core.Soap.ShipmentType();
            // ShippedTime is parsed outside the try, so an unparsable value throws to the caller
            // instead of becoming an error element.
            api.Shipment.ShippedTime = DateTime.Parse(ShippedTime);


            // Tracking is attached only when a tracking number is given. An empty TrackingID sends
            // the shipment with its time alone, and CarrierName is then not used.
            if (TrackingID.Length > 0)
            {
                api.Shipment.ShipmentTrackingNumber = TrackingID;
                api.Shipment.ShippingCarrierUsed = CarrierName;
            }


            try
            {
                // The request carries the shipped flag, the time and any tracking data set above.
                api.Execute();
                //The eBay reply in the API response is successful
                if (api.ApiResponse.Ack != Service.Core.Soap.AckCodeType.Failure)
                {
                    xml += "<CompleteSale>" + Environment.NewLine;
                    xml += "    <Timestamp>" + api.ApiResponse.Timestamp + "</Timestamp>" + Environment.NewLine;
                    xml += "</CompleteSale>";
                }
                else
                {
                    xml += "<error>" + Environment.NewLine;
                    xml += "    <Ack>" + api.ApiResponse.Ack + "</Ack>" + Environment.NewLine;
                    xml += "</error>";
                }

            }
            catch (Exception ex)
            {
                xml += "<error>" + Environment.NewLine;
                xml += "    <Message>" + XmlText(ex.Message) + "</Message>" + Environment.NewLine;
                xml += "    <Source>" + XmlText(ex.Source) + "</Source>" + Environment.NewLine;
                xml += "</error>";
            }

            return xml;

        }

        /// <summary>
        /// Leaves feedback of type FeedBack, with the text Comment, for UserID on the given item
        /// and transaction. On success it returns the new FeedbackID with the timestamp; otherwise
        /// it returns an error element built like the other methods'.
        /// </summary>
        public string LeaveFeedback(string UserID, string ItemID, string TransactionID, string FeedBack, string Comment)
        {

            string xml = "";
            eBay.Service.Call.LeaveFeedbackCall api = new eBay.Service.Call.LeaveFeedbackCall(apiContext);
            // Enum.Parse is case-sensitive here and runs outside the try. FeedBack must match a
            // CommentTypeCodeType member name exactly, otherwise ArgumentException reaches the
            // caller. A numeric string is also accepted and cast to the enum.
            CommentTypeCodeType commentType = (CommentTypeCodeType)Enum.Parse(typeof(CommentTypeCodeType), FeedBack);

            api.CommentType = commentType;
            api.ItemID = ItemID;
            api.TransactionID = TransactionID;
            api.TargetUser = UserID;
            api.CommentText = Comment;


            try
            {
                api.Execute();
                //The eBay reply in the API response is successful
                if (api.ApiResponse.Ack != Service.Core.Soap.AckCodeType.Failure)
                {
                    xml += "<LeaveFeedback>" + Environment.NewLine;
                    xml += "    <Timestamp>" + api.ApiResponse.Timestamp + "</Timestamp>" + Environment.NewLine;
                    // FeedbackID is written without escaping, as returned by the response.
                    xml += "    <FeedbackID>" + api.ApiResponse.FeedbackID + "</FeedbackID>" + Environment.NewLine;
                    xml += "</LeaveFeedback>";
                }
                else
                {
                    xml += "<error>" + Environment.NewLine;
                    xml += "    <Ack>" + api.ApiResponse.Ack + "</Ack>" + Environment.NewLine;
                    xml += "</error>";
                }

            }
            catch (Exception ex)
            {
                xml += "<error>" + Environment.NewLine;
                xml += "    <Message>" + XmlText(ex.Message) + "</Message>" + Environment.NewLine;
                xml += "    <Source>" + XmlText(ex.Source) + "</Source>" + Environment.NewLine;
                xml += "</error>";
            }

            return xml;

        }


        /// <summary>
        /// Revises the listing ItemID with only its SKU set and no fields to delete, then lists the
        /// fees the revision reports. Everything, including building the request, sits inside the
        /// try, so any exception becomes an error element with message and source.
        /// </summary>
        public string ReviseItem(string ItemID, string SKU)
        {
            string xml = "";
            try
            {
                ItemType item = new ItemType();
                item.ItemID = ItemID;
                item.SKU = SKU;
                StringCollection deletedFields = new StringCollection();
                Service.Call.ReviseItemCall api = new Service.Call.ReviseItemCall(apiContext);
                // This call runs through ReviseItem rather than Execute. ApiResponse and FeeList
                // are read right after it returns.
                api.ReviseItem(item, deletedFields, false);
                if (api.ApiResponse.Ack != Service.Core.Soap.AckCodeType.Failure)
                {
                    eBay.Service.Core.Soap.FeeTypeCollection fees = api.FeeList;
                    xml += "<Fees>" + Environment.NewLine;
                    // Each fee becomes an element named after fee.Name, holding the fee value
                    // formatted with the current culture. A fee named "InsertionFee" with value 0
                    // gives <InsertionFee>0</InsertionFee>.
                    foreach (FeeType fee in fees)
                    {
                        xml += "    <" + fee.Name + ">" + fee.Fee.Value.ToString() + "</" + fee.Name + ">" + Environment.NewLine;
                    }
                    xml += "</Fees>" + Environment.NewLine;
                }
                else
                {
                    xml += "<error>" + Environment.NewLine;
                    xml += "    <Ack>" + api.ApiResponse.Ack + "</Ack>" + Environment.NewLine;
                    xml += "</error>";
                }
            }
            catch (Exception ex)
            {
                xml += "<error>" + Environment.NewLine;
                xml += "    <Message>" + XmlText(ex.Message) + "</Message>" + Environment.NewLine;
                xml += "    <Source>" + XmlText(ex.Source) + "</Source>" + Environment.NewLine;
                xml += "</error>";
            }
            return xml;

        }


        /// <summary>
        /// Lists member messages of all types created between DateFrom and DateTo, up to 200 in one
        /// request, as a MemberMessageExchange document. The body is built first because its header
        /// needs the message count. Both dates are parsed and Execute runs without a try, so errors
        /// there reach the caller.
        /// </summary>
        public string GetMemberMessage(string DateFrom, string DateTo)
        {
            string xml = "";
            string data = "";
            int cnt = 0;
            //Instantiate a GetMemberMessages API call with the user's credentials.
            eBay.Service.Call.GetMemberMessagesCall api = new eBay.Service.Call.GetMemberMessagesCall(apiContext);
            //Specify the time frame for which to retrieve messages.
            //Return all messages that were sent by buyers to your item for a time frame.  
            api.StartCreationTime = DateTime.Parse(DateFrom);
            api.EndCreationTime = DateTime.Parse(DateTo);
            // All message types are requested, so the list is not limited to questions, even
            // though each entry is written as a Question element.
            api.MailMessageType = Service.Core.Soap.MessageTypeCodeType.All;
            // Only the page size is set. No page number is given, and no further pages are
            // requested.
            api.Pagination = new PaginationType();
            api.Pagination.EntriesPerPage = 200;
           

            //Invoke the API call.
            api.Execute();
            // On success the Question elements go into xml, and the header is placed in front of
            // them afterwards.
            if (api.ApiResponse.Ack != Service.Core.Soap.AckCodeType.Failure)
            {

                // A null MemberMessage collection becomes an empty one, giving MessageCount 0 and
                // no Question elements.
                foreach (Service.Core.Soap.MemberMessageExchangeType messageExchangeType in api.ApiResponse.MemberMessage ?? new Service.Core.Soap.MemberMessageExchangeTypeCollection())
                {

                    xml += "   <Question>" + Environment.NewLine;
                    xml += "      <MessageID>" + messageExchangeType.Question.MessageID + "</MessageID>" + Environment.NewLine;
                    xml += "      <CreationDate>" + messageExchangeType.CreationDate + "</CreationDate>" + Environment.NewLine;
                    xml += "      <LastModifiedDate>" + messageExchangeType.LastModifiedDate + "</LastModifiedDate>" + Environment.NewLine;
                    xml += "      <MessageStatus>" + messageExchangeType.MessageStatus + "</MessageStatus>" + Environment.NewLine;
                    // Sender ID and email are entity-escaped, so they need no decoding.
                    xml += "      <SenderID>" + XmlText(messageExchangeType.Question.SenderID) + "</SenderID>" + Environment.NewLine;
                    xml += "      <SenderEmail>" + XmlText(messageExchangeType.Question.SenderEmail) + "</SenderEmail>" + Environment.NewLine;
                    xml += "      <MessageType>" + messageExchangeType.Question.MessageType + "</MessageType>" + Environment.NewLine;
                    xml += "      <QuestionType>" + messageExchangeType.Question.QuestionType + "</QuestionType>" + Environment.NewLine;
                    // Subject and body are URL-encoded, so a client runs URLDecode on these two
                    // fields only.
                    xml += "      <Subject>" + HttpUtility.UrlEncode(messageExchangeType.Question.Subject) + "</Subject>" + Environment.NewLine;
                    xml += "      <Body>" + HttpUtility.UrlEncode(messageExchangeType.Question.Body) + "</Body>" + Environment.NewLine;
                    // A message without an item still gets an empty ItemID element, so every
                    // Question has the same shape.
                    if (messageExchangeType.Item != null)
                    {
                        xml += "      <ItemID>" + messageExchangeType.Item.ItemID + "</ItemID>" + Environment.NewLine;
                    }
                    else
                    {
                        xml += "      <ItemID></ItemID>" + Environment.NewLine;
                    }
                    xml += "   </Question>" + Environment.NewLine;

                    // cnt counts the Question elements written and becomes MessageCount in the
                    // header.
                    cnt++;

                }
            }
            else
            {
                // On Failure the error element is placed inside the same wrapper, and MessageCount
                // stays 0.
                xml += "   <error>" + Environment.NewLine;
                xml += "      <Ack>" + api.ApiResponse.Ack + "</Ack>" + Environment.NewLine;
                xml += "   </error>";
            }

            // The header is assembled after the body. With 5 messages it reads NumberOfPages 1 and
            // MessageCount 5, and then the Question elements follow. NumberOfPages is always the
            // literal 1, whatever the response holds.
            data += @"<?xml version=""1.0"" encoding=""utf-8""?>" + Environment.NewLine;
            data += @"<MemberMessageExchange>" + Environment.NewLine;
            data += @"   <NumberOfPages>1</NumberOfPages>" + Environment.NewLine;
            data += @"   <MessageCount>" + cnt + "</MessageCount>" + Environment.NewLine;
            // The timestamp is read from the response whether or not the ack was Failure.
            data += @"   <Timestamp>" + api.ApiResponse.Timestamp.ToString() + "</Timestamp>" + Environment.NewLine;
            data += xml;
            data += @"</MemberMessageExchange>" + Environment.NewLine;
            return data;


        }


        /// <summary>
        /// Reads the account of UserId at full detail, passing ItemId along with the request, and
        /// returns a User document with the user ID and the parts of the registration address. The
        /// call is not wrapped in a try.
        /// </summary>
        public string GetUser(string UserId, string ItemId)
        {
            string data = "";
            string xml = "";


            eBay.Service.Call.GetUserCall api = new eBay.Service.Call.GetUserCall(apiContext);
            //Specify the user ID for which to retrieve the user account details.  
            api.UserID = UserId;
            api.ItemID = ItemId;
            // ReturnAll requests the full detail level, which the registration address fields
            // below are read from.
            api.DetailLevelList = new Service.Core.Soap.DetailLevelCodeTypeCollection();
            api.DetailLevelList.Add(eBay.Service.Core.Soap.DetailLevelCodeType.ReturnAll);
            //Invoke the API call.
            api.Execute();

            if (api.ApiResponse.Ack != Service.Core.Soap.AckCodeType.Failure)
            {
                // The user ID is entity-escaped. The address parts below are URL-encoded, except
                // Country, which is written as its enum value.
                xml += "   <UserID>" + XmlText(api.User.UserID) + "</UserID>" + Environment.NewLine;
                // Without a registration address, the same elements are written empty, so the
                // element set is the same in both cases.
                if (api.User.RegistrationAddress != null)
                {
                    xml += "   <FirstName>" + HttpUtility.UrlEncode(api.User.RegistrationAddress.FirstName) + "</FirstName>" + Environment.NewLine;
                    xml += "   <LastName>" + HttpUtility.UrlEncode(api.User.RegistrationAddress.LastName) + "</LastName>" + Environment.NewLine;
                    xml += "   <Name>" + HttpUtility.UrlEncode(api.User.RegistrationAddress.Name) + "</Name>" + Environment.NewLine;
                    xml += "   <CompanyName>" + HttpUtility.UrlEncode(api.User.RegistrationAddress.CompanyName) + "</CompanyName>" + Environment.NewLine;
                    xml += "   <Street>" + HttpUtility.UrlEncode(api.User.RegistrationAddress.Street) + "</Street>" + Environment.NewLine;
                    xml += "   <Street1>" + HttpUtility.UrlEncode(api.User.RegistrationAddress.Street1) + "</Street1>" + Environment.NewLine;
                    xml += "   <Street2>" + HttpUtility.UrlEncode(api.User.RegistrationAddress.Street2) + "</Street2>" + Environment.NewLine;
                    xml += "   <PostalCode>" + HttpUtility.UrlEncode(api.User.RegistrationAddress.PostalCode) + "</PostalCode>" + Environment.NewLine;
                    xml += "   <CityName>" + HttpUtility.UrlEncode(api.User.RegistrationAddress.CityName) + "</CityName>" + Environment.NewLine;
                    xml += "   <Country>" + api.User.RegistrationAddress.Country + "</Country>" + Environment.NewLine;
                    xml += "   <CountryName>" + HttpUtility.UrlEncode(api.User.RegistrationAddress.CountryName) + "</CountryName>" + Environment.NewLine;
                    xml += "   <StateOrProvince>" + HttpUtility.UrlEncode(api.User.RegistrationAddress.StateOrProvince) + "</StateOrProvince>" + Environment.NewLine;
                }
                else
                {
                    xml += "   <FirstName></FirstName>" + Environment.NewLine;
                    xml += "   <LastName></LastName>" + Environment.NewLine;
                    xml += "   <Name></Name>" + Environment.NewLine;
                    xml += "   <CompanyName></CompanyName>" + Environment.NewLine;
                    xml += "   <Street></Street>" + Environment.NewLine;
                    xml += "   <Street1></Street1>" + Environment.NewLine;
                    xml += "   <Street2></Street2>" + Environment.NewLine;
                    xml += "   <PostalCode></PostalCode>" + Environment.NewLine;
                    xml += "   <CityName></CityName>" + Environment.NewLine;
                    xml += "   <Country></Country>" + Environment.NewLine;
                    xml += "   <CountryName></CountryName>" + Environment.NewLine;
                    xml += "   <StateOrProvince></StateOrProvince>" + Environment.NewLine;

                }
            }
            else
            {
                // On Failure the error element sits inside User, after the timestamp.
                xml += "   <error>" + Environment.NewLine;
                xml += "      <Ack>" + api.ApiResponse.Ack + "</Ack>" + Environment.NewLine;
                xml += "   </error>";
            }
            // The header is built after the body and wraps it. The timestamp comes from the
            // response in both branches.
            data += "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + Environment.NewLine;
            data += "<User>" + Environment.NewLine;
            data += "   <Timestamp>" + api.ApiResponse.Timestamp.ToString() + "</Timestamp>" + Environment.NewLine;
            data += xml;
            data += "</User>" + Environment.NewLine;
            return data;


        }



        /// <summary>
        /// Builds active, sold and unsold listings in three separate paged passes, each up to 200
        /// per page. Each list ends when a page returns fewer than 200 entries, no list at all, or
        /// a Failure ack, which leaves an error element in that list.
        /// Nothing here is caught.
        /// </summary>
        public string GetItemList()
        {
            // data receives the final document. The three list strings collect Item elements
            // during each pass and are joined at the end in the order Active, Unsold, Sold, which
            // differs from the fetch order Active, Sold, Unsold.
            string data = "";
            string activeItems = "";
            string soldItems = "";
            string unsoldItems = "";

            // One call object serves every active page; only the page number changes between
            // requests.
            Service.Call.GetMyeBaySellingCall apiCallList = new Service.Call.GetMyeBaySellingCall(apiContext);



            apiCallList.ActiveList = new ItemListCustomizationType();
            apiCallList.ActiveList.Pagination = new PaginationType();
            apiCallList.ActiveList.Pagination.EntriesPerPage = 200;
            // Include asks for the active list in the response, and the loop below reads items
            // only from that list.
            apiCallList.ActiveList.Include = true;


            //Use this detail if you would to return more information including recommendations from eBay.  Initially this may not be needed.
            apiCallList.ActiveList.IncludeNotes = true;
            // PageNumber is post-incremented before each request, so after the loop it is one more
            // than the number of requests made. With 450 active items the pages hold 200, 200 and
            // 50: three requests run, PageNumber ends at 4, and NumberOfPages reports 3.
            int PageNumber = 1;
            int activeCount = 0;
            //Loop through the Pagination returned as it is limited to 200 per page on Items.
            do
            {
                // A page of exactly 200 items always causes one more request. That extra request
                // counts toward NumberOfPages even when it returns no list.
                apiCallList.ActiveList.Pagination.PageNumber = PageNumber++;
                apiCallList.Execute();
                if (apiCallList.ApiResponse.Ack != Service.Core.Soap.AckCodeType.Failure)
                {
                    // A missing list, or a list without an item array, ends the active pass with
                    // whatever has been collected so far.
                    if (apiCallList.ApiResponse.ActiveList != null && apiCallList.ApiResponse.ActiveList.ItemArray != null)
                    {
                        foreach (ItemType item in apiCallList.ApiResponse.ActiveList.ItemArray)
                        {
                            activeItems += "         <Item>" + Environment.NewLine;
                            activeItems += "            <ItemID>" + item.ItemID + "</ItemID>" + Environment.NewLine;
                            activeItems += "            <Title><![CDATA[" + CData(item.Title) + "]]></Title>" + Environment.NewLine;
                            // SKU and Description use CDATA here, whereas GetOrders entity-escapes
                            // SKUs.
                            activeItems += "            <SKU><![CDATA[" + CData(item.SKU) + "]]></SKU>" + Environment.NewLine;
                            activeItems += "            <Description><![CDATA[" + CData(item.Description) + "]]></Description>" + Environment.NewLine;
                            activeItems += "            <Quantity>" + item.Quantity + "</Quantity>" + Environment.NewLine;
                            activeItems += "            <QuantityAvailable>" + item.QuantityAvailable + "</QuantityAvailable>" + Environment.NewLine;
                            // eBayNotes is only filled because IncludeNotes was requested above.
                            activeItems += "            <eBayNotes>" + item.eBayNotes + "</eBayNotes>" + Environment.NewLine;
                            activeItems += "            <LeadCount>" + item.LeadCount + "</LeadCount>" + Environment.NewLine;
                            activeItems += "            <ListingType>" + item.ListingType + "</ListingType>" + Environment.NewLine;
                            activeItems += "            <TimeLeft>" + item.TimeLeft + "</TimeLeft>" + Environment.NewLine;
                            activeItems += "            <ListingDuration>" + item.ListingDuration + "</ListingDuration>" + Environment.NewLine;
                            activeItems += "            <StartTime>" + item.ListingDetails.StartTime.ToString() + "</StartTime>" + Environment.NewLine;
                            activeItems += "            <EndTime>" + item.ListingDetails.EndTime.ToString() + "</EndTime>" + Environment.NewLine;
                            // The listing URL is URL-encoded like the other free text, so it needs
                            // URLDecode before use.
                            activeItems += "            <ViewItemURL>" + HttpUtility.UrlEncode(item.ListingDetails.ViewItemURL) + "</ViewItemURL>" + Environment.NewLine;
                            activeItems += "            <QuestionCount>" + item.QuestionCount.ToString() + "</QuestionCount>" + Environment.NewLine;
                            if (item.PictureDetails != null)
                            {
                                activeItems += "            <GalleryURL>" + item.PictureDetails.GalleryURL + "</GalleryURL>" + Environment.NewLine;
                            }
                            else
                            {
                                activeItems += "            <GalleryURL></GalleryURL>" + Environment.NewLine;
                            }
                            // Missing picture, price or status data still produces the matching
                            // elements, empty or zero, so items keep a steady shape. CurrencyCode
                            // appears twice per item, once before StartPrice and once before
                            // BuyItNowPrice.
                            if (item.StartPrice != null)
                            {
                                activeItems += "            <CurrencyCode>" + item.StartPrice.currencyID.ToString() + "</CurrencyCode>" + Environment.NewLine;
                                activeItems += "            <StartPrice>" + item.StartPrice.Value.ToString() + "</StartPrice>" + Environment.NewLine;
                            }
                            else
                            {
                                activeItems += "            <CurrencyCode></CurrencyCode>" + Environment.NewLine;
                                activeItems += "            <StartPrice></StartPrice>" + Environment.NewLine;
                            }
                            if (item.BuyItNowPrice != null)
                            {
                                activeItems += "            <CurrencyCode>" + item.BuyItNowPrice.currencyID.ToString() + "</CurrencyCode>" + Environment.NewLine;
                                activeItems += "            <BuyItNowPrice>" + item.BuyItNowPrice.Value.ToString() + "</BuyItNowPrice>" + Environment.NewLine;
                            }
                            else
                            {
                                activeItems += "            <CurrencyCode></CurrencyCode>" + Environment.NewLine;
                                activeItems += "            <BuyItNowPrice></BuyItNowPrice>" + Environment.NewLine;
                            }

                            if (item.SellingStatus != null)
                            {
                                activeItems += "            <BidCount>" + item.SellingStatus.BidCount.ToString() + "</BidCount>" + Environment.NewLine;
                                activeItems += "            <BidderCount>" + item.SellingStatus.BidderCount.ToString() + "</BidderCount>" + Environment.NewLine;
                                activeItems += "            <QuantitySold>" + item.SellingStatus.QuantitySold + "</QuantitySold>" + Environment.NewLine;
                                // HighBidder is written only when present, while a null
                                // SellingStatus yields an empty HighBidder. The element can
                                // therefore be absent for an item that has a status but no high
                                // bidder.
                                if (item.SellingStatus.HighBidder != null)
                                {
                                    activeItems += "            <HighBidder>" + XmlText(item.SellingStatus.HighBidder.UserID) + "</HighBidder>" + Environment.NewLine;
                                }
                            }
                            else
                            {
                                activeItems += "            <BidCount>0</BidCount>" + Environment.NewLine;
                                activeItems += "            <BidderCount>0</BidderCount>" + Environment.NewLine;
                                activeItems += "            <QuantitySold>0</QuantitySold>" + Environment.NewLine;
                                activeItems += "            <HighBidder></HighBidder>" + Environment.NewLine;
                            }
                            if (item.ShippingDetails != null)
                            {
                                // The options collection is concatenated as an object, so the
                                // element holds whatever ToString returns for it.
                                activeItems += "            <ShippingServiceOptions>" + item.ShippingDetails.ShippingServiceOptions + "</ShippingServiceOptions>" + Environment.NewLine;

                            }
                            activeItems += "         </Item>" + Environment.NewLine;
                            // activeCount counts the Item elements written and becomes ItemsCount.
                            activeCount++;

                        }
                    }
                    else
                    {
                        //No more active items
                        break;
                    }
                }
                else
                {

                    // A Failure ack appends an error element to the active list and ends this pass
                    // only; the sold and unsold passes still run.
                    activeItems += "<error>" + Environment.NewLine;
                    activeItems += "    <Ack>" + apiCallList.ApiResponse.Ack + "</Ack>" + Environment.NewLine;
                    activeItems += "</error>";
                    break;
                }
            }
            while (apiCallList.ApiResponse.ActiveList.ItemArray.Count == 200);

            //GetSold

            int SoldCount = 0;
            // A new call object is created for the sold pass, so the active list settings above
            // are not sent again. The unsold pass does the same.
            int SoldPageNumber = 1;

            //Instantiate a GetMyeBaySelling API call with the credentials provided in the ApiContext.
            apiCallList = new Service.Call.GetMyeBaySellingCall(apiContext);

            //Return the seller's sold items.
            apiCallList.SoldList = new ItemListCustomizationType();
            apiCallList.SoldList.Pagination = new PaginationType();
            apiCallList.SoldList.Pagination.EntriesPerPage = 200;
            apiCallList.SoldList.Include = true;


            //Loop through the Pagination returned as it is limited to 200 per page on Orders.
            do
            {
                // Page counting follows the active pass: SoldPageNumber ends one above the number
                // of sold requests.
                apiCallList.SoldList.Pagination.PageNumber = SoldPageNumber++;
                apiCallList.Execute();
                if (apiCallList.ApiResponse.Ack != Service.Core.Soap.AckCodeType.Failure)
                {
                    // Sold results arrive as order transactions rather than items. A missing list
                    // or array ends the pass.
                    if (apiCallList.ApiResponse.SoldList != null && apiCallList.ApiResponse.SoldList.OrderTransactionArray!=null)
                    {
                    
                        foreach (OrderTransactionType oitem in apiCallList.ApiResponse.SoldList.OrderTransactionArray)
                        {
                            
                            // Entries without a Transaction produce no Item element.
                            if (oitem.Transaction!=null)
                            {
                                // Listing data is read from the transaction's Item, so a listing
                                // sold in several transactions appears once per transaction.
                                ItemType item = oitem.Transaction.Item;
                                

                                soldItems += "         <Item>" + Environment.NewLine;
                                soldItems += "            <ItemID>" + item.ItemID + "</ItemID>" + Environment.NewLine;
                                soldItems += "            <Title><![CDATA[" + CData(item.Title) + "]]></Title>" + Environment.NewLine;
                                soldItems += "            <SKU><![CDATA[" + CData(item.SKU) + "]]></SKU>" + Environment.NewLine;
                                soldItems += "            <Description><![CDATA[" + CData(item.Description) + "]]></Description>" + Environment.NewLine;
                                soldItems += "            <Quantity>" + item.Quantity + "</Quantity>" + Environment.NewLine;
                                soldItems += "            <QuantityAvailable>" + item.QuantityAvailable + "</QuantityAvailable>" + Environment.NewLine;
                                soldItems += "            <eBayNotes>" + item.eBayNotes + "</eBayNotes>" + Environment.NewLine;
                                soldItems += "            <LeadCount>" + item.LeadCount + "</LeadCount>" + Environment.NewLine;
                                soldItems += "            <ListingType>" + item.ListingType + "</ListingType>" + Environment.NewLine;
                                soldItems += "            <TimeLeft>" + item.TimeLeft + "</TimeLeft>" + Environment.NewLine;
                                soldItems += "            <ListingDuration>" + item.ListingDuration + "</ListingDuration>" + Environment.NewLine;
                                soldItems += "            <StartTime>" + item.ListingDetails.StartTime.ToString() + "</StartTime>" + Environment.NewLine;
                                soldItems += "            <EndTime>" + item.ListingDetails.EndTime.ToString() + "</EndTime>" + Environment.NewLine;
                                soldItems += "            <ViewItemURL>" + HttpUtility.UrlEncode(item.ListingDetails.ViewItemURL) + "</ViewItemURL>" + Environment.NewLine;
                                soldItems += "            <QuestionCount>" + item.QuestionCount.ToString() + "</QuestionCount>" + Environment.NewLine;
                                if (item.PictureDetails != null)
                                {
                                    soldItems += "            <GalleryURL>" + item.PictureDetails.GalleryURL + "</GalleryURL>" + Environment.NewLine;
                                }
                                else
                                {
                                    soldItems += "            <GalleryURL></GalleryURL>" + Environment.NewLine;
                                }
                                if (item.StartPrice != null)
                                {
                                    soldItems += "            <CurrencyCode>" + item.StartPrice.currencyID.ToString() + "</CurrencyCode>" + Environment.NewLine;
                                    soldItems += "            <StartPrice>" + item.StartPrice.Value.ToString() + "</StartPrice>" + Environment.NewLine;
                                }
                                else
                                {
                                    soldItems += "            <CurrencyCode></CurrencyCode>" + Environment.NewLine;
                                    soldItems += "            <StartPrice></StartPrice>" + Environment.NewLine;
                                }
                                if (item.BuyItNowPrice != null)
                                {
                                    soldItems += "            <CurrencyCode>" + item.BuyItNowPrice.currencyID.ToString() + "</CurrencyCode>" + Environment.NewLine;
                                    soldItems += "            <BuyItNowPrice>" + item.BuyItNowPrice.Value.ToString() + "</BuyItNowPrice>" + Environment.NewLine;
                                }
                                else
                                {
                                    soldItems += "            <CurrencyCode></CurrencyCode>" + Environment.NewLine;
                                    soldItems += "            <BuyItNowPrice></BuyItNowPrice>" + Environment.NewLine;
                                }

                                if (item.SellingStatus != null)
                                {
                                    soldItems += "            <BidCount>" + item.SellingStatus.BidCount.ToString() + "</BidCount>" + Environment.NewLine;
                                    soldItems += "            <BidderCount>" + item.SellingStatus.BidderCount.ToString() + "</BidderCount>" + Environment.NewLine;
                                    soldItems += "            <QuantitySold>" + item.SellingStatus.QuantitySold + "</QuantitySold>" + Environment.NewLine;
                                    if (item.SellingStatus.HighBidder != null)
                                    {
                                        soldItems += "            <HighBidder>" + XmlText(item.SellingStatus.HighBidder.UserID) + "</HighBidder>" + Environment.NewLine;
                                    }
                                }
                                else
                                {
                                    soldItems += "            <BidCount>0</BidCount>" + Environment.NewLine;
                                    soldItems += "            <BidderCount>0</BidderCount>" + Environment.NewLine;
                                    soldItems += "            <QuantitySold>0</QuantitySold>" + Environment.NewLine;
                                    soldItems += "            <HighBidder></HighBidder>" + Environment.NewLine;
                                }
                                if (item.ShippingDetails != null)
                                {
                                    soldItems += "            <ShippingServiceOptions>" + item.ShippingDetails.ShippingServiceOptions + "</ShippingServiceOptions>" + Environment.NewLine;

                                }
                                soldItems += "         </Item>" + Environment.NewLine;
                            }
                        
                        }
                        // SoldCount adds the whole array length, including entries skipped for a
                        // null Transaction, so TransactionsCount can exceed the number of Item
                        // elements. With 200 entries, 3 of them lacking a transaction, the pass
                        // writes 197 Items but counts 200.
                        SoldCount += apiCallList.ApiResponse.SoldList.OrderTransactionArray.Count;
                    }
                    else
                    {

                        //No more sold items
                        break;
                    }
                }
                else
                {

                    // As in the active pass, a Failure leaves an error element in soldItems and
                    // ends only this pass.
                    soldItems += "<error>" + Environment.NewLine;
                    soldItems += "    <Ack>" + apiCallList.ApiResponse.Ack + "</Ack>" + Environment.NewLine;
                    soldItems += "</error>";
                    break;
                }
            }
            while (apiCallList.ApiResponse.SoldList.OrderTransactionArray.Count == 200);


            //GetUnSold
            int UnsoldPageNumber = 1;
            // The unsold pass mirrors the active pass on UnsoldList, with a fresh call object and
            // the same stop rule of fewer than 200 entries.
            int UnSoldCount = 0;


            //Instantiate a GetMyeBaySelling API call with the credentials provided in the ApiContext.
            apiCallList = new Service.Call.GetMyeBaySellingCall(apiContext);

            //Return the seller's unsold items.
            apiCallList.UnsoldList = new ItemListCustomizationType();

            apiCallList.UnsoldList.Pagination = new PaginationType();
            apiCallList.UnsoldList.Pagination.EntriesPerPage = 200;
            apiCallList.UnsoldList.Include = true;


            //Loop through the Pagination returned as it is limited to 200 per page on Items.
            do
            {
                apiCallList.UnsoldList.Pagination.PageNumber = UnsoldPageNumber++;
                apiCallList.Execute();
                if (apiCallList.ApiResponse.Ack != Service.Core.Soap.AckCodeType.Failure)
                {
                    // A missing unsold list or item array ends this pass with what was collected
                    // so far.
                    if (apiCallList.ApiResponse.UnsoldList != null && apiCallList.ApiResponse.UnsoldList.ItemArray != null)
                    {
                        foreach (ItemType item in apiCallList.ApiResponse.UnsoldList.ItemArray)
                        {
                            unsoldItems += "         <Item>" + Environment.NewLine;
                            unsoldItems += "            <ItemID>" + item.ItemID + "</ItemID>" + Environment.NewLine;
                            unsoldItems += "            <Title><![CDATA[" + CData(item.Title) + "]]></Title>" + Environment.NewLine;
                            unsoldItems += "            <SKU><![CDATA[" + CData(item.SKU) + "]]></SKU>" + Environment.NewLine;
                            unsoldItems += "            <Description><![CDATA[" + CData(item.Description) + "]]></Description>" + Environment.NewLine;
                            unsoldItems += "            <Quantity>" + item.Quantity + "</Quantity>" + Environment.NewLine;
                            unsoldItems += "            <QuantityAvailable>" + item.QuantityAvailable + "</QuantityAvailable>" + Environment.NewLine;
                            unsoldItems += "            <eBayNotes>" + item.eBayNotes + "</eBayNotes>" + Environment.NewLine;
                            unsoldItems += "            <LeadCount>" + item.LeadCount + "</LeadCount>" + Environment.NewLine;
                            unsoldItems += "            <ListingType>" + item.ListingType + "</ListingType>" + Environment.NewLine;
                            unsoldItems += "            <TimeLeft>" + item.TimeLeft + "</TimeLeft>" + Environment.NewLine;
                            unsoldItems += "            <ListingDuration>" + item.ListingDuration + "</ListingDuration>" + Environment.NewLine;
                            unsoldItems += "            <StartTime>" + item.ListingDetails.StartTime.ToString() + "</StartTime>" + Environment.NewLine;
                            unsoldItems += "            <EndTime>" + item.ListingDetails.EndTime.ToString() + "</EndTime>" + Environment.NewLine;
                            unsoldItems += "            <ViewItemURL>" + HttpUtility.UrlEncode(item.ListingDetails.ViewItemURL) + "</ViewItemURL>" + Environment.NewLine;
                            unsoldItems += "            <QuestionCount>" + item.QuestionCount.ToString() + "</QuestionCount>" + Environment.NewLine;
                            if (item.PictureDetails != null)
                            {
                                unsoldItems += "            <GalleryURL>" + item.PictureDetails.GalleryURL + "</GalleryURL>" + Environment.NewLine;
                            }
                            else
                            {
                                unsoldItems += "            <GalleryURL></GalleryURL>" + Environment.NewLine;
                            }
                            if (item.StartPrice != null)
                            {
                                unsoldItems += "            <CurrencyCode>" + item.StartPrice.currencyID.ToString() + "</CurrencyCode>" + Environment.NewLine;
                                unsoldItems += "            <StartPrice>" + item.StartPrice.Value.ToString() + "</StartPrice>" + Environment.NewLine;
                            }
                            else
                            {
                                unsoldItems += "            <CurrencyCode></CurrencyCode>" + Environment.NewLine;
                                unsoldItems += "            <StartPrice></StartPrice>" + Environment.NewLine;
                            }
                            if (item.BuyItNowPrice != null)
                            {
                                unsoldItems += "            <CurrencyCode>" + item.BuyItNowPrice.currencyID.ToString() + "</CurrencyCode>" + Environment.NewLine;
                                unsoldItems += "            <BuyItNowPrice>" + item.BuyItNowPrice.Value.ToString() + "</BuyItNowPrice>" + Environment.NewLine;
                            }
                            else
                            {
                                unsoldItems += "            <CurrencyCode></CurrencyCode>" + Environment.NewLine;
                                unsoldItems += "            <BuyItNowPrice></BuyItNowPrice>" + Environment.NewLine;
                            }

                            if (item.SellingStatus != null)
                            {
                                unsoldItems += "            <BidCount>" + item.SellingStatus.BidCount.ToString() + "</BidCount>" + Environment.NewLine;
                                unsoldItems += "            <BidderCount>" + item.SellingStatus.BidderCount.ToString() + "</BidderCount>" + Environment.NewLine;
                                unsoldItems += "            <QuantitySold>" + item.SellingStatus.QuantitySold + "</QuantitySold>" + Environment.NewLine;
                                if (item.SellingStatus.HighBidder != null)
                                {
                                    unsoldItems += "            <HighBidder>" + XmlText(item.SellingStatus.HighBidder.UserID) + "</HighBidder>" + Environment.NewLine;
                                }
                            }
                            else
                            {
                                unsoldItems += "            <BidCount>0</BidCount>" + Environment.NewLine;
                                unsoldItems += "            <BidderCount>0</BidderCount>" + Environment.NewLine;
                                unsoldItems += "            <QuantitySold>0</QuantitySold>" + Environment.NewLine;
                                unsoldItems += "            <HighBidder></HighBidder>" + Environment.NewLine;
                            }
                            if (item.ShippingDetails != null)
                            {
                                unsoldItems += "            <ShippingServiceOptions>" + item.ShippingDetails.ShippingServiceOptions + "</ShippingServiceOptions>" + Environment.NewLine;

                            }
                            unsoldItems += "         </Item>" + Environment.NewLine;

                        }
                        // UnSoldCount adds each page's array length. Every entry here produces one
                        // Item, so the count matches the elements written.
                        UnSoldCount += apiCallList.ApiResponse.UnsoldList.ItemArray.Count;
                    }
                    else
                    {
                        //No more unsold items
                        break;
                    }
                }
                else
                {

                    // A Failure adds an error element to unsoldItems and ends the unsold pass.
                    unsoldItems += "<error>" + Environment.NewLine;
                    unsoldItems += "    <Ack>" + apiCallList.ApiResponse.Ack + "</Ack>" + Environment.NewLine;
                    unsoldItems += "</error>";
                    break;
                }
            }
            while (apiCallList.ApiResponse.UnsoldList.ItemArray.Count == 200);


            // The document is assembled only after all three passes, so an exception in any pass
            // means no text is returned at all.
            data += "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + Environment.NewLine;
            data += "<Items>" + Environment.NewLine;

            data += "   <ActiveList>" + Environment.NewLine;
            // Each NumberOfPages is the request count of its pass, derived from its
            // post-incremented page counter.
            data += "      <NumberOfPages>"+(PageNumber-1)+"</NumberOfPages>" + Environment.NewLine;
            data += "      <ItemsCount>" + activeCount + "</ItemsCount>" + Environment.NewLine;
            // All three Timestamp elements read apiCallList after the unsold pass, so each carries
            // the response time of the last unsold request, not of its own list.
            data += "      <Timestamp>" + apiCallList.ApiResponse.Timestamp.ToString() + "</Timestamp>" + Environment.NewLine;
            data += activeItems;
            data += "   </ActiveList>" + Environment.NewLine;

            data += "   <UnsoldList>" + Environment.NewLine;
            data += "      <NumberOfPages>" + (UnsoldPageNumber-1) + "</NumberOfPages>" + Environment.NewLine;
            data += "      <ItemsCount>" + UnSoldCount + "</ItemsCount>" + Environment.NewLine;
            data += "      <Timestamp>" + apiCallList.ApiResponse.Timestamp.ToString() + "</Timestamp>" + Environment.NewLine;
            data += unsoldItems;
            data += "   </UnsoldList>" + Environment.NewLine;

            data += "   <SoldList>" + Environment.NewLine;
            data += "      <NumberOfPages>" + (SoldPageNumber-1) + "</NumberOfPages>" + Environment.NewLine;
            // The sold list reports TransactionsCount instead of ItemsCount, counting array
            // entries as summed during the sold pass.
            data += "      <TransactionsCount>" + SoldCount + "</TransactionsCount>" + Environment.NewLine;
            data += "      <Timestamp>" + apiCallList.ApiResponse.Timestamp.ToString() + "</Timestamp>" + Environment.NewLine;
            data += soldItems;
            data += "   </SoldList>" + Environment.NewLine;

            data += "</Items>" + Environment.NewLine;

            return data;
        }


    }
}
