/************************************************
*			CLASS SHOPREQUEST			*
*			06.01.2010.					*
************************************************/

using System;
using System.Drawing;
using System.Xml;

namespace Marketplaces
{
	/// <summary>
	/// Inherits the HTTP client base class. ParseOrders reads the inherited Response string, so a
	/// request must have filled Response with well-formed XML first, or LoadXml throws and no
	/// DataSet is returned.
	/// </summary>
	public class ShopRequest : Hyreka.HttpClient
	{
		public ShopRequest()
			: base()
		{

		}

		/// <summary>
		/// Builds three unnamed tables whose positions are fixed by the order of the Tables.Add
		/// calls: 0 for orders, 1 for items and 2 for bank data. It then walks every
		/// /GetOrders/Order element, adding one order row and one item row per OrderLine child, and
		/// returns the DataSet.
		/// </summary>
		public System.Data.DataSet ParseOrders()
		{
			System.Data.DataSet DataSet = new System.Data.DataSet();
			// Used only to decode text fields through its UrlDecodeANSI and
			// HTMLSpecialChars_Decode methods.
			Hyreka.Crypt Crypt = new Hyreka.Crypt();
			// Holds the current order's ID and reservation flag so that each of its item rows can
			// be stamped with them.
			String OrderID;
			Boolean Reserved = false;

			#region OrderTable

			// The column names are the keys every row assignment below uses. A name typed
			// differently in an assignment throws at run time, because the DataRow indexer does
			// not add columns.
			System.Data.DataTable OrderTable = new System.Data.DataTable();
			OrderTable.Columns.Add("OrderID", typeof(System.String));
			OrderTable.Columns.Add("UserID", typeof(System.Int32));
			OrderTable.Columns.Add("OrderDate", typeof(System.DateTime));
			OrderTable.Columns.Add("SubTotal", typeof(System.Double));
			OrderTable.Columns.Add("Total", typeof(System.Double));
			OrderTable.Columns.Add("VAT", typeof(System.Double));
			OrderTable.Columns.Add("ShippingCost", typeof(System.Double));
			OrderTable.Columns.Add("COD", typeof(System.Double));
			OrderTable.Columns.Add("AdditionalFee", typeof(System.Double));
			OrderTable.Columns.Add("TotalShipping", typeof(System.Double));
			OrderTable.Columns.Add("Shipping", typeof(System.String));
			OrderTable.Columns.Add("ServiceProvider", typeof(System.String));
			OrderTable.Columns.Add("ShippingZone", typeof(System.String));
			OrderTable.Columns.Add("ShippingCountry", typeof(System.String));
			OrderTable.Columns.Add("HasShippingAddress", typeof(System.Boolean));
			OrderTable.Columns.Add("Payment", typeof(System.String));
			OrderTable.Columns.Add("ReferenceID", typeof(System.String));
			OrderTable.Columns.Add("Message", typeof(System.String));
			OrderTable.Columns.Add("OrderState", typeof(System.String));
			OrderTable.Columns.Add("FullName", typeof(System.String));
			OrderTable.Columns.Add("Company", typeof(System.String));
			OrderTable.Columns.Add("Street", typeof(System.String));
			OrderTable.Columns.Add("Postal", typeof(System.String));
			OrderTable.Columns.Add("City", typeof(System.String));
			OrderTable.Columns.Add("Country", typeof(System.String));
			OrderTable.Columns.Add("VATNo", typeof(System.String));
			OrderTable.Columns.Add("Phone", typeof(System.String));
			OrderTable.Columns.Add("Fax", typeof(System.String));
			OrderTable.Columns.Add("eMail", typeof(System.String));
			OrderTable.Columns.Add("BuyerLabel", typeof(System.String));
			OrderTable.Columns.Add("S_Company", typeof(System.String));
			OrderTable.Columns.Add("S_FullName", typeof(System.String));
			OrderTable.Columns.Add("S_Street", typeof(System.String));
			OrderTable.Columns.Add("S_Postal", typeof(System.String));
			OrderTable.Columns.Add("S_City", typeof(System.String));
			OrderTable.Columns.Add("S_Country", typeof(System.String));
			OrderTable.Columns.Add("ShippingLabel", typeof(System.String));
			OrderTable.Columns.Add("ImgChecked", typeof(System.Drawing.Image));
			OrderTable.Columns.Add("ImgOrderAvailable", typeof(System.Drawing.Image));
			OrderTable.Columns.Add("ImgTrustLevel", typeof(System.Drawing.Image));
			OrderTable.Columns.Add("Bank", typeof(System.String));
			OrderTable.Columns.Add("AccountOwner", typeof(System.String));
			OrderTable.Columns.Add("AccountNo", typeof(System.String));
			OrderTable.Columns.Add("BankCode", typeof(System.String));
			OrderTable.Columns.Add("IBAN", typeof(System.String));
			OrderTable.Columns.Add("BIC", typeof(System.String));
			OrderTable.Columns.Add("DiscountGroup1", typeof(System.Double));
			OrderTable.Columns.Add("DiscountGroup2", typeof(System.Double));
			OrderTable.Columns.Add("DiscountGroup3", typeof(System.Double));
			OrderTable.Columns.Add("DiscountGroup4", typeof(System.Double));
			OrderTable.Columns.Add("Customer", typeof(CustomerService.Customer[]));
			DataSet.Tables.Add(OrderTable);

			#endregion

			#region ItemTable

			// Item rows point to their order only through ItemOrderID holding the same text as the
			// order's OrderID. No DataRelation is defined, so nothing enforces that link.
			System.Data.DataTable ItemTable = new System.Data.DataTable();
			ItemTable.Columns.Add("ItemOrderID", typeof(System.String));
			ItemTable.Columns.Add("ItemID", typeof(System.String));
			ItemTable.Columns.Add("SKU", typeof(System.String));
			ItemTable.Columns.Add("Description", typeof(System.String));
			ItemTable.Columns.Add("Quantity", typeof(System.Double));
			ItemTable.Columns.Add("Price", typeof(System.Double));
			ItemTable.Columns.Add("Discount", typeof(System.Double));
			ItemTable.Columns.Add("Total", typeof(System.Double));
			ItemTable.Columns.Add("Available", typeof(System.Double));
			ItemTable.Columns.Add("ImgAvailable", typeof(System.Drawing.Image));
			ItemTable.Columns.Add("Length", typeof(System.Double));
			ItemTable.Columns.Add("Pressure", typeof(System.Double));
			ItemTable.Columns.Add("AdditionalFee", typeof(System.Double));
			ItemTable.Columns.Add("Weight", typeof(System.Double));
			ItemTable.Columns.Add("Unit", typeof(System.String));
			ItemTable.Columns.Add("Reserved", typeof(System.Boolean));
			ItemTable.Columns.Add("StockItem", typeof(ProductService.StockItem));
			DataSet.Tables.Add(ItemTable);

			#endregion

			#region BankTable

			// Its columns repeat the order table's bank columns. The parser below writes bank data
			// into the order row itself.
			System.Data.DataTable BankTable = new System.Data.DataTable();
			BankTable.Columns.Add("Bank", typeof(System.String));
			BankTable.Columns.Add("AccountOwner", typeof(System.String));
			BankTable.Columns.Add("AccountNo", typeof(System.String));
			BankTable.Columns.Add("BankCode", typeof(System.String));
			BankTable.Columns.Add("IBAN", typeof(System.String));
			BankTable.Columns.Add("BIC", typeof(System.String));
			DataSet.Tables.Add(BankTable);

			#endregion

			#region xDocument

			System.Xml.XmlDocument xDocument = new XmlDocument();
			// Parses the inherited Response text. An empty or malformed string makes LoadXml throw
			// an XmlException.
			xDocument.LoadXml(this.Response);
			// Absolute path: only Order elements directly under a root named GetOrders match. Any
			// other root yields an empty list, and the method then returns the three empty tables.
			XmlNodeList xOrders = xDocument.DocumentElement.SelectNodes("/GetOrders/Order");
			foreach (XmlNode xOrder in xOrders)
			{
				#region Order

				// SelectSingleNode returns null for a missing element, and reading InnerText on it
				// throws NullReferenceException. So every element read here without a null check
				// must exist in each order.
				OrderID = xOrder.SelectSingleNode("OrderID").InnerText;
				// The flag is read as an integer first: "0" gives false and any other integer,
				// such as "1", gives true. Text like "true" fails Convert.ToInt32 with a
				// FormatException.
				Reserved = Convert.ToBoolean(Convert.ToInt32(xOrder.SelectSingleNode("Reserved").InnerText));

				System.Data.DataRow dr = DataSet.Tables[0].NewRow();
				dr["OrderID"] = xOrder.SelectSingleNode("OrderID").InnerText;
				dr["UserID"] = Convert.ToInt32(xOrder.SelectSingleNode("UserID").InnerText);
				// Unlike the amounts, the date is parsed with the current culture, so its text
				// must match the machine's date format.
				dr["OrderDate"] = Convert.ToDateTime(xOrder.SelectSingleNode("OrderDate").InnerText);
				// The invariant format fixes '.' as the decimal separator, so "12.50" becomes 12.5
				// even where the local culture uses a comma.
				dr["SubTotal"] = Convert.ToDouble(xOrder.SelectSingleNode("SubTotal").InnerText,
					System.Globalization.NumberFormatInfo.InvariantInfo);
				dr["Total"] = Convert.ToDouble(xOrder.SelectSingleNode("Total").InnerText,
					System.Globalization.NumberFormatInfo.InvariantInfo);
				dr["VAT"] = Convert.ToDouble(xOrder.SelectSingleNode("VAT").InnerText,
					System.Globalization.NumberFormatInfo.InvariantInfo);
				dr["ShippingCost"] = Convert.ToDouble(xOrder.SelectSingleNode("ShippingCost").InnerText,
					System.Globalization.NumberFormatInfo.InvariantInfo);
				dr["COD"] = Convert.ToDouble(xOrder.SelectSingleNode("COD").InnerText,
					System.Globalization.NumberFormatInfo.InvariantInfo);
				dr["AdditionalFee"] = Convert.ToDouble(xOrder.SelectSingleNode("AdditionalFee").InnerText,
					System.Globalization.NumberFormatInfo.InvariantInfo);
				// Derived from the two values just stored, so those must be set first. For
				// example, ShippingCost 4.90 and COD 2.00 give 6.90. AdditionalFee is not
				// included.
				dr["TotalShipping"] = Convert.ToDouble(dr["ShippingCost"]) + Convert.ToDouble(dr["COD"]);
				// The XML element ShippingService is stored under the column name Shipping.
				dr["Shipping"] = xOrder.SelectSingleNode("ShippingService").InnerText;
				dr["ServiceProvider"] = xOrder.SelectSingleNode("ServiceProvider").InnerText;
				dr["ShippingZone"] = xOrder.SelectSingleNode("ShippingZone").InnerText;
				dr["ShippingCountry"] = xOrder.SelectSingleNode("ShippingCountry").InnerText;
				// Uses the same 0/non-zero integer rule as Reserved.
				dr["HasShippingAddress"] = Convert.ToBoolean(Convert.ToInt32(xOrder.SelectSingleNode("HasShippingAddress").InnerText));
				dr["Payment"] = xOrder.SelectSingleNode("Payment").InnerText;
				dr["ReferenceID"] = xOrder.SelectSingleNode("ReferenceID").InnerText;
				dr["Message"] = Crypt.UrlDecodeANSI(xOrder.SelectSingleNode("Message").InnerText);
				dr["OrderState"] = xOrder.SelectSingleNode("OrderState").InnerText;
				dr["ImgChecked"] = null;
				dr["ImgOrderAvailable"] = null;
				dr["ImgTrustLevel"] = null;

				#region Buyer

				// Buyer is optional: without it every buyer column and BuyerLabel stay DBNull.
				// Once Buyer is present, each child read below must exist.
				XmlNode xBuyer = xOrder.SelectSingleNode("Buyer");
				if (xBuyer != null)
				{
					// URL decoding runs first and HTML entity decoding second, so entities that
					// were URL-encoded are resolved too.
					dr["Company"] = Crypt.HTMLSpecialChars_Decode(Crypt.UrlDecodeANSI(xBuyer.SelectSingleNode("Company").InnerText));
					// First and last name are joined with a space before decoding, so the
					// separator passes through the decoder as well.
					dr["FullName"] = Crypt.UrlDecodeANSI(xBuyer.SelectSingleNode("FirstName").InnerText + " " + xBuyer.SelectSingleNode("LastName").InnerText);
					dr["Street"] = Crypt.UrlDecodeANSI(xBuyer.SelectSingleNode("Street").InnerText);
					// Copied without any decoding.
					dr["Postal"] = xBuyer.SelectSingleNode("Postal").InnerText;
					dr["City"] = Crypt.UrlDecodeANSI(xBuyer.SelectSingleNode("City").InnerText);
					dr["Country"] = Crypt.UrlDecodeANSI(xBuyer.SelectSingleNode("Country").InnerText);
					dr["Phone"] = Crypt.UrlDecodeANSI(xBuyer.SelectSingleNode("Phone").InnerText);
					dr["Fax"] = Crypt.UrlDecodeANSI(xBuyer.SelectSingleNode("Fax").InnerText);
					dr["eMail"] = Crypt.UrlDecodeANSI(xBuyer.SelectSingleNode("eMail").InnerText);
					dr["VATNo"] = Crypt.UrlDecodeANSI(xBuyer.SelectSingleNode("VATNo").InnerText);

					// Writes a company line only when Company is non-empty. Otherwise BuyerLabel
					// is still DBNull here.
					if (dr["Company"].ToString() != "")
						dr["BuyerLabel"] = dr["Company"] + System.Environment.NewLine;
					
					// DBNull.ToString() returns an empty string, so the label has four lines
					// (name, street, "postal city", e-mail) without a company and five with one.
					dr["BuyerLabel"] = dr["BuyerLabel"].ToString() + dr["FullName"] + System.Environment.NewLine +
							dr["Street"] + System.Environment.NewLine +
							dr["Postal"] + " " + dr["City"] + System.Environment.NewLine +
							dr["eMail"];

					#region Bank

					// Read only when BankAccount exists and has children. An empty BankAccount
					// element leaves the bank columns DBNull.
					XmlNode xBankAccount = xBuyer.SelectSingleNode("BankAccount");
					if (xBankAccount != null && xBankAccount.HasChildNodes)
					{
						dr["Bank"] = Crypt.UrlDecodeANSI(xBankAccount.SelectSingleNode("Bank").InnerText);
						dr["AccountOwner"] = Crypt.UrlDecodeANSI(xBankAccount.SelectSingleNode("AccountOwner").InnerText);
						// The account number comes from a child element that is also named
						// BankAccount.
						dr["AccountNo"] = xBankAccount.SelectSingleNode("BankAccount").InnerText;
						dr["BankCode"] = xBankAccount.SelectSingleNode("BankCode").InnerText;
						dr["IBAN"] = xBankAccount.SelectSingleNode("IBAN").InnerText;
						dr["BIC"] = xBankAccount.SelectSingleNode("BIC").InnerText;
					}

					#endregion
				}

				#endregion

				#region ShippingAddress

				// Filled only when the ShippingAddress element is present and has children. The
				// HasShippingAddress flag stored above is not consulted here.
				XmlNode xShippingAddress = xOrder.SelectSingleNode("ShippingAddress");
				if (xShippingAddress != null && xShippingAddress.HasChildNodes)
				{
					dr["S_Company"] = Crypt.UrlDecodeANSI(xShippingAddress.SelectSingleNode("Company").InnerText);
					dr["S_FullName"] = Crypt.UrlDecodeANSI(xShippingAddress.SelectSingleNode("FirstName").InnerText + " " + xShippingAddress.SelectSingleNode("LastName").InnerText);
					dr["S_Street"] = Crypt.UrlDecodeANSI(xShippingAddress.SelectSingleNode("Street").InnerText);
					dr["S_Postal"] = Crypt.UrlDecodeANSI(xShippingAddress.SelectSingleNode("Postal").InnerText);
					dr["S_City"] = Crypt.UrlDecodeANSI(xShippingAddress.SelectSingleNode("City").InnerText);
					dr["S_Country"] = Crypt.UrlDecodeANSI(xShippingAddress.SelectSingleNode("Country").InnerText);

					// Unlike BuyerLabel, the company line is always written, so an empty S_Company
					// gives an empty first line.
					dr["ShippingLabel"] = dr["S_Company"] + System.Environment.NewLine +
						dr["S_FullName"] + System.Environment.NewLine +
						dr["S_Street"] + System.Environment.NewLine +
						dr["S_Postal"] + " " + dr["S_City"];
				}

				#endregion

				// The order row is added before its items, so in table 1 each order's items follow
				// the order's own row position in table 0.
				DataSet.Tables[0].Rows.Add(dr);

				#endregion

				#region OrderLine

				// OrderLine is required: if it is missing, SelectSingleNode returns null and
				// HasChildNodes throws. Every child node, whatever its name, is then read as one
				// item.
				XmlNode xOrderLine = xOrder.SelectSingleNode("OrderLine");
				if (xOrderLine.HasChildNodes)
				{
					XmlNodeList xItems = xOrderLine.ChildNodes;
					foreach (XmlNode xItem in xItems)
					{
						System.Data.DataRow dr2 = DataSet.Tables[1].NewRow();
						// Each item inherits the order's ID and its order-level Reserved flag.
						dr2["ItemOrderID"] = OrderID;
						dr2["Reserved"] = Reserved;
						dr2["ItemID"] = Crypt.HTMLSpecialChars_Decode(Crypt.UrlDecodeANSI(xItem.SelectSingleNode("ItemID").InnerText));
						// ShortName, Weight and Unit are optional and leave their columns DBNull
						// when absent. Quantity, Price, Discount, Total, ItemLength, ItemPressure
						// and AdditionalFee must exist.
						if (xItem.SelectSingleNode("ShortName") != null)
							dr2["Description"] = Crypt.HTMLSpecialChars_Decode(Crypt.UrlDecodeANSI(xItem.SelectSingleNode("ShortName").InnerText));
						if (xItem.SelectSingleNode("Weight") != null)
							dr2["Weight"] = Convert.ToDouble(xItem.SelectSingleNode("Weight").InnerText, System.Globalization.NumberFormatInfo.InvariantInfo);
						dr2["Quantity"] = Convert.ToDouble(xItem.SelectSingleNode("Quantity").InnerText, System.Globalization.NumberFormatInfo.InvariantInfo);
						if (xItem.SelectSingleNode("Unit") != null)
							dr2["Unit"] = Crypt.HTMLSpecialChars_Decode(Crypt.UrlDecodeANSI(xItem.SelectSingleNode("Unit").InnerText));
						dr2["Price"] = Convert.ToDouble(xItem.SelectSingleNode("Price").InnerText, System.Globalization.NumberFormatInfo.InvariantInfo);
						// Discount, Length and Pressure are stored only when the parsed value is
						// above zero. For example, "0.00" leaves the column DBNull, while "5"
						// stores 5.
						if (Convert.ToDouble(xItem.SelectSingleNode("Discount").InnerText, System.Globalization.NumberFormatInfo.InvariantInfo) > 0)
							dr2["Discount"] = Convert.ToDouble(xItem.SelectSingleNode("Discount").InnerText, System.Globalization.NumberFormatInfo.InvariantInfo);
						dr2["Total"] = Convert.ToDouble(xItem.SelectSingleNode("Total").InnerText, System.Globalization.NumberFormatInfo.InvariantInfo);
						if (Convert.ToDouble(xItem.SelectSingleNode("ItemLength").InnerText, System.Globalization.NumberFormatInfo.InvariantInfo) > 0)
							dr2["Length"] = Convert.ToDouble(xItem.SelectSingleNode("ItemLength").InnerText, System.Globalization.NumberFormatInfo.InvariantInfo);
						if (Convert.ToDouble(xItem.SelectSingleNode("ItemPressure").InnerText, System.Globalization.NumberFormatInfo.InvariantInfo) > 0)
							dr2["Pressure"] = Convert.ToDouble(xItem.SelectSingleNode("ItemPressure").InnerText, System.Globalization.NumberFormatInfo.InvariantInfo);
						// Always stored, even when it is zero.
						dr2["AdditionalFee"] = Convert.ToDouble(xItem.SelectSingleNode("AdditionalFee").InnerText, System.Globalization.NumberFormatInfo.InvariantInfo);
						dr2["ImgAvailable"] = null;

						DataSet.Tables[1].Rows.Add(dr2);
					}
				}

				#endregion
			}

			#endregion

			// Callers reach the tables by index (0 orders, 1 items, 2 bank), because none of the
			// tables is given a name.
			return DataSet;
		}
	}
}
