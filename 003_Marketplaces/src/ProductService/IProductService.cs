using System.CodeDom.Compiler;
using System.Xml.Serialization;
using System;
using System.ServiceModel;

namespace Marketplaces.ProductService
{
	[System.ServiceModel.ServiceContractAttribute(ConfigurationName = "ProductService.IProductService")]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	public interface IProductService
	{

		[System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IAuthentication/SetCurrentUser", ReplyAction = "http://tempuri.org/IAuthentication/SetCurrentUserResponse")]
		void SetCurrentUser(string UserName);

		[System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IAuthentication/LockService", ReplyAction = "http://tempuri.org/IAuthentication/LockServiceResponse")]
		void LockService(string UserName);

		[System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IAuthentication/UnlockService", ReplyAction = "http://tempuri.org/IAuthentication/UnlockServiceResponse")]
		bool UnlockService(string UserName);

		[System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IAuthentication/IsServiceLocked", ReplyAction = "http://tempuri.org/IAuthentication/IsServiceLockedResponse")]
		bool IsServiceLocked();

		[System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IAuthentication/GetCurrentUser", ReplyAction = "http://tempuri.org/IAuthentication/GetCurrentUserResponse")]
		string GetCurrentUser();

		[System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IProductService/GetItems", ReplyAction = "http://tempuri.org/IProductService/GetItemsResponse")]
		[System.ServiceModel.FaultContractAttribute(typeof(System.ArgumentException), Action = "http://tempuri.org/IProductService/GetItemsArgumentExceptionFault", Name = "ArgumentException", Namespace = "http://schemas.datacontract.org/2004/07/System")]
		Marketplaces.ProductService.StockItem[] GetItems(string[] ItemID);

		[System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IProductService/ReserveItems", ReplyAction = "http://tempuri.org/IProductService/ReserveItemsResponse")]
		[System.ServiceModel.FaultContractAttribute(typeof(System.ArgumentException), Action = "http://tempuri.org/IProductService/ReserveItemsArgumentExceptionFault", Name = "ArgumentException", Namespace = "http://schemas.datacontract.org/2004/07/System")]
		Marketplaces.ProductService.StockItem[] ReserveItems(string[] ItemID, double[] Quantity, string[] OrderID);

		[System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IProductService/Dispose", ReplyAction = "http://tempuri.org/IProductService/DisposeResponse")]
		void Dispose();
	}
}
