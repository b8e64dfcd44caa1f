using System;
using System.Net;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace Communicator.M2MSoapService
{
    /// <summary>
    /// SOAP client of the M2M XML API; the endpoint comes from the application settings.
    /// </summary>
    [WebServiceBinding(Name = "MTS Communicator M2M XML APISoap", Namespace = Ns)]
    public class MTSCommunicatorM2MXMLAPI : SoapHttpClientProtocol
    {
        private const string Ns = "http://mcommunicator.ru/M2M";

        public MTSCommunicatorM2MXMLAPI()
        {
            Url = Properties.Settings.Default.Communicator_M2MSoapService_MTS_x0020_Communicator_x0020_M2M_x0020_XML_x0020_API;
        }

        /// <summary>
        /// Sends one message and returns its id.
        /// </summary>
        [SoapDocumentMethod(Ns + "/SendMessage", RequestNamespace = Ns, ResponseNamespace = Ns,
            Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public long SendMessage(string msid, string message, string naming, string login, string password)
        {
            return (long)Invoke("SendMessage", new object[] { msid, message, naming, login, password })[0];
        }

        /// <summary>
        /// An access key set in TokenStorage goes with the request in place of login and password.
        /// </summary>
        protected override WebRequest GetWebRequest(Uri uri)
        {
            var request = base.GetWebRequest(uri);
            if (!string.IsNullOrEmpty(TokenStorage.AuthToken))
                request.Headers["Authorization"] = "Bearer " + TokenStorage.AuthToken;
            return request;
        }
    }
}
