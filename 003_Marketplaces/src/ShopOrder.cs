/*
 * Plain data holder for one shop order: four values sit behind get/set properties with no checks,
 * while SubTotal and VAT are public fields.
 */
using System;

namespace Marketplaces
{
	public class ShopOrder
	{
		String FOrderID;
		Int32 FUserID;
		DateTime FOrderDate;
		public double SubTotal;
		public double VAT;
		Double FTotal;

		public String OrderID
		{
			get { return FOrderID; }
			set { FOrderID = value; }
		}

		public Int32 UserID
		{
			get { return FUserID; }
			set { FUserID = value; }
		}

		public DateTime OrderDate
		{
			get { return FOrderDate; }
			set { FOrderDate = value; }
		}

		public Double Total
		{
			get { return FTotal; }
			set { FTotal = value; }
		}
	}
}
