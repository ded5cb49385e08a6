using System;
using System.Data;

namespace Example
{
    /// <summary>
    /// Plays the part of the COM client: the first argument names the part to call.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            switch (args.Length > 0 ? args[0] : "")
            {
                case "shop":
                    if (args.Length == 2)
                    {
                        Shop(args[1]);
                        return 0;
                    }
                    break;
            }
            Console.Error.WriteLine("usage: Example.exe shop URL");
            return 2;
        }

        static void Shop(string url)
        {
            Marketplaces.ShopRequest request = new Marketplaces.ShopRequest();
            request.Request(url);
            DataSet orders = request.ParseOrders();
            foreach (DataRow order in orders.Tables[0].Rows)
            {
                Console.WriteLine("Order " + order["OrderID"] + ": Total " + order["Total"] + ", TotalShipping " + order["TotalShipping"]);
                Console.WriteLine("  BuyerLabel:" + Environment.NewLine + "    " + order["BuyerLabel"].ToString().Replace(Environment.NewLine, Environment.NewLine + "    "));
                Console.WriteLine("  ShippingLabel:" + Environment.NewLine + "    " + order["ShippingLabel"].ToString().Replace(Environment.NewLine, Environment.NewLine + "    "));
                foreach (DataRow item in orders.Tables[1].Select("ItemOrderID = '" + order["OrderID"].ToString().Replace("'", "''") + "'"))
                {
                    Console.WriteLine("  Item " + item["ItemID"] + " " + item["Description"] + ": " + item["Quantity"] + " x " + item["Price"] + " = " + item["Total"]);
                }
            }
        }
    }
}
