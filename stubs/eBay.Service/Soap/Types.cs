// Stand-in for the eBay SDK and Trading API: the data types of the calls, with only the members
// that eBay.WebService uses. They double as the records of the seller account file, so each is
// a plain class that XmlSerializer reads and writes.
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace eBay.Service.Core.Soap
{
    /// <summary>
    /// Holds the call and record types as plain public fields, so the seller account file and the
    /// call answers share one set of classes. Here AckCodeType has only Success and Failure, while
    /// the SDK also has Warning among its codes. AmountType.currencyID is a plain string here,
    /// where the SDK types it as the CurrencyCodeType enum. Because the collections derive from
    /// List&lt;T&gt;, XmlSerializer writes each one as a run of child elements named after the item
    /// type, as the test account files spell them.
    /// </summary>
    public enum AckCodeType { Success, Failure }
    public enum DetailLevelCodeType { ReturnAll }
    public enum OrderStatusCodeType { Active, Completed, Cancelled, All }
    public enum TradingRoleCodeType { Seller, Buyer }
    public enum SiteCodeType { US, Germany }
    public enum CommentTypeCodeType { Positive, Neutral, Negative }
    public enum MessageTypeCodeType { All, AskSellerQuestion, ContactTransactionPartner }
    public enum MessageStatusTypeCodeType { Unanswered, Answered }

    public class StringCollection : List<string> { }
    public class DetailLevelCodeTypeCollection : List<DetailLevelCodeType> { }
    public class OrderTypeCollection : List<OrderType> { }
    public class TransactionTypeCollection : List<TransactionType> { }
    public class ExternalTransactionTypeCollection : List<ExternalTransactionType> { }
    public class ItemTypeCollection : List<ItemType> { }
    public class OrderTransactionTypeCollection : List<OrderTransactionType> { }
    public class MemberMessageExchangeTypeCollection : List<MemberMessageExchangeType> { }
    public class FeeTypeCollection : List<FeeType> { }
    public class ShippingServiceOptionsTypeCollection : List<ShippingServiceOptionsType> { }

    public class AmountType
    {
        [XmlAttribute] public string currencyID;
        [XmlText] public double Value;
    }

    public class PaginationType
    {
        public int EntriesPerPage;
        public bool EntriesPerPageSpecified;
        public int PageNumber;
        public bool PageNumberSpecified;
    }

    public class AddressType
    {
        public string Name;
        public string FirstName;
        public string LastName;
        public string CompanyName;
        public string Street;
        public string Street1;
        public string Street2;
        public string PostalCode;
        public string CityName;
        public string StateOrProvince;
        public string Country;
        public string CountryName;
        public string Phone;
    }

    public class UserType
    {
        public string UserID;
        public string Email;
        public AddressType RegistrationAddress;
    }

    public class CheckoutStatusType
    {
        public string Status;
        public string PaymentMethod;
        public string eBayPaymentStatus;
        public DateTime LastModifiedTime;
    }

    public class ShippingServiceOptionsType
    {
        public string ShippingService;
    }

    public class ShipmentType
    {
        public DateTime ShippedTime;
        public string ShipmentTrackingNumber;
        public string ShippingCarrierUsed;
    }

    public class ExternalTransactionType
    {
        public string ExternalTransactionID;
        public DateTime ExternalTransactionTime;
        public AmountType PaymentOrRefundAmount;
    }

    public class VariationType
    {
        public string SKU;
    }

    public class TransactionType
    {
        public string TransactionID;
        public string OrderLineItemID;
        public ItemType Item;
        public VariationType Variation;
        public int QuantityPurchased;
        public AmountType TransactionPrice;
        public UserType Buyer;
    }

    public class OrderType
    {
        public string OrderID;
        public OrderStatusCodeType OrderStatus;
        public DateTime CreatedTime;
        public DateTime PaidTime;
        public CheckoutStatusType CheckoutStatus;
        public AmountType AmountPaid;
        public AmountType AmountSaved;
        public AmountType Total;
        public AmountType Subtotal;
        public string BuyerUserID;
        public string BuyerCheckoutMessage;
        public bool IsMultiLegShipping;
        public ShippingServiceOptionsType ShippingServiceSelected;
        public AddressType ShippingAddress;
        public ExternalTransactionTypeCollection ExternalTransaction = new ExternalTransactionTypeCollection();
        public TransactionTypeCollection TransactionArray = new TransactionTypeCollection();
        public bool Shipped;
        public ShipmentType Shipment;
    }

    public class ListingDetailsType
    {
        public DateTime StartTime;
        public DateTime EndTime;
        public string ViewItemURL;
    }

    public class PictureDetailsType
    {
        public string GalleryURL;
    }

    public class SellingStatusType
    {
        public int BidCount;
        public int BidderCount;
        public int QuantitySold;
        public UserType HighBidder;
    }

    public class ShippingDetailsType
    {
        public ShippingServiceOptionsTypeCollection ShippingServiceOptions = new ShippingServiceOptionsTypeCollection();
    }

    public class ItemType
    {
        public string ItemID;
        public string Title;
        public string SKU;
        public string Description;
        public int Quantity;
        public int QuantityAvailable;
        public string eBayNotes;
        public int LeadCount;
        public string ListingType;
        public string TimeLeft;
        public string ListingDuration;
        public int QuestionCount;
        public ListingDetailsType ListingDetails;
        public PictureDetailsType PictureDetails;
        public AmountType StartPrice;
        public AmountType BuyItNowPrice;
        public SellingStatusType SellingStatus;
        public ShippingDetailsType ShippingDetails;
    }

    public class OrderTransactionType
    {
        public TransactionType Transaction;
    }

    public class MemberMessageType
    {
        public string MessageID;
        public string ParentMessageID;
        public string SenderID;
        public string SenderEmail;
        public MessageTypeCodeType MessageType;
        public string QuestionType;
        public string Subject;
        public string Body;
        public StringCollection RecipientID;
    }

    public class MemberMessageExchangeType
    {
        public ItemType Item;
        public MemberMessageType Question;
        public MemberMessageType Reply;
        public string ReplyItemID;
        public MessageStatusTypeCodeType MessageStatus;
        public DateTime CreationDate;
        public DateTime LastModifiedDate;
    }

    public class FeeType
    {
        public string Name;
        public AmountType Fee;
    }

    public class ItemListCustomizationType
    {
        public bool Include;
        public bool IncludeNotes;
        public PaginationType Pagination;
    }

    public class PaginatedItemArrayType
    {
        public ItemTypeCollection ItemArray;
    }

    public class PaginatedOrderTransactionArrayType
    {
        public OrderTransactionTypeCollection OrderTransactionArray;
    }

    public class AbstractResponseType
    {
        public AckCodeType Ack;
        public DateTime Timestamp;
    }

    public class GetOrdersResponseType : AbstractResponseType
    {
        public OrderTypeCollection OrderArray;
    }

    public class LeaveFeedbackResponseType : AbstractResponseType
    {
        public string FeedbackID;
    }

    public class GetMemberMessagesResponseType : AbstractResponseType
    {
        public MemberMessageExchangeTypeCollection MemberMessage;
    }

    public class GetMyeBaySellingResponseType : AbstractResponseType
    {
        public PaginatedItemArrayType ActiveList;
        public PaginatedItemArrayType UnsoldList;
        public PaginatedOrderTransactionArrayType SoldList;
    }
}
