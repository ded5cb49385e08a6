// Stand-in for the MWS client library and service: the client answers each request from the
// service's state file (MarketplaceWebServiceConfig.ServiceURL) and writes back what it records.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using MarketplaceWebService.Model;

namespace MarketplaceWebService
{
    public class MarketplaceWebServiceConfig
    {
        public string ServiceURL;
    }

    public class MarketplaceWebServiceException : Exception
    {
        public int StatusCode;
        public string ErrorCode;
        public string ErrorType;
        public string RequestId;
        public string XML;
        public ResponseHeaderMetadata ResponseHeaderMetadata;

        public MarketplaceWebServiceException(string message, int statusCode, string errorCode, string errorType, ResponseHeaderMetadata header)
            : base(message)
        {
            StatusCode = statusCode;
            ErrorCode = errorCode;
            ErrorType = errorType;
            RequestId = header.RequestId;
            ResponseHeaderMetadata = header;
            XML = new XElement("ErrorResponse",
                new XElement("Error", new XElement("Type", errorType), new XElement("Code", errorCode), new XElement("Message", message)),
                new XElement("RequestId", RequestId)).ToString();
        }
    }

    public class MarketplaceWebServiceClient
    {
        readonly string accessKeyId;
        readonly string applicationName;
        readonly string applicationVersion;
        readonly MarketplaceWebServiceConfig config;

        /// <summary>
        /// secretAccessKey is ignored in this stub; the MWS client uses it to sign every request,
        /// so a wrong secret goes unnoticed here.
        /// </summary>
        public MarketplaceWebServiceClient(string accessKeyId, string secretAccessKey, string applicationName, string applicationVersion, MarketplaceWebServiceConfig config)
        {
            this.accessKeyId = accessKeyId;
            this.applicationName = applicationName;
            this.applicationVersion = applicationVersion;
            this.config = config;
        }

        /// <summary>
        /// The Base64 of the MD5 of the stream's bytes from its position to its end.
        /// </summary>
        public static string CalculateContentMD5(Stream content)
        {
            using (MD5 md5 = MD5.Create())
            {
                return Convert.ToBase64String(md5.ComputeHash(content));
            }
        }

        public GetReportCountResponse GetReportCount(GetReportCountRequest request)
        {
            ResponseHeaderMetadata header;
            MerchantRecords merchant = Open(request.Merchant, out header).Merchant(request.Merchant);
            return Answer(new GetReportCountResponse { GetReportCountResult = new GetReportCountResult { Count = merchant.Reports.Count } }, header);
        }

        public GetReportListResponse GetReportList(GetReportListRequest request)
        {
            ResponseHeaderMetadata header;
            MerchantRecords merchant = Open(request.Merchant, out header).Merchant(request.Merchant);
            // Without AvailableFromDate, this stub returns reports of any age; the service counts
            // back only 90 days by default.
            var reports = merchant.Reports.Where(r => (request.Acknowledged == null || r.Acknowledged == request.Acknowledged)
                && (request.AvailableFromDate == null || r.AvailableDate >= request.AvailableFromDate));
            // Without MaxCount, every matching report is returned; the service then returns at
            // most 10.
            if (request.MaxCount != null)
                reports = reports.Take(request.MaxCount.Value);
            return Answer(new GetReportListResponse { GetReportListResult = new GetReportListResult { ReportInfo = reports.ToList() } }, header);
        }

        /// <summary>
        /// Records the request and, since the stand-in processes it at once, marks it _DONE_ and
        /// adds an unacknowledged report of that type, available now.
        /// </summary>
        public RequestReportResponse RequestReport(RequestReportRequest request)
        {
            ResponseHeaderMetadata header;
            ServiceStore store = Open(request.Merchant, out header);
            MerchantRecords merchant = store.Merchant(request.Merchant);
            ReportRequestInfo info = new ReportRequestInfo
            {
                ReportRequestId = NewId(),
                ReportType = request.ReportType,
                StartDate = request.StartDate,
                EndDate = request.EndDate,
                SubmittedDate = DateTime.Now,
                ReportProcessingStatus = "_DONE_"
            };
            merchant.ReportRequests.Add(info);
            merchant.Reports.Add(new ReportInfo { ReportId = NewId(), ReportType = info.ReportType, ReportRequestId = info.ReportRequestId, AvailableDate = info.SubmittedDate });
            store.Save(config.ServiceURL);
            return Answer(new RequestReportResponse { RequestReportResult = new RequestReportResult { ReportRequestInfo = info } }, header);
        }

        public SubmitFeedResponse SubmitFeed(SubmitFeedRequest request)
        {
            ResponseHeaderMetadata header;
            ServiceStore store = Open(request.Merchant, out header);
            MemoryStream content = new MemoryStream();
            request.FeedContent.CopyTo(content);
            content.Position = 0;
            if (CalculateContentMD5(content) != request.ContentMD5)
                throw new MarketplaceWebServiceException("The MD5 of the feed content is not ContentMD5.", 400, "ContentMD5DoesNotMatch", "Sender", header);
            FeedSubmissionInfo info = new FeedSubmissionInfo { FeedSubmissionId = NewId(), FeedType = request.FeedType, SubmittedDate = DateTime.Now, FeedProcessingStatus = "_SUBMITTED_" };
            store.Merchant(request.Merchant).FeedSubmissions.Add(new FeedSubmission { Info = info, FeedContent = Encoding.UTF8.GetString(content.ToArray()) });
            store.Save(config.ServiceURL);
            return Answer(new SubmitFeedResponse { SubmitFeedResult = new SubmitFeedResult { FeedSubmissionInfo = info } }, header);
        }

        /// <summary>
        /// Reads the state file and checks the access key id and the merchant, as the service
        /// does before it acts on a request.
        /// </summary>
        ServiceStore Open(string merchant, out ResponseHeaderMetadata header)
        {
            // ResponseContext is built here from the application name and version, whereas the
            // service sends a value of its own.
            header = new ResponseHeaderMetadata { RequestId = Guid.NewGuid().ToString(), ResponseContext = applicationName + "/" + applicationVersion, Timestamp = DateTime.UtcNow.ToString("o") };
            ServiceStore store = ServiceStore.Load(config.ServiceURL);
            if (accessKeyId != store.AccessKeyId)
                throw new MarketplaceWebServiceException("The access key id is not known to the service.", 403, "InvalidAccessKeyId", "Sender", header);
            if (string.IsNullOrEmpty(merchant))
                throw new MarketplaceWebServiceException("Merchant is required.", 400, "MissingParameter", "Sender", header);
            return store;
        }

        static T Answer<T>(T response, ResponseHeaderMetadata header) where T : Response
        {
            response.ResponseMetadata = new ResponseMetadata { RequestId = header.RequestId };
            response.ResponseHeaderMetadata = header;
            return response;
        }

        static string NewId()
        {
            return Guid.NewGuid().ToString("N");
        }
    }
}
