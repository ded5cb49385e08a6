// Stand-in for the eBay SDK and Trading API: the seller account that the stand-in's calls answer
// from, kept in an XML file (ApiContext.SoapApiServerUrl) and written back by the calls that
// change it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using eBay.Service.Core.Soap;

namespace eBay.Service.Core.Sdk
{
    public class SellerAccount
    {
        static readonly XmlSerializer Serializer = new XmlSerializer(typeof(SellerAccount));

        public string Token;
        public List<SignInSession> Sessions = new List<SignInSession>();
        public OrderTypeCollection Orders = new OrderTypeCollection();
        public MemberMessageExchangeTypeCollection Questions = new MemberMessageExchangeTypeCollection();
        public List<UserType> Users = new List<UserType>();
        public ItemTypeCollection ActiveListings = new ItemTypeCollection();
        public ItemTypeCollection UnsoldListings = new ItemTypeCollection();
        public FeeTypeCollection RevisionFees = new FeeTypeCollection();
        public List<FeedbackEntry> Feedback = new List<FeedbackEntry>();

        public static SellerAccount Load(string path)
        {
            using (Stream stream = File.OpenRead(path))
            {
                return (SellerAccount)Serializer.Deserialize(stream);
            }
        }

        public void Save(string path)
        {
            using (Stream stream = File.Create(path))
            {
                Serializer.Serialize(stream, this);
            }
        }

        /// <summary>
        /// The transactions of the orders that userID bought from this account.
        /// </summary>
        public IEnumerable<TransactionType> TransactionsBoughtBy(string userID)
        {
            return Orders.Where(o => o.BuyerUserID == userID).SelectMany(o => o.TransactionArray);
        }

        /// <summary>
        /// Whether time lies between from and to, all compared in UTC.
        /// </summary>
        public static bool Between(DateTime time, DateTime from, DateTime to)
        {
            return time.ToUniversalTime() >= from.ToUniversalTime() && time.ToUniversalTime() <= to.ToUniversalTime();
        }

        /// <summary>
        /// The page of all that pagination asks for: page numbers start at 1, and no page size
        /// means one page with everything. more tells whether a later page holds entries.
        /// </summary>
        public static C Page<C, T>(IEnumerable<T> all, PaginationType pagination, out bool more) where C : List<T>, new()
        {
            List<T> list = all.ToList();
            int size = pagination != null && pagination.EntriesPerPage > 0 ? pagination.EntriesPerPage : list.Count;
            int skip = pagination != null && pagination.PageNumber > 1 ? (pagination.PageNumber - 1) * size : 0;
            C page = new C();
            page.AddRange(list.Skip(skip).Take(size));
            more = list.Count > skip + size;
            return page;
        }
    }

    public class SignInSession
    {
        public string SessionID;
        public string RuName;
    }

    public class FeedbackEntry
    {
        public string FeedbackID;
        public string TargetUser;
        public string ItemID;
        public string TransactionID;
        public CommentTypeCodeType CommentType;
        public string CommentText;
    }
}
