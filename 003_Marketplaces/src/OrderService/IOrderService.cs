using System.CodeDom.Compiler;
using System.Xml.Serialization;
using System;
using System.ServiceModel;
using System.Xml.Schema;


namespace Marketplaces.OrderService {
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="OrderService.IOrderService")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IOrderService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/GetVersion", ReplyAction="http://tempuri.org/IOrderService/GetVersionResponse")]
        string GetVersion();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/GetOpenOrders", ReplyAction="http://tempuri.org/IOrderService/GetOpenOrdersResponse")]
        Marketplaces.OrderService.Order[] GetOpenOrders();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/CreateOrder", ReplyAction="http://tempuri.org/IOrderService/CreateOrderResponse")]
        string CreateOrder(Marketplaces.OrderService.Order Order);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/GetOrderID", ReplyAction="http://tempuri.org/IOrderService/GetOrderIDResponse")]
        string GetOrderID();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/GetOrder", ReplyAction="http://tempuri.org/IOrderService/GetOrderResponse")]
        Marketplaces.OrderService.Order GetOrder(string OrderID);
    }
}
