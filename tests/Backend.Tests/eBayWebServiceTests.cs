/*
 * Tests eBay.WebService against the seller account stub by passing a temporary account file path
 * as APIServerUrl. WriteAccount writes token T1 and two orders with different modification times
 * and buyers. It also adds one unanswered question about I1, buyer b1's registration address, a
 * chosen number of active listings with SKU OLD, one unsold listing and a revision fee. Each test
 * gets a service through Service and reads XML strings back. Those strings percent-encode text
 * values as UTF-8, as in %c3%b6 for ö.
 */
using System;
using System.IO;
using System.Linq;
using eBay;
using Xunit;

namespace Backend.Tests
{
    public class eBayWebServiceTests : IDisposable
    {
        /// <summary>
        /// The account file that stands in for the Trading API; calls that change the account write
        /// it back.
        /// </summary>
        readonly string path = Path.GetTempFileName();

        /// <summary>
        /// Listing details are shared by every item the account file holds.
        /// </summary>
        const string Details = "<ListingDetails><StartTime>2026-01-01T00:00:00Z</StartTime><EndTime>2026-03-01T00:00:00Z</EndTime><ViewItemURL>http://x/1</ViewItemURL></ListingDetails>";

        static string Order(string id, string modified, string buyer, string item, string variation)
        {
            return "<OrderType><OrderID>" + id + "</OrderID><OrderStatus>Completed</OrderStatus><CreatedTime>2026-01-02T03:04:05Z</CreatedTime>"
                + "<CheckoutStatus><Status>Complete</Status><PaymentMethod>PayPal</PaymentMethod><eBayPaymentStatus>NoPaymentFailure</eBayPaymentStatus><LastModifiedTime>" + modified + "</LastModifiedTime></CheckoutStatus>"
                + "<AmountPaid currencyID='EUR'>12.5</AmountPaid><AmountSaved currencyID='EUR'>0</AmountSaved><Total currencyID='EUR'>12.5</Total><Subtotal currencyID='EUR'>10</Subtotal>"
                + "<BuyerUserID>" + buyer + "</BuyerUserID><BuyerCheckoutMessage>Hi &amp; bye</BuyerCheckoutMessage><ShippingServiceSelected><ShippingService>DHL</ShippingService></ShippingServiceSelected>"
                + "<ShippingAddress><Name>J\u00f6rg B</Name><Country>DE</Country></ShippingAddress><TransactionArray><TransactionType><TransactionID>T9</TransactionID>"
                + "<Item><ItemID>" + item + "</ItemID><Title>Hose</Title><SKU>S1</SKU>" + Details + "</Item>" + variation
                + "<QuantityPurchased>1</QuantityPurchased><TransactionPrice currencyID='EUR'>10</TransactionPrice><Buyer><Email>" + buyer + "@x.de</Email></Buyer></TransactionType></TransactionArray></OrderType>";
        }

        public eBayWebServiceTests()
        {
            WriteAccount(1);
        }

        /// <summary>
        /// This rewrites the whole file, replacing any changes made earlier. With `listings` set to
        /// n, it writes active listings L0 to L(n-1).
        /// </summary>
        void WriteAccount(int listings)
        {
            File.WriteAllText(path, "<SellerAccount><Token>T1</Token><Orders>"
                + Order("O1", "2026-01-10T00:00:00Z", "b1", "I1", "<Variation><SKU>S1-RED</SKU></Variation>")
                + Order("O2", "2026-02-10T00:00:00Z", "b2", "I2", "") + "</Orders>"
                + "<Questions><MemberMessageExchangeType><Item><ItemID>I1</ItemID></Item><Question><MessageID>M1</MessageID><SenderID>b2</SenderID>"
                + "<MessageType>AskSellerQuestion</MessageType><Subject>Gr\u00f6\u00dfe?</Subject></Question><CreationDate>2026-01-05T00:00:00Z</CreationDate></MemberMessageExchangeType></Questions>"
                + "<Users><UserType><UserID>b1</UserID><RegistrationAddress><FirstName>J\u00f6rg</FirstName><Country>DE</Country></RegistrationAddress></UserType></Users><ActiveListings>"
                + string.Concat(Enumerable.Range(0, listings).Select(i => "<ItemType><ItemID>L" + i + "</ItemID><SKU>OLD</SKU>" + Details + "</ItemType>"))
                + "</ActiveListings><UnsoldListings><ItemType><ItemID>U1</ItemID>" + Details + "</ItemType></UnsoldListings>"
                + "<RevisionFees><FeeType><Name>ListingFee</Name><Fee currencyID='EUR'>0.35</Fee></FeeType></RevisionFees></SellerAccount>");
        }

        public void Dispose()
        {
            File.Delete(path);
        }

        /// <summary>
        /// The default T1 matches the account token; another token makes every token-checked call
        /// fail.
        /// </summary>
        WebService Service(string token = "T1")
        {
            WebService service = new WebService { APIServerUrl = path, eBayToken = token };
            Assert.True(service.CreateService());
            return service;
        }

        static string Iso(DateTime time)
        {
            return time.ToString("o");
        }

        [Fact]
        public void SignInGivesTheAccountTokenAndGetBayTimeTheCurrentTime()
        {
            // With no token, the sign-in URL and getAuthToken still work, and getAuthToken hands
            // back the account's T1. CreateService is called again once the token is set.
            WebService service = Service(null);
            string url = service.GetSignInURL();
            Assert.EndsWith("&SessID=" + service.SessionID, url);
            service.eBayToken = service.getAuthToken();
            Assert.Equal("T1", service.eBayToken);
            service.CreateService();
            DateTime time = DateTime.Parse(service.GetBayTime());
            // The stub stamps each response with the current UTC time, so a one-minute window on
            // either side is enough.
            Assert.InRange(time, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddMinutes(1));
        }

        [Fact]
        public void GetOrdersListsTheOrdersModifiedInTheRange()
        {
            // O1 was modified on January 10 and falls in the range, but O2, modified on February
            // 10, does not. The total is formatted in the current culture. Text values are
            // URL-encoded, so & becomes %26 and a space becomes +.
            string xml = Service().GetOrders("2026-01-01T00:00:00Z", "2026-01-31T00:00:00Z", 1);
            Assert.Contains("<HasMoreOrders>False</HasMoreOrders>", xml);
            Assert.Contains("<OrderArrayCount>1</OrderArrayCount>", xml);
            Assert.Contains("<OrderID>O1</OrderID>", xml);
            Assert.DoesNotContain("O2", xml);
            Assert.Contains("<Total>" + 12.5.ToString() + "</Total>", xml);
            Assert.Contains("<BuyerCheckoutMessage>Hi+%26+bye</BuyerCheckoutMessage>", xml);
            Assert.Contains("<Email>b1@x.de</Email>", xml);
            Assert.Contains("<Name>J%c3%b6rg+B</Name>", xml);
            // The variation's SKU S1-RED is expected in the order, besides the item's own S1.
            Assert.Contains("<SKU>S1-RED</SKU>", xml);
        }

        [Fact]
        public void ConfirmShippingMovesTheOrderToNow()
        {
            WebService service = Service();
            string from = Iso(DateTime.UtcNow.AddHours(-1)), to = Iso(DateTime.UtcNow.AddMinutes(1));
            // Neither fixed modification time lies in the last hour, so the range starts empty.
            Assert.Contains("<OrderArrayCount>0</OrderArrayCount>", service.GetOrders(from, to, 1));
            Assert.StartsWith("<CompleteSale>", service.ConfirmShipping("O1", Iso(DateTime.UtcNow), "TRK1", "DHL"));
            // The upper bound is taken again after the confirmation, so it covers the moment
            // ConfirmShipping stamped.
            string xml = service.GetOrders(from, Iso(DateTime.UtcNow.AddMinutes(1)), 1);
            Assert.Contains("<OrderArrayCount>1</OrderArrayCount>", xml);
            Assert.Contains("<OrderID>O1</OrderID>", xml);
        }

        [Fact]
        public void QuestionsAreListedAndAnswered()
        {
            WebService service = Service();
            // The January range holds the question created on January 5; the February range below
            // holds none.
            string xml = service.GetMemberMessage("2026-01-01T00:00:00Z", "2026-01-31T00:00:00Z");
            Assert.Contains("<MessageCount>1</MessageCount>", xml);
            Assert.Contains("<MessageStatus>Unanswered</MessageStatus>", xml);
            Assert.Contains("<Subject>Gr%c3%b6%c3%9fe%3f</Subject>", xml);
            Assert.Contains("<ItemID>I1</ItemID>", xml);
            Assert.Contains("<MessageCount>0</MessageCount>", service.GetMemberMessage("2026-02-01T00:00:00Z", "2026-02-28T00:00:00Z"));

            // Replying to M1 marks that exchange Answered; an unknown message id M9 gives Failure.
            Assert.Contains("<Ack>Success</Ack>", service.AddMemberMessageRTQ("b2", "M1", "Yes", "I1"));
            Assert.Contains("<MessageStatus>Answered</MessageStatus>", service.GetMemberMessage("2026-01-01T00:00:00Z", "2026-01-31T00:00:00Z"));
            Assert.Contains("<Ack>Failure</Ack>", service.AddMemberMessageRTQ("b2", "M9", "Yes"));
        }

        [Fact]
        public void LeaveFeedbackAnswersAFeedbackID()
        {
            WebService service = Service();
            // The first feedback gets id 1. Transaction T9 on I1 belongs to b1's order O1, so the
            // same feedback for b2 fails.
            Assert.Contains("<FeedbackID>1</FeedbackID>", service.LeaveFeedback("b1", "I1", "T9", "Positive", "Thanks"));
            Assert.Contains("<Ack>Failure</Ack>", service.LeaveFeedback("b2", "I1", "T9", "Positive", "Not the buyer"));
            // Lower-case "positive" is not accepted as a comment type and throws, rather than
            // answering Failure.
            Assert.Throws<ArgumentException>(() => service.LeaveFeedback("b1", "I1", "T9", "positive", "x"));
        }

        [Fact]
        public void ReviseItemChangesTheSkuThatGetItemListShows()
        {
            WebService service = Service();
            // The fee comes from the account's RevisionFees and is formatted in the current
            // culture.
            Assert.Contains("<ListingFee>" + 0.35.ToString() + "</ListingFee>", service.ReviseItem("L0", "NEW"));
            string xml = service.GetItemList();
            // The SKU is wrapped in CDATA; since L0 is the only listing, OLD disappears entirely.
            Assert.Contains("<SKU><![CDATA[NEW]]></SKU>", xml);
            Assert.DoesNotContain("OLD", xml);
            Assert.StartsWith("<error>", service.ReviseItem("L9", "NEW"));
        }

        [Fact]
        public void GetUserGivesTheAddressOnlyForABoughtItem()
        {
            WebService service = Service();
            // b1 bought I1 through O1, so the registration address is given. For I2, which b2
            // bought, the user comes back with empty address fields, and an unknown user gives
            // Failure.
            Assert.Contains("<FirstName>J%c3%b6rg</FirstName>", service.GetUser("b1", "I1"));
            string xml = service.GetUser("b1", "I2");
            Assert.Contains("<UserID>b1</UserID>", xml);
            Assert.Contains("<FirstName></FirstName>", xml);
            Assert.Contains("<Country></Country>", xml);
            Assert.Contains("<Ack>Failure</Ack>", service.GetUser("nobody", "I1"));
        }

        [Fact]
        public void GetItemListPagesThroughAllThreeLists()
        {
            // With 201 active listings the answer spans two pages. ItemsCount 201 and the last id,
            // L200, show that both pages are gathered.
            WriteAccount(201);
            string xml = Service().GetItemList();
            Assert.Contains("<NumberOfPages>2</NumberOfPages>" + Environment.NewLine + "      <ItemsCount>201</ItemsCount>", xml);
            Assert.Contains("<ItemID>L200</ItemID>", xml);
            // Next come the unsold list with one item and the sold list with the transactions of
            // both orders.
            Assert.Contains("<ItemsCount>1</ItemsCount>", xml);
            Assert.Contains("<TransactionsCount>2</TransactionsCount>", xml);
            Assert.Contains("<ItemID>U1</ItemID>", xml);
            Assert.Contains("<ItemID>I2</ItemID>", xml);
        }

        [Fact]
        public void FailuresGiveTheErrorElement()
        {
            // A failing call answers only an indented error element carrying the Ack.
            Assert.Equal("<error>" + Environment.NewLine + "    <Ack>Failure</Ack>" + Environment.NewLine + "</error>",
                Service("wrong").GetOrders("2026-01-01T00:00:00Z", "2026-12-31T00:00:00Z", 1));
            Assert.Contains("<Ack>Failure</Ack>", Service().ConfirmShipping("O9", "2026-01-01T00:00:00Z", "", ""));
        }

        [Fact]
        public void URLDecodeAndParseDate()
        {
            WebService service = new WebService();
            // A + becomes a space and %26 becomes &.
            Assert.Equal("a b&c", service.URLDecode("a+b%26c"));
            // A time with no zone comes back in round-trip form, with seven fraction digits and no
            // offset.
            Assert.Equal("2026-01-02T03:04:05.0000000", service.parseDate("2026-01-02T03:04:05"));
        }
    }
}
