using System;
using System.ServiceModel;

namespace KactusDiscovery
{
    /// <summary>
    /// Abre el canal WCF del contrato T contra el servidor de aplicaciones Kactus:
    /// net.tcp://{valueA}:{valueB}/{nombre de T sin la I inicial}.
    /// </summary>
    public class ServiceWrapper<T>
    {
        private T g_channel;

        public ServiceWrapper(string valueA, string valueB)
        {
            string lStServicio = typeof(T).Name.StartsWith("I") ? typeof(T).Name.Substring(1) : typeof(T).Name;
            EndpointAddress lDireccion = new EndpointAddress("net.tcp://" + valueA + ":" + valueB + "/" + lStServicio);
            ChannelFactory<T> lFactory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None), lDireccion);
            g_channel = lFactory.CreateChannel();
        }

        public T Channel
        {
            get { return g_channel; }
        }
    }
}
