using System.Xml.Serialization;
using System;
using System.ServiceModel;

namespace Marketplaces.CustomerService
{
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="CustomerService.ICustomerService")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface ICustomerService
    {

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerService/GetVersion", ReplyAction="http://tempuri.org/ICustomerService/GetVersionResponse")]
        string GetVersion();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerService/GetCustomer", ReplyAction="http://tempuri.org/ICustomerService/GetCustomerResponse")]
        Marketplaces.CustomerService.Customer[] GetCustomer(int CustomerID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerService/TestExistingCustomer", ReplyAction="http://tempuri.org/ICustomerService/TestExistingCustomerResponse")]
        Marketplaces.CustomerService.Customer[] TestExistingCustomer(Marketplaces.CustomerService.Customer Customer);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerService/Dispose", ReplyAction="http://tempuri.org/ICustomerService/DisposeResponse")]
        void Dispose();
    }
}
