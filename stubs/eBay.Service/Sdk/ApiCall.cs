// Stand-in for the eBay SDK and Trading API: the base of every call. Execute reads the seller
// account file, checks the token and lets the call compute its response from the account.
using System;
using eBay.Service.Core.Soap;

namespace eBay.Service.Core.Sdk
{
    public abstract class ApiCall<T> where T : AbstractResponseType, new()
    {
        public ApiContext ApiContext;
        public T ApiResponse;

        protected ApiCall(ApiContext ApiContext)
        {
            this.ApiContext = ApiContext;
        }

        /// <summary>
        /// False for the calls that are made before the user has a token.
        /// </summary>
        protected virtual bool NeedsToken
        {
            get { return true; }
        }

        /// <summary>
        /// Answers Failure when the token is not the account's or the call finds nothing to act
        /// on; the Timestamp is the current UTC time either way.
        /// </summary>
        public void Execute()
        {
            SellerAccount account = SellerAccount.Load(ApiContext.SoapApiServerUrl);
            ApiResponse = new T();
            ApiResponse.Timestamp = DateTime.UtcNow;
            bool ok = (!NeedsToken || ApiContext.ApiCredential.eBayToken == account.Token) && Answer(account);
            ApiResponse.Ack = ok ? AckCodeType.Success : AckCodeType.Failure;
        }

        /// <summary>
        /// Fills ApiResponse and the call's own results from the account, and writes the account
        /// back when the call changes it. False means Failure.
        /// </summary>
        protected abstract bool Answer(SellerAccount account);

        protected void Save(SellerAccount account)
        {
            account.Save(ApiContext.SoapApiServerUrl);
        }
    }
}
