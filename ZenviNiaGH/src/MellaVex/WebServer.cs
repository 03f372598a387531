namespace MellaVex {
    using System.ServiceModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "8.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="MellaVex.IServiceGGServer")]
    public interface IServiceGGServer
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceGGServer/LicenseRequest", ReplyAction="http://tempuri.org/IServiceGGServer/LicenseRequestResponse")]
        string LicenseRequest(string client, string xmlString, string appName, string userName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceGGServer/LicenseRequest", ReplyAction="http://tempuri.org/IServiceGGServer/LicenseRequestResponse")]
        System.Threading.Tasks.Task<string> LicenseRequestAsync(string client, string xmlString, string appName, string userName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceGGServer/SignScript", ReplyAction="http://tempuri.org/IServiceGGServer/SignScriptResponse")]
        string SignScript(string client, string xmlString, string userName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceGGServer/SignScript", ReplyAction="http://tempuri.org/IServiceGGServer/SignScriptResponse")]
        System.Threading.Tasks.Task<string> SignScriptAsync(string client, string xmlString, string userName);
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "8.0.0")]
    public class ServiceGGServerClient : System.ServiceModel.ClientBase<IServiceGGServer>, IServiceGGServer
    {
        
        public ServiceGGServerClient() : 
                base(ServiceGGServerClient.GetDefaultBinding(), ServiceGGServerClient.GetDefaultEndpointAddress())
        {
            this.Endpoint.Name = EndpointConfiguration.BasicHttpBinding_IServiceGGServer.ToString();
        }
        
        public ServiceGGServerClient(EndpointConfiguration endpointConfiguration) : 
                base(ServiceGGServerClient.GetBindingForEndpoint(endpointConfiguration), ServiceGGServerClient.GetEndpointAddress(endpointConfiguration))
        {
            this.Endpoint.Name = endpointConfiguration.ToString();
        }
        
        public ServiceGGServerClient(EndpointConfiguration endpointConfiguration, string remoteAddress) : 
                base(ServiceGGServerClient.GetBindingForEndpoint(endpointConfiguration), new System.ServiceModel.EndpointAddress(remoteAddress))
        {
            this.Endpoint.Name = endpointConfiguration.ToString();
        }
        
        public ServiceGGServerClient(EndpointConfiguration endpointConfiguration, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(ServiceGGServerClient.GetBindingForEndpoint(endpointConfiguration), remoteAddress)
        {
            this.Endpoint.Name = endpointConfiguration.ToString();
        }
        
        public ServiceGGServerClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }

        public string LicenseRequest(string client, string xmlString, string appName, string userName)
        {
            return base.Channel.LicenseRequest(client, xmlString, appName, userName);
        }

        public System.Threading.Tasks.Task<string> LicenseRequestAsync(string client, string xmlString, string appName, string userName)
        {
            return base.Channel.LicenseRequestAsync(client, xmlString, appName, userName);
        }

        public string SignScript(string client, string xmlString, string userName) {
            return base.Channel.SignScript(client, xmlString, userName);
        }

        public System.Threading.Tasks.Task<string> SignScriptAsync(string client, string xmlString, string userName) {
            return base.Channel.SignScriptAsync(client, xmlString, userName);
        }
        
        public virtual System.Threading.Tasks.Task OpenAsync()
        {
            return System.Threading.Tasks.Task.Factory.FromAsync(((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(null, null), new System.Action<System.IAsyncResult>(((System.ServiceModel.ICommunicationObject)(this)).EndOpen));
        }
        
        public enum EndpointConfiguration
        {
            BasicHttpBinding_IServiceGGServer,
        }

        private static System.ServiceModel.Channels.Binding GetBindingForEndpoint(EndpointConfiguration endpointConfiguration)
        {
            if ((endpointConfiguration == EndpointConfiguration.BasicHttpBinding_IServiceGGServer))
            {
                System.ServiceModel.BasicHttpBinding result = new System.ServiceModel.BasicHttpBinding();
                result.MaxBufferSize = int.MaxValue;
                result.ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
                result.MaxReceivedMessageSize = 2147483647;
                result.AllowCookies = true;
                return result;
            }
            throw new System.InvalidOperationException("Could not find endpoint with name \'" + endpointConfiguration + "\'.");
        }
        
        private static System.ServiceModel.EndpointAddress GetEndpointAddress(EndpointConfiguration endpointConfiguration)
        {
            if ((endpointConfiguration == EndpointConfiguration.BasicHttpBinding_IServiceGGServer))
            {
                return new System.ServiceModel.EndpointAddress("http://licenseserver.vendor.example/MellaVex.svc");
            }
            throw new System.InvalidOperationException("Could not find endpoint with name \'" + endpointConfiguration + "\'.");
        }
        
        private static System.ServiceModel.Channels.Binding GetDefaultBinding()
        {
            return ServiceGGServerClient.GetBindingForEndpoint(EndpointConfiguration.BasicHttpBinding_IServiceGGServer);
        }
        
        private static System.ServiceModel.EndpointAddress GetDefaultEndpointAddress()
        {
            return ServiceGGServerClient.GetEndpointAddress(EndpointConfiguration.BasicHttpBinding_IServiceGGServer);
        }
    }
}
