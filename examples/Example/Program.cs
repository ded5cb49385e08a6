using System;
using System.Data;
using System.Xml;

namespace Example
{
    /// <summary>
    /// Plays the part of the COM client: the first argument names the part to call.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // With no arguments the switch sees an empty string, which matches no case and falls
            // through to the usage line.
            switch (args.Length > 0 ? args[0] : "")
            {
                case "shop":
                    // The run needs exactly one more argument; a missing or extra one breaks out
                    // to the usage line instead.
                    if (args.Length == 2)
                    {
                        Shop(args[1]);
                        return 0;
                    }
                    break;
                case "ebay":
                    if (args.Length == 2)
                    {
                        EBay(args[1]);
                        return 0;
                    }
                    break;
                case "amazon":
                    if (args.Length == 3)
                    {
                        AmazonMws(args[1], args[2]);
                        return 0;
                    }
                    break;
            }
            // This line is reached only after a break, that is when the arguments did not fit any
            // case.
            Console.Error.WriteLine("usage: Example.exe shop URL | ebay ACCOUNT.xml | amazon STORE.xml FEEDFILE");
            return 2;
        }

        static void Shop(string url)
        {
            Marketplaces.ShopRequest request = new Marketplaces.ShopRequest();
            request.Request(url);
            DataSet orders = request.ParseOrders();
            // Table 0 holds the orders and table 1 their items, linked by OrderID in the first and
            // ItemOrderID in the second.
            foreach (DataRow order in orders.Tables[0].Rows)
            {
                Console.WriteLine("Order " + order["OrderID"] + ": Total " + order["Total"] + ", TotalShipping " + order["TotalShipping"]);
                // The Replace indents every further line of a multi-line label by four spaces, so
                // it lines up under the heading.
                Console.WriteLine("  BuyerLabel:" + Environment.NewLine + "    " + order["BuyerLabel"].ToString().Replace(Environment.NewLine, Environment.NewLine + "    "));
                Console.WriteLine("  ShippingLabel:" + Environment.NewLine + "    " + order["ShippingLabel"].ToString().Replace(Environment.NewLine, Environment.NewLine + "    "));
                // Quotes are doubled for the filter expression, so an OrderID of O'1 is matched as
                // 'O''1' rather than ending the string early.
                foreach (DataRow item in orders.Tables[1].Select("ItemOrderID = '" + order["OrderID"].ToString().Replace("'", "''") + "'"))
                {
                    Console.WriteLine("  Item " + item["ItemID"] + " " + item["Description"] + ": " + item["Quantity"] + " x " + item["Price"] + " = " + item["Total"]);
                }
            }
        }

        /// <summary>
        /// Signs in as the comments on eBay.WebService describe, then calls every other method
        /// once, taking the order, buyer and question to act on from the answers before.
        /// </summary>
        static void EBay(string account)
        {
            eBay.WebService service = new eBay.WebService();
            service.APIServerUrl = account;
            // Sign-in runs on a service created without a token; the service is created again
            // after eBayToken holds the fetched token, and before the calls that act on the
            // account.
            service.CreateService();
            Console.WriteLine("GetSignInURL: " + service.GetSignInURL());
            service.eBayToken = service.getAuthToken();
            Console.WriteLine("getAuthToken: " + service.eBayToken);
            service.CreateService();

            Console.WriteLine("GetBayTime: " + service.GetBayTime());
            // The range runs from 2000 up to the current UTC time in round-trip ISO 8601 form; the
            // third argument is passed as 1.
            string orders = service.GetOrders("2000-01-01T00:00:00Z", DateTime.UtcNow.ToString("o"), 1);
            Console.WriteLine("GetOrders:" + Environment.NewLine + orders);
            string messages = service.GetMemberMessage("2000-01-01T00:00:00Z", DateTime.UtcNow.ToString("o"));
            Console.WriteLine("GetMemberMessage:" + Environment.NewLine + messages);

            XmlDocument document = new XmlDocument();
            document.LoadXml(messages);
            // The first Question anywhere in the answer is taken; if the answer has none, the node
            // is null and the next line throws a NullReferenceException.
            XmlNode question = document.SelectSingleNode("//Question");
            Console.WriteLine("AddMemberMessageRTQ:" + Environment.NewLine + service.AddMemberMessageRTQ(
                question.SelectSingleNode("SenderID").InnerText, question.SelectSingleNode("MessageID").InnerText,
                "Ja, wir liefern auch dorthin.", question.SelectSingleNode("ItemID").InnerText));

            // The same XmlDocument is reloaded with the orders XML, so the question node read
            // above no longer belongs to it.
            document.LoadXml(orders);
            XmlNode order = document.SelectSingleNode("//Order");
            XmlNode item = order.SelectSingleNode("Items/Item");
            string orderID = order.SelectSingleNode("OrderID").InnerText;
            string buyer = order.SelectSingleNode("BuyerUserID").InnerText;
            string itemID = item.SelectSingleNode("ItemID").InnerText;
            // The tracking number and the carrier are fixed sample values.
            Console.WriteLine("ConfirmShipping:" + Environment.NewLine + service.ConfirmShipping(orderID, DateTime.UtcNow.ToString("o"), "00340434161094042557", "DHL"));
            Console.WriteLine("LeaveFeedback:" + Environment.NewLine + service.LeaveFeedback(buyer, itemID, item.SelectSingleNode("TransactionID").InnerText, "Positive", "Schnelle Zahlung, gerne wieder"));
            // The second argument is the item ID with NEU- in front, so item 123 gives NEU-123.
            Console.WriteLine("ReviseItem:" + Environment.NewLine + service.ReviseItem(itemID, "NEU-" + itemID));
            Console.WriteLine("GetUser:" + Environment.NewLine + service.GetUser(buyer, itemID));
            Console.WriteLine("GetItemList:" + Environment.NewLine + service.GetItemList());
            // The search runs over the whole orders document, so it finds the first
            // BuyerCheckoutMessage in any order, not only in the order chosen above.
            Console.WriteLine("URLDecode: " + service.URLDecode(document.SelectSingleNode("//BuyerCheckoutMessage").InnerText));
            Console.WriteLine("parseDate: " + service.parseDate(order.SelectSingleNode("CreatedTime").InnerText));
        }

        static void AmazonMws(string store, string feed)
        {
            Amazon.WebService service = new Amazon.WebService();
            // These credentials and IDs are fixed sample values; the stub client compares only
            // accessKeyId with the store file.
            service.accessKeyId = "AKIAEXAMPLEBACKEND01";
            service.secretAccessKey = "example-secret";
            service.merchantId = "A2EXAMPLEMERCHANT";
            service.marketplaceId = "A1PA6795UKMFR9";
            service.applicationName = "Backend";
            service.applicationVersion = "1.0";
            // ServiceURL holds the path of the store file given on the command line.
            service.ServiceURL = store;
            service.CreateService();
            Console.WriteLine("RequestReport:" + Environment.NewLine + service.RequestReport());
            Console.WriteLine("GetReportCount: " + service.GetReportCount());
            Console.WriteLine("GetReportList:" + Environment.NewLine + service.GetReportList());
            // The feed type is passed as it stands, and the second argument is the path of the
            // feed file.
            Console.WriteLine("SubmitFeed:" + Environment.NewLine + service.SubmitFeed("_POST_FLAT_FILE_INVLOADER_DATA_", feed));
            Console.WriteLine("StatusCode: " + service.StatusCode);
        }
    }
}
