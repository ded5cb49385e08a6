/*
 * Tests Amazon.WebService against an XML store file in a temporary path that is handed in as
 * ServiceURL. The constructor writes merchant M1 with three reports of different age and
 * acknowledgement, plus a small tab-separated feed; Dispose deletes both files. Each test builds
 * its service through Service, which calls CreateService before any request, and then reads the
 * answers and the store file back.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Amazon;
using Xunit;

namespace Backend.Tests
{
    public class AmazonWebServiceTests : IDisposable
    {
        /// <summary>
        /// The store's XML holds the key, the merchant and its reports; requests change it, so
        /// tests read it back to see their effect.
        /// </summary>
        readonly string store = Path.GetTempFileName();
        readonly string feed = Path.GetTempFileName();

        public AmazonWebServiceTests()
        {
            // AvailableDate is `days` before now in round-trip "o" format, so report ages stay
            // fixed relative to when the test runs.
            Func<string, int, bool, string> report = (id, days, acknowledged) => "<ReportInfo><ReportId>" + id + "</ReportId><ReportType>_T_</ReportType>"
                + "<AvailableDate>" + DateTime.UtcNow.AddDays(-days).ToString("o") + "</AvailableDate><Acknowledged>" + (acknowledged ? "true" : "false") + "</Acknowledged></ReportInfo>";
            // R1 is two days old and unacknowledged, R2 three days old but acknowledged, and R3
            // forty days old and unacknowledged.
            File.WriteAllText(store, "<ServiceStore><AccessKeyId>KEY</AccessKeyId><Merchant Id='M1'><Reports>"
                + report("R1", 2, false) + report("R2", 3, true) + report("R3", 40, false) + "</Reports></Merchant></ServiceStore>");
            File.WriteAllText(feed, "sku\tquantity\nA1\t3\n");
        }

        public void Dispose()
        {
            File.Delete(store);
            File.Delete(feed);
        }

        /// <summary>
        /// The default key and merchant match the store; the error test passes others to provoke
        /// failures.
        /// </summary>
        WebService Service(string key = "KEY", string merchant = "M1")
        {
            WebService service = new WebService { accessKeyId = key, secretAccessKey = "s", merchantId = merchant, applicationName = "Test", applicationVersion = "1", ServiceURL = store };
            service.CreateService();
            return service;
        }

        static string[] ReportIds(string xml)
        {
            return XDocument.Parse(xml).Descendants("ReportId").Select(e => e.Value).ToArray();
        }

        [Fact]
        public void GetReportCountCountsTheMerchantsReports()
        {
            string answer = Service().GetReportCount();
            // The answer is flattened text with names and values run together; Count3 counts all
            // three reports, acknowledged and old ones included.
            Assert.StartsWith("GetReportCountResult                Count3            ResponseMetadata                RequestId", answer);
            Assert.Contains("ResponseContext                    Test/1", answer);
        }

        [Fact]
        public void GetReportListLeavesOutAcknowledgedAndOlderReports()
        {
            WebService service = Service();
            string xml = service.GetReportList();
            // Only R1 passes, because R2 is acknowledged and R3 is forty days old.
            Assert.Equal(new[] { "R1" }, ReportIds(xml));
            Assert.Equal(xml, service.XML);
        }

        [Fact]
        public void RequestReportAddsAReport()
        {
            WebService service = Service();
            XElement info = XDocument.Parse(service.RequestReport()).Descendants("ReportRequestInfo").Single();
            Assert.Equal("_GET_FLAT_FILE_ORDERS_DATA_", info.Element("ReportType").Value);
            Assert.Equal("_DONE_", info.Element("ReportProcessingStatus").Value);
            Assert.Equal(DateTime.Today.AddDays(-1), DateTime.Parse(info.Element("StartDate").Value));
            // The count goes from 3 to 4, and the list gains only the new report, giving R1 plus
            // it, 2 in all.
            Assert.Contains("Count4", service.GetReportCount());
            Assert.Equal(2, ReportIds(service.GetReportList()).Length);
        }

        [Fact]
        public void SubmitFeedRecordsTheSubmission()
        {
            WebService service = Service();
            XElement info = XDocument.Parse(service.SubmitFeed("_POST_FLAT_FILE_INVLOADER_DATA_", feed)).Descendants("FeedSubmissionInfo").Single();
            Assert.Equal("200", service.StatusCode);
            Assert.Equal("_POST_FLAT_FILE_INVLOADER_DATA_", info.Element("FeedType").Value);
            Assert.Equal("_SUBMITTED_", info.Element("FeedProcessingStatus").Value);
            // The feed's row is stored in the store file itself.
            Assert.Contains("A1\t3", File.ReadAllText(store));
        }

        [Fact]
        public void ServiceErrorsAreReported()
        {
            // With a wrong key, GetReportCount catches the error and returns it as text, while
            // GetReportList below throws instead.
            string answer = Service("WRONG").GetReportCount();
            Assert.StartsWith("Caught Exception: ", answer);
            Assert.Contains("Response Status Code: 403Error Code: InvalidAccessKeyIdError Type: Sender", answer);

            // With an empty merchant id, the service answers an HTTP 400 MissingParameter as XML
            // rather than throwing.
            WebService service = Service(merchant: "");
            Assert.Equal(service.SubmitFeed("_T_", feed), service.XML);
            Assert.Equal("400", service.StatusCode);
            Assert.Equal("MissingParameter", XDocument.Parse(service.XML).Descendants("Code").Single().Value);
            Assert.Throws<MarketplaceWebService.MarketplaceWebServiceException>(() => Service("WRONG").GetReportList());
        }
    }
}
