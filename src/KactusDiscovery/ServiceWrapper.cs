using System.ServiceModel;

namespace KactusDiscovery
{
    /// <summary>
    /// Builds the session channel to the application server at net.tcp://{servidor}:{puerto}/,
    /// where servidor is its host name or address and puerto its TCP port.
    /// </summary>
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string servidor, string puerto)
        {
            var fabrica = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None), new EndpointAddress("net.tcp://" + servidor + ":" + puerto + "/"));
            Channel = fabrica.CreateChannel();
        }
    }
}
