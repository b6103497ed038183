/*
 * Adds a fixed HTTP User-Agent tag to every request sent through a WCF client endpoint. Once the
 * instance is added to the endpoint's behaviours, ApplyClientBehavior registers it as a message
 * inspector. BeforeSendRequest then runs on each outgoing message. The binding, dispatch and
 * validation hooks do nothing, so it acts only on the client side.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace IOPInspector
{
    /// <summary>
    /// Sets the HTTP User-Agent of every call through the endpoint to the given tag, so the service
    /// can tell the licence client's calls apart.
    /// </summary>
    public class IOPUserAgentEndpointBehavior : IEndpointBehavior, IClientMessageInspector
    {
        /// <summary>
        /// A single tag is used for every call made through this instance.
        /// </summary>
        private readonly string userAgent;

        public IOPUserAgentEndpointBehavior(string userAgent)
        {
            this.userAgent = userAgent;
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            // The same object serves as both behaviour and inspector, so the tag passed to the
            // constructor reaches BeforeSendRequest.
            clientRuntime.MessageInspectors.Add(this);
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }

        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            object property;
            HttpRequestMessageProperty http;
            // An HTTP property set earlier is reused so its other headers are kept; a new one is
            // attached only when none exists.
            if (request.Properties.TryGetValue(HttpRequestMessageProperty.Name, out property))
            {
                http = (HttpRequestMessageProperty)property;
            }
            else
            {
                http = new HttpRequestMessageProperty();
                request.Properties.Add(HttpRequestMessageProperty.Name, http);
            }
            // This overwrites any User-Agent already present.
            http.Headers[System.Net.HttpRequestHeader.UserAgent] = userAgent;
            // Null is the correlation state, so AfterReceiveReply receives null and does nothing
            // with the reply.
            return null;
        }

        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
        }
    }
}
