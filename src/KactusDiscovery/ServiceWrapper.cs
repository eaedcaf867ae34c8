using System.ServiceModel;

namespace KactusDiscovery
{
    /// <summary>
    /// Builds the session channel to the application server at net.tcp://{valueA}:{valueB}/,
    /// where valueA is its host name or address and valueB its TCP port.
    /// </summary>
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string valueA, string valueB)
        {
            var fabrica = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None), new EndpointAddress("net.tcp://" + valueA + ":" + valueB + "/"));
            Channel = fabrica.CreateChannel();
        }
    }
}
