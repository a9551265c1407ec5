// Stand-in for System.ServiceModel.Activation.WebScriptServiceHostFactory (the factory of an
// AJAX-enabled WCF service): Mono 6.8 leaves ServiceHostFactory.CreateServiceHost(string, Uri[])
// unimplemented, so .svc activation throws NotImplementedException. This factory resolves the
// .svc's Service= type from the loaded assemblies and hosts it with one WebHttpBinding endpoint
// and a WebScriptEnablingBehavior, so GET Service.svc/Op?arg=.. answers {"d":...}. A second
// behavior mends two Mono faults: an empty argument (arg=) throws IndexOutOfRangeException, and
// the fault of a failed call can't be written as JSON and ends the whole server process.
using System;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Text.RegularExpressions;

namespace CyteLin.Wcf
{
    public class WebScriptServiceHostFactory : ServiceHostFactory
    {
        public override ServiceHostBase CreateServiceHost(string constructorString, Uri[] baseAddresses)
        {
            Type tipo = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(constructorString, false)).First(t => t != null);
            return CreateServiceHost(tipo, baseAddresses);
        }

        protected override ServiceHost CreateServiceHost(Type serviceType, Uri[] baseAddresses)
        {
            ServiceHost host = new ServiceHost(serviceType, baseAddresses);
            ServiceEndpoint endpoint = host.AddServiceEndpoint(serviceType, new WebHttpBinding(), "");
            endpoint.Behaviors.Add(new WebScriptEnablingBehavior());
            endpoint.Behaviors.Add(new Arreglos());
            return host;
        }

        // Added after the WebScriptEnablingBehavior (sealed), to mend two Mono faults.
        class Arreglos : IEndpointBehavior, IErrorHandler
        {
            public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters) { }
            public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime) { }
            public void Validate(ServiceEndpoint endpoint) { }

            public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
            {
                endpointDispatcher.ChannelDispatcher.ErrorHandlers.Add(this);
                foreach (DispatchOperation operacion in endpointDispatcher.DispatchRuntime.Operations)
                    operacion.Formatter = new Formateador(operacion.Formatter);
            }

            public bool HandleError(Exception error)
            {
                return false;
            }

            // The error as JSON with status 500, as an AJAX-enabled service answers it.
            public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
            {
                fault = Message.CreateMessage(version, "", new Falla { Message = error.Message }, new DataContractJsonSerializer(typeof(Falla)));
                fault.Properties.Add(WebBodyFormatMessageProperty.Name, new WebBodyFormatMessageProperty(WebContentFormat.Json));
                fault.Properties.Add(HttpResponseMessageProperty.Name, new HttpResponseMessageProperty { StatusCode = HttpStatusCode.InternalServerError });
            }
        }

        // Mono's JSON query string reading fails on an empty value (arg=): it is passed on as "".
        class Formateador : IDispatchMessageFormatter
        {
            readonly IDispatchMessageFormatter formateador;

            public Formateador(IDispatchMessageFormatter formateador)
            {
                this.formateador = formateador;
            }

            public void DeserializeRequest(Message message, object[] parameters)
            {
                message.Headers.To = new Uri(Regex.Replace(message.Headers.To.AbsoluteUri, "([?&][^=&#]+=)(?=&|#|$)", "$1%22%22"));
                formateador.DeserializeRequest(message, parameters);
            }

            public Message SerializeReply(MessageVersion messageVersion, object[] parameters, object result)
            {
                return formateador.SerializeReply(messageVersion, parameters, result);
            }
        }

        [DataContract(Namespace = "")]
        class Falla
        {
            [DataMember]
            public string Message;
        }
    }
}
