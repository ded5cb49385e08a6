/*
 * Tests ShopRequest, which fetches a shop's order export over HTTP and turns it into a DataSet.
 * Fetch serves one response from a local HttpListener and lets ShopRequest.Request read it; the
 * second test sets Response directly and skips the network. The fixtures encode each text value
 * twice, as XML entities and as form URL encoding with single-byte Latin-1 escapes such as %FC for
 * ü. ParseOrders must undo both layers and turn missing or zero values into DBNull.
 */
using System;
using System.Data;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Marketplaces;
using Xunit;

namespace Backend.Tests
{
    public class ShopRequestTests
    {
        /// <summary>
        /// Decoding the text takes three steps: XML parsing, then URL decoding, then entity
        /// decoding. For example, M%FCller+&amp;amp;amp;+Co becomes Müller+&amp;amp;+Co, then
        /// Müller &amp;amp; Co, then Müller &amp; Co.
        /// </summary>
        const string Order1 = @"<Order><OrderID>7</OrderID><Reserved>1</Reserved><UserID>3</UserID>
<OrderDate>2026-03-04T05:06:07</OrderDate><SubTotal>10.00</SubTotal><Total>16.90</Total><VAT>1.60</VAT>
<ShippingCost>4.90</ShippingCost><COD>2.00</COD><AdditionalFee>0.50</AdditionalFee><ShippingService>Paket</ShippingService>
<ServiceProvider>DHL</ServiceProvider><ShippingZone>EU</ShippingZone><ShippingCountry>DE</ShippingCountry>
<HasShippingAddress>1</HasShippingAddress><Payment>COD</Payment><ReferenceID>R7</ReferenceID>
<Message>T%FCr+zu</Message><OrderState>open</OrderState>
<Buyer><Company>M%FCller+&amp;amp;+Co</Company><FirstName>J%FCrgen</FirstName><LastName>Sch%F6n</LastName>
<Street>Stra%DFe+1</Street><Postal>12345</Postal><City>K%F6ln</City><Country>DE</Country><Phone>1</Phone><Fax></Fax>
<eMail>j%40x.de</eMail><VATNo>DE1</VATNo><BankAccount><Bank>Bank+%D6st</Bank><AccountOwner>J+S</AccountOwner>
<BankAccount>99</BankAccount><BankCode>370</BankCode><IBAN>DE89</IBAN><BIC>COLS</BIC></BankAccount></Buyer>
<ShippingAddress><Company></Company><FirstName>Anna</FirstName><LastName>B</LastName><Street>Weg+2</Street>
<Postal>50667</Postal><City>Bonn</City><Country>DE</Country></ShippingAddress>
<OrderLine><Item><ItemID>A%26amp%3B1</ItemID><ShortName>%26lt%3BHose%26gt%3B</ShortName><Weight>1.5</Weight>
<Quantity>2</Quantity><Unit>St%FCck</Unit><Price>5.00</Price><Discount>0.5</Discount><Total>9.50</Total>
<ItemLength>10</ItemLength><ItemPressure>0</ItemPressure><AdditionalFee>0</AdditionalFee></Item></OrderLine></Order>";

        /// <summary>
        /// This is the sparse case. It has no Buyer, ShippingAddress or ShortName, all costs are
        /// zero, ItemLength is -1 and ItemPressure is 3, which exercises the DBNull rules.
        /// </summary>
        const string Order2 = @"<Order><OrderID>8</OrderID><Reserved>0</Reserved><UserID>0</UserID>
<OrderDate>2026-03-05</OrderDate><SubTotal>1</SubTotal><Total>1</Total><VAT>0</VAT><ShippingCost>0</ShippingCost>
<COD>0</COD><AdditionalFee>0</AdditionalFee><ShippingService>-</ShippingService><ServiceProvider/><ShippingZone/>
<ShippingCountry/><HasShippingAddress>0</HasShippingAddress><Payment/><ReferenceID/><Message/><OrderState/>
<OrderLine><Item><ItemID>B</ItemID><Quantity>1</Quantity><Price>1</Price><Discount>0</Discount><Total>1</Total>
<ItemLength>-1</ItemLength><ItemPressure>3</ItemPressure><AdditionalFee>0</AdditionalFee></Item></OrderLine></Order>";

        /// <summary>
        /// Serves body once on a loopback HttpListener and fetches it with ShopRequest.Request.
        /// </summary>
        static ShopRequest Fetch(string body)
        {
            // Binding to port 0 lets the system pick a free port; the probe is stopped so the
            // HttpListener can take that port over.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/orders/";
            probe.Stop();
            using (HttpListener listener = new HttpListener())
            {
                listener.Prefixes.Add(url);
                listener.Start();
                // GetContext blocks until Request connects, so the one-shot server has to run on
                // another task.
                Task serve = Task.Run(() =>
                {
                    HttpListenerContext context = listener.GetContext();
                    byte[] bytes = Encoding.UTF8.GetBytes(body);
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                });
                ShopRequest request = new ShopRequest();
                request.Request(url);
                // Waiting lets the serving task finish, and surfaces its exception, before the
                // listener is disposed.
                serve.Wait();
                return request;
            }
        }

        [Fact]
        public void ParseOrdersReadsOrdersAndItemsFetchedOverHttp()
        {
            // A GetOrders root yields orders in Tables[0] and their items in Tables[1].
            DataSet data = Fetch("<GetOrders>" + Order1 + Order2 + "</GetOrders>").ParseOrders();
            DataTable orders = data.Tables[0], items = data.Tables[1];
            string nl = Environment.NewLine;

            Assert.Equal(2, orders.Rows.Count);
            DataRow o = orders.Rows[0];
            Assert.Equal("7", o["OrderID"]);
            Assert.Equal(new DateTime(2026, 3, 4, 5, 6, 7), o["OrderDate"]);
            // The expected 6.9 equals ShippingCost plus COD (4.90 + 2.00), without the 0.50
            // AdditionalFee.
            Assert.Equal(6.9, (double)o["TotalShipping"], 6);
            Assert.Equal("Tür zu", o["Message"]);
            Assert.Equal("Müller & Co", o["Company"]);
            Assert.Equal("Jürgen Schön", o["FullName"]);
            // The buyer label joins company, full name, street, postal code with city, and e-mail
            // with NewLine; phone, fax and bank data stay out.
            Assert.Equal("Müller & Co" + nl + "Jürgen Schön" + nl + "Straße 1" + nl + "12345 Köln" + nl + "j@x.de", o["BuyerLabel"]);
            // The shipping label starts with an empty line because the shipping address has an
            // empty Company.
            Assert.Equal(nl + "Anna B" + nl + "Weg 2" + nl + "50667 Bonn", o["ShippingLabel"]);
            Assert.Equal("Bank Öst", o["Bank"]);
            Assert.Equal("99", o["AccountNo"]);
            Assert.Equal("COLS", o["BIC"]);

            DataRow p = orders.Rows[1];
            Assert.Equal(0.0, p["TotalShipping"]);
            // With no Buyer or ShippingAddress element, every name, bank and label column is
            // DBNull instead of an empty string.
            foreach (string column in new[] { "Company", "FullName", "BuyerLabel", "Bank", "S_FullName", "ShippingLabel" })
                Assert.Equal(DBNull.Value, p[column]);

            Assert.Equal(2, items.Rows.Count);
            DataRow a = items.Rows[0], b = items.Rows[1];
            Assert.Equal("7", a["ItemOrderID"]);
            // Reserved is set on the order but is copied onto each of its item rows as a bool.
            Assert.Equal(true, a["Reserved"]);
            // The ItemID %26amp%3B is URL-decoded to &amp;, which is then decoded to &.
            Assert.Equal("A&1", a["ItemID"]);
            Assert.Equal("<Hose>", a["Description"]);
            Assert.Equal("Stück", a["Unit"]);
            // Zero values become DBNull: a discount of 0 and a pressure of 0 do, while 0.5 and 10
            // are kept as doubles.
            Assert.Equal(0.5, a["Discount"]);
            Assert.Equal(10.0, a["Length"]);
            Assert.Equal(DBNull.Value, a["Pressure"]);
            Assert.Equal("8", b["ItemOrderID"]);
            Assert.Equal(false, b["Reserved"]);
            Assert.Equal(DBNull.Value, b["Discount"]);
            // A length of -1 also becomes DBNull, while a pressure of 3 is kept.
            Assert.Equal(DBNull.Value, b["Length"]);
            Assert.Equal(3.0, b["Pressure"]);
            Assert.Equal(DBNull.Value, b["Description"]);
        }

        [Fact]
        public void ParseOrdersGivesEmptyTablesForAnotherRoot()
        {
            ShopRequest request = new ShopRequest();
            // Setting Response directly skips the HTTP fetch; Orders is not the GetOrders root
            // that ParseOrders looks for.
            request.Response = "<Orders>" + Order1 + "</Orders>";
            DataSet data = request.ParseOrders();
            // All three tables are still created, so callers can index them even when nothing is
            // read.
            Assert.Equal(3, data.Tables.Count);
            Assert.Empty(data.Tables[0].Rows);
            Assert.Empty(data.Tables[1].Rows);
        }
    }
}
