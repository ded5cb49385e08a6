// Stand-in for the eBay SDK and Trading API: the calls that eBay.WebService makes, each
// answering from the seller account file as the Trading API would.
using System;
using System.Linq;
using eBay.Service.Core.Sdk;
using eBay.Service.Core.Soap;

namespace eBay.Service.Call
{
    public class GeteBayOfficialTimeCall : ApiCall<AbstractResponseType>
    {
        public GeteBayOfficialTimeCall(ApiContext ApiContext) : base(ApiContext) { }

        protected override bool NeedsToken
        {
            get { return false; }
        }

        public DateTime GeteBayOfficialTime()
        {
            Execute();
            return ApiResponse.Timestamp;
        }

        protected override bool Answer(SellerAccount account)
        {
            return true;
        }
    }

    public class GetSessionIDCall : ApiCall<AbstractResponseType>
    {
        public string RuName;
        public string SessionID;

        public GetSessionIDCall(ApiContext ApiContext) : base(ApiContext) { }

        protected override bool NeedsToken
        {
            get { return false; }
        }

        public string GetSessionID(string RuName)
        {
            this.RuName = RuName;
            Execute();
            return SessionID;
        }

        protected override bool Answer(SellerAccount account)
        {
            SessionID = Guid.NewGuid().ToString("N");
            account.Sessions.Add(new SignInSession { SessionID = SessionID, RuName = RuName });
            Save(account);
            return true;
        }
    }

    public class FetchTokenCall : ApiCall<AbstractResponseType>
    {
        public string SessionID;
        public string eBayAuthToken;

        public FetchTokenCall(ApiContext ApiContext) : base(ApiContext) { }

        protected override bool NeedsToken
        {
            get { return false; }
        }

        public string FetchToken(string SessionID)
        {
            this.SessionID = SessionID;
            Execute();
            return eBayAuthToken;
        }

        /// <summary>
        /// In this stub, any session ID that GetSessionID recorded gets the account's token at
        /// once, with no sign-in by the user, and an unknown ID throws ArgumentException; the
        /// service refuses to issue the token until the user has signed in, and the SDK reports
        /// errors as ApiException.
        /// </summary>
        protected override bool Answer(SellerAccount account)
        {
            if (!account.Sessions.Any(s => s.SessionID == SessionID))
                throw new ArgumentException("Unknown session ID: " + SessionID);
            eBayAuthToken = account.Token;
            return true;
        }
    }

    public class GetOrdersCall : ApiCall<GetOrdersResponseType>
    {
        public DetailLevelCodeTypeCollection DetailLevelList;
        public OrderStatusCodeType OrderStatus;
        public TradingRoleCodeType OrderRole;
        public DateTime ModTimeFrom;
        public DateTime ModTimeTo;
        public PaginationType Pagination;
        public bool HasMoreOrders;

        public GetOrdersCall(ApiContext ApiContext) : base(ApiContext) { }

        protected override bool Answer(SellerAccount account)
        {
            // OrderRole and DetailLevelList are not read in this stub; the service uses the role
            // to choose between orders sold and orders bought.
            ApiResponse.OrderArray = SellerAccount.Page<OrderTypeCollection, OrderType>(account.Orders.Where(o =>
                SellerAccount.Between(o.CheckoutStatus.LastModifiedTime, ModTimeFrom, ModTimeTo)
                && (OrderStatus == OrderStatusCodeType.All || o.OrderStatus == OrderStatus)), Pagination, out HasMoreOrders);
            // Like the service, an order with no external transaction carries no ExternalTransaction element.
            foreach (OrderType order in ApiResponse.OrderArray.Where(o => o.ExternalTransaction.Count == 0))
                order.ExternalTransaction = null;
            return true;
        }
    }

    public class AddMemberMessageRTQCall : ApiCall<AbstractResponseType>
    {
        public string ItemID;
        public MemberMessageType MemberMessage;

        public AddMemberMessageRTQCall(ApiContext ApiContext) : base(ApiContext) { }

        protected override bool Answer(SellerAccount account)
        {
            MemberMessageExchangeType exchange = account.Questions.Find(q => q.Question.MessageID == MemberMessage.ParentMessageID);
            if (exchange == null)
                return false;
            exchange.Reply = MemberMessage;
            exchange.ReplyItemID = ItemID;
            exchange.MessageStatus = MessageStatusTypeCodeType.Answered;
            exchange.LastModifiedDate = ApiResponse.Timestamp;
            Save(account);
            return true;
        }
    }

    public class CompleteSaleCall : ApiCall<AbstractResponseType>
    {
        public string OrderID;
        public bool Shipped;
        public ShipmentType Shipment;

        public CompleteSaleCall(ApiContext ApiContext) : base(ApiContext) { }

        protected override bool Answer(SellerAccount account)
        {
            OrderType order = account.Orders.Find(o => o.OrderID == OrderID);
            if (order == null)
                return false;
            order.Shipped = Shipped;
            order.Shipment = Shipment;
            order.CheckoutStatus.LastModifiedTime = ApiResponse.Timestamp;
            Save(account);
            return true;
        }
    }

    public class LeaveFeedbackCall : ApiCall<LeaveFeedbackResponseType>
    {
        public CommentTypeCodeType CommentType;
        public string ItemID;
        public string TransactionID;
        public string TargetUser;
        public string CommentText;

        public LeaveFeedbackCall(ApiContext ApiContext) : base(ApiContext) { }

        protected override bool Answer(SellerAccount account)
        {
            if (!account.TransactionsBoughtBy(TargetUser).Any(t => t.Item.ItemID == ItemID && t.TransactionID == TransactionID))
                return false;
            ApiResponse.FeedbackID = (account.Feedback.Count + 1).ToString();
            account.Feedback.Add(new FeedbackEntry
            {
                FeedbackID = ApiResponse.FeedbackID,
                TargetUser = TargetUser,
                ItemID = ItemID,
                TransactionID = TransactionID,
                CommentType = CommentType,
                CommentText = CommentText
            });
            Save(account);
            return true;
        }
    }

    public class ReviseItemCall : ApiCall<AbstractResponseType>
    {
        public ItemType Item;
        public bool VerifyOnly;
        public FeeTypeCollection FeeList;

        public ReviseItemCall(ApiContext ApiContext) : base(ApiContext) { }

        /// <summary>
        /// Revises the active listing Item.ItemID with the fields that Item carries, or only
        /// checks that it can when VerifyOnly; answers the revision fees.
        /// </summary>
        public FeeTypeCollection ReviseItem(ItemType Item, StringCollection DeletedFieldList, bool VerifyOnly)
        {
            // DeletedFieldList is ignored in this stub; with the SDK it names fields to remove
            // from the listing.
            this.Item = Item;
            this.VerifyOnly = VerifyOnly;
            Execute();
            return FeeList;
        }

        protected override bool Answer(SellerAccount account)
        {
            ItemType listing = account.ActiveListings.Find(i => i.ItemID == Item.ItemID);
            if (listing == null)
                return false;
            if (!VerifyOnly)
            {
                // Only SKU is copied onto the listing; the service revises every field that Item
                // sets.
                if (Item.SKU != null)
                    listing.SKU = Item.SKU;
                Save(account);
            }
            FeeList = account.RevisionFees;
            return true;
        }
    }

    public class GetMemberMessagesCall : ApiCall<GetMemberMessagesResponseType>
    {
        public DateTime StartCreationTime;
        public DateTime EndCreationTime;
        public MessageTypeCodeType MailMessageType;
        public PaginationType Pagination;

        public GetMemberMessagesCall(ApiContext ApiContext) : base(ApiContext) { }

        protected override bool Answer(SellerAccount account)
        {
            ApiResponse.MemberMessage = SellerAccount.Page<MemberMessageExchangeTypeCollection, MemberMessageExchangeType>(account.Questions.Where(q =>
                SellerAccount.Between(q.CreationDate, StartCreationTime, EndCreationTime)
                && (MailMessageType == MessageTypeCodeType.All || q.Question.MessageType == MailMessageType)), Pagination, out _);
            // Like the service, an empty page carries no MemberMessage element.
            if (ApiResponse.MemberMessage.Count == 0)
                ApiResponse.MemberMessage = null;
            return true;
        }
    }

    public class GetUserCall : ApiCall<AbstractResponseType>
    {
        public string UserID;
        public string ItemID;
        public DetailLevelCodeTypeCollection DetailLevelList;
        public UserType User;

        public GetUserCall(ApiContext ApiContext) : base(ApiContext) { }

        protected override bool Answer(SellerAccount account)
        {
            User = account.Users.Find(u => u.UserID == UserID);
            if (User == null)
                return false;
            // The address is given only to the seller of an item that the user bought.
            if (!account.TransactionsBoughtBy(UserID).Any(t => t.Item.ItemID == ItemID))
                User.RegistrationAddress = null;
            return true;
        }
    }

    public class GetMyeBaySellingCall : ApiCall<GetMyeBaySellingResponseType>
    {
        public ItemListCustomizationType ActiveList;
        public ItemListCustomizationType UnsoldList;
        public ItemListCustomizationType SoldList;

        public GetMyeBaySellingCall(ApiContext ApiContext) : base(ApiContext) { }

        protected override bool Answer(SellerAccount account)
        {
            if (ActiveList != null && ActiveList.Include)
                ApiResponse.ActiveList = new PaginatedItemArrayType { ItemArray = SellerAccount.Page<ItemTypeCollection, ItemType>(account.ActiveListings, ActiveList.Pagination, out _) };
            if (UnsoldList != null && UnsoldList.Include)
                ApiResponse.UnsoldList = new PaginatedItemArrayType { ItemArray = SellerAccount.Page<ItemTypeCollection, ItemType>(account.UnsoldListings, UnsoldList.Pagination, out _) };
            if (SoldList != null && SoldList.Include)
                ApiResponse.SoldList = new PaginatedOrderTransactionArrayType
                {
                    OrderTransactionArray = SellerAccount.Page<OrderTransactionTypeCollection, OrderTransactionType>(
                        account.Orders.SelectMany(o => o.TransactionArray).Select(t => new OrderTransactionType { Transaction = t }), SoldList.Pagination, out _)
                };
            return true;
        }
    }
}
