// Stand-in for the eBay SDK and Trading API: the context that every call is made with. Here
// SoapApiServerUrl is the path of the seller account file that plays the Trading API server.
namespace eBay.Service.Core.Sdk
{
    public class ApiContext
    {
        public string SoapApiServerUrl;
        public ApiCredential ApiCredential;
        public eBay.Service.Core.Soap.SiteCodeType Site;
    }

    public class ApiCredential
    {
        public string eBayToken;
        public ApiAccount ApiAccount = new ApiAccount();
    }

    public class ApiAccount
    {
        public string Application;
        public string Certificate;
        public string Developer;
    }
}
