// Stand-in for the MWS client library and service: the service's state, kept in an XML file
// (MarketplaceWebServiceConfig.ServiceURL): the access key id it accepts and, for each merchant,
// its report requests, reports and feed submissions.
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using MarketplaceWebService.Model;

namespace MarketplaceWebService
{
    public class ServiceStore
    {
        static readonly XmlSerializer Serializer = new XmlSerializer(typeof(ServiceStore));

        public string AccessKeyId;
        [XmlElement("Merchant")] public List<MerchantRecords> Merchants = new List<MerchantRecords>();

        public static ServiceStore Load(string path)
        {
            using (Stream stream = File.OpenRead(path))
            {
                return (ServiceStore)Serializer.Deserialize(stream);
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
        /// The records of merchant, added empty when the store has none yet.
        /// </summary>
        public MerchantRecords Merchant(string id)
        {
            MerchantRecords merchant = Merchants.Find(m => m.Id == id);
            if (merchant == null)
            {
                merchant = new MerchantRecords { Id = id };
                Merchants.Add(merchant);
            }
            return merchant;
        }
    }

    public class MerchantRecords
    {
        [XmlAttribute] public string Id;
        public List<ReportRequestInfo> ReportRequests = new List<ReportRequestInfo>();
        public List<ReportInfo> Reports = new List<ReportInfo>();
        public List<FeedSubmission> FeedSubmissions = new List<FeedSubmission>();
    }

    public class FeedSubmission
    {
        public FeedSubmissionInfo Info;
        public string FeedContent;
    }
}
