/*
 * Wraps a Marketplace Web Service client for COM callers. The caller sets the credential and
 * endpoint properties, calls CreateService to build the client, then calls a report or feed
 * method. Each method reads merchantId and the shared client and returns a string. GetReportCount
 * builds a text summary in ServerResponse, while the other three return the response serialized as
 * XML and keep it in XML. Results live in instance properties, so each call overwrites what the
 * previous one left there.
 */
using System;
using System.IO;
using Amazon;
using MarketplaceWebService;
using MarketplaceWebService.Model;
using Microsoft.Win32;
using System.Runtime.InteropServices;

namespace Amazon
{
    /// <summary>
    /// The fixed Guid identifies this interface to COM clients, so changing it breaks existing
    /// registrations.
    /// </summary>
    [Guid("F484759E-1FFB-4ECC-A936-89E540C46CD5")]
    [ComVisible(true)]
    public interface IAmazon
    {
        String accessKeyId { get; set; }
        String secretAccessKey { get; set; }
        String merchantId { get; set; }
        String marketplaceId { get; set; }
        String applicationName { get; set; }
        String applicationVersion { get; set; }
        String ServiceURL { get; set; }
        String ServerResponse { get; set; }
        String XML { get; set; }
        String StatusCode { get; set; }
        void CreateService();
        String GetReportCount();
        String GetReportList();
        String RequestReport();
        String SubmitFeed(String FeedType, String FilePath);
    }

    /// <summary>
    /// With ClassInterfaceType.None, COM clients see the class only through IAmazon, and its events
    /// are described by IAmazon_Events.
    /// </summary>
    [Guid("9E95FAB6-0215-4588-B260-A8897835653F")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IAmazon_Events))]
    [ComVisible(true)]
    public class WebService : IAmazon
    {
        private string _accessKeyId;
        private string _secretAccessKey;
        private string _merchantId;
        private string _marketplaceId;
        private string _applicationName;
        private string _applicationVersion;
        private string _ServiceURL;
        private string _ServerResponse;
        private string _XML;
        private string _StatusCode;
        /// <summary>
        /// This stays null until CreateService runs, and every operation calls through it, so an
        /// operation called first throws NullReferenceException.
        /// </summary>
        public MarketplaceWebServiceClient service;
        public MarketplaceWebServiceConfig config;

        public String accessKeyId { get => _accessKeyId; set => _accessKeyId = value; }
        public String secretAccessKey { get => _secretAccessKey; set => _secretAccessKey = value; }
        public String merchantId { get => _merchantId; set => _merchantId = value; }
        public String marketplaceId { get => _marketplaceId; set => _marketplaceId = value; }
        public String applicationName { get => _applicationName; set => _applicationName = value; }
        public String applicationVersion { get => _applicationVersion; set => _applicationVersion = value; }
        public String ServiceURL { get => _ServiceURL; set => _ServiceURL = value; }
        public String ServerResponse { get => _ServerResponse; set => _ServerResponse = value; }
        public string XML { get => _XML; set => _XML = value; }
        public string StatusCode { get => _StatusCode; set => _StatusCode = value; }

        public String GetReportCount()
        {
            // Resetting here keeps text from an earlier call out of the result. Later lines append
            // labels and values with no separators, so a count of 3 yields "GetReportCountResult
            // Count3".
            ServerResponse = "";

            GetReportCountRequest request = new GetReportCountRequest();
            request.Merchant = merchantId;

            try
            {
                GetReportCountResponse response = service.GetReportCount(request);


                // Each optional section is appended only when the response reports that part as
                // set.
                if (response.IsSetGetReportCountResult())
                {
                    ServerResponse = ServerResponse + "GetReportCountResult";
                    GetReportCountResult getReportCountResult = response.GetReportCountResult;
                    if (getReportCountResult.IsSetCount())
                    {
                        ServerResponse = ServerResponse + "                Count";
                        ServerResponse = ServerResponse + getReportCountResult.Count;
                    }
                }

                if (response.IsSetResponseMetadata())
                {
                    ServerResponse = ServerResponse + "            ResponseMetadata";
                    ResponseMetadata responseMetadata = response.ResponseMetadata;
                    if (responseMetadata.IsSetRequestId())
                    {
                        ServerResponse = ServerResponse + "                RequestId";
                        ServerResponse = ServerResponse + responseMetadata.RequestId;
                    }
                }
                // Header metadata is appended without a set check, after the optional sections.
                ServerResponse = ServerResponse + "            ResponseHeaderMetadata";
                ServerResponse = ServerResponse + "                RequestId";
                ServerResponse = ServerResponse + "                    " + response.ResponseHeaderMetadata.RequestId;
                ServerResponse = ServerResponse + "                ResponseContext";
                ServerResponse = ServerResponse + "                    " + response.ResponseHeaderMetadata.ResponseContext;
                ServerResponse = ServerResponse + "                Timestamp";
                ServerResponse = ServerResponse + "                    " + response.ResponseHeaderMetadata.Timestamp;

            }
            catch (MarketplaceWebServiceException ex)
            {
                // Service errors are folded into the returned text instead of being thrown, so the
                // caller gets one string either way.
                ServerResponse += "Caught Exception: " + ex.Message;
                ServerResponse += "Response Status Code: " + ex.StatusCode;
                ServerResponse += "Error Code: " + ex.ErrorCode;
                ServerResponse += "Error Type: " + ex.ErrorType;
                ServerResponse += "Request ID: " + ex.RequestId;
                ServerResponse += "XML: " + ex.XML;
                ServerResponse += "ResponseHeaderMetadata: " + ex.ResponseHeaderMetadata;
            }
            return ServerResponse;
        }

        public String GetReportList()
        {
            ServerResponse = "";
            GetReportListRequest request = new GetReportListRequest();
            request.Merchant = merchantId;
            // This asks for at most 10 unacknowledged reports.
            request.MaxCount = 10;
            request.Acknowledged = false;
            // DateTime.Today is local midnight, so the window covers 30 whole days plus today so
            // far.
            request.AvailableFromDate = DateTime.Today.AddDays(-30);

            GetReportListResponse response = service.GetReportList(request);
            // The response is kept in XML and returned, and ServerResponse stays empty for this
            // call.
            XML = response.ToXML();
            return XML;
        }

        public String RequestReport()
        {
            ServerResponse = "";
            RequestReportRequest request = new RequestReportRequest();
            request.Merchant = merchantId;
            // The range runs from local midnight yesterday to the current moment, so it spans up
            // to about 48 hours.
            request.StartDate = DateTime.Today.AddDays(-1);
            request.EndDate = DateTime.Now;
            request.ReportType = "_GET_FLAT_FILE_ORDERS_DATA_";
            RequestReportResponse response = service.RequestReport(request);
            XML = response.ToXML();
            return XML;
        }

        public String SubmitFeed(String FeedType, String FilePath)
        {
            ServerResponse = "";
            SubmitFeedRequest request = new SubmitFeedRequest();
            request.Merchant = merchantId;
            request.FeedType = FeedType;
            // The file is opened read-only. Errors opening it are raised before the try block, so
            // they do not set StatusCode or XML.
            request.FeedContent = File.Open(FilePath, FileMode.Open, FileAccess.Read);
            // Computing the MD5 reads the stream to its end, so rewinding on the next line lets
            // the upload send the whole file.
            request.ContentMD5 = MarketplaceWebServiceClient.CalculateContentMD5(request.FeedContent);
            request.FeedContent.Position = 0;

            try
            {
                SubmitFeedResponse response = service.SubmitFeed(request);
                XML = response.ToXML();
                // Success is recorded as the literal "200" rather than read from the response.
                StatusCode = "200";
            }
            catch (MarketplaceWebServiceException ex)
            {
                // On a service error, StatusCode holds the HTTP status from the exception and XML
                // holds the error body, which is what the method returns.
                StatusCode = Convert.ToString(ex.StatusCode);
                XML = ex.XML;
            }
            finally
            {
                // The feed file is closed whether the upload succeeded or failed.
                request.FeedContent.Close();
            }
            return XML;
        }

        public void CreateService()
        {
            // Each call builds a fresh config and client, replacing the previous ones. Property
            // changes made afterward take effect only on the next CreateService call.
            config = new MarketplaceWebServiceConfig();
            config.ServiceURL = ServiceURL;
            service = new MarketplaceWebServiceClient(accessKeyId, secretAccessKey, applicationName, applicationVersion, config);
        }
    }
}
