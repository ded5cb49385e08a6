// Stand-in for the MWS client library and service: the requests, responses and records of the
// calls that Amazon.WebService makes. The records double as the contents of the service's state
// file, and the responses write themselves as XML with XmlSerializer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace MarketplaceWebService.Model
{
    public class GetReportCountRequest
    {
        public string Merchant;
    }

    public class GetReportListRequest
    {
        public string Merchant;
        public int? MaxCount;
        public bool? Acknowledged;
        public DateTime? AvailableFromDate;
    }

    public class RequestReportRequest
    {
        public string Merchant;
        public string ReportType;
        public DateTime StartDate;
        public DateTime EndDate;
    }

    public class SubmitFeedRequest
    {
        public string Merchant;
        public string FeedType;
        public Stream FeedContent;
        public string ContentMD5;
    }

    public class ReportInfo
    {
        public string ReportId;
        public string ReportType;
        public string ReportRequestId;
        public DateTime AvailableDate;
        public bool Acknowledged;
    }

    public class ReportRequestInfo
    {
        public string ReportRequestId;
        public string ReportType;
        public DateTime StartDate;
        public DateTime EndDate;
        public DateTime SubmittedDate;
        public string ReportProcessingStatus;
    }

    public class FeedSubmissionInfo
    {
        public string FeedSubmissionId;
        public string FeedType;
        public DateTime SubmittedDate;
        public string FeedProcessingStatus;
    }

    public class ResponseMetadata
    {
        public string RequestId;

        public bool IsSetRequestId()
        {
            return RequestId != null;
        }
    }

    public class ResponseHeaderMetadata
    {
        public string RequestId;
        public string ResponseContext;
        public string Timestamp;

        public override string ToString()
        {
            return "RequestId: " + RequestId + ", ResponseContext: " + ResponseContext + ", Timestamp: " + Timestamp;
        }
    }

    public abstract class Response
    {
        public ResponseMetadata ResponseMetadata;
        [XmlIgnore] public ResponseHeaderMetadata ResponseHeaderMetadata;

        public bool IsSetResponseMetadata()
        {
            return ResponseMetadata != null;
        }

        /// <summary>
        /// The XML is what XmlSerializer writes, so unlike the library's ToXML it carries no MWS
        /// namespace.
        /// </summary>
        public string ToXML()
        {
            StringWriter writer = new StringWriter();
            new XmlSerializer(GetType()).Serialize(writer, this);
            return writer.ToString();
        }
    }

    public class GetReportCountResult
    {
        public int? Count;

        public bool IsSetCount()
        {
            return Count.HasValue;
        }
    }

    public class GetReportCountResponse : Response
    {
        public GetReportCountResult GetReportCountResult;

        public bool IsSetGetReportCountResult()
        {
            return GetReportCountResult != null;
        }
    }

    /// <summary>
    /// Unlike the library's result, this one has no NextToken or HasNext, so a list always comes
    /// back in one answer.
    /// </summary>
    public class GetReportListResult
    {
        [XmlElement("ReportInfo")] public List<ReportInfo> ReportInfo;
    }

    public class GetReportListResponse : Response
    {
        public GetReportListResult GetReportListResult;
    }

    public class RequestReportResult
    {
        public ReportRequestInfo ReportRequestInfo;
    }

    public class RequestReportResponse : Response
    {
        public RequestReportResult RequestReportResult;
    }

    public class SubmitFeedResult
    {
        public FeedSubmissionInfo FeedSubmissionInfo;
    }

    public class SubmitFeedResponse : Response
    {
        public SubmitFeedResult SubmitFeedResult;
    }
}
