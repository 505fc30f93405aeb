using System;
using System.ServiceModel;

namespace KactusDiscovery
{
    /// <summary>
    /// Abre el canal WCF del contrato T contra el servidor de aplicaciones Kactus:
    /// net.tcp://{pStServidor}:{pStPuerto}/{nombre de T sin la I inicial}.
    /// </summary>
    public class ServiceWrapper<T>
    {
        private T g_channel;

        public ServiceWrapper(string pStServidor, string pStPuerto)
        {
            string lStServicio = typeof(T).Name.StartsWith("I") ? typeof(T).Name.Substring(1) : typeof(T).Name;
            EndpointAddress lDireccion = new EndpointAddress("net.tcp://" + pStServidor + ":" + pStPuerto + "/" + lStServicio);
            // No transport security; the host's NetTcpBinding has to use the same mode.
            ChannelFactory<T> lFactory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None), lDireccion);
            g_channel = lFactory.CreateChannel();
        }

        public T Channel
        {
            get { return g_channel; }
        }
    }
}
