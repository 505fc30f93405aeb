// Stand-in for the Kactus application server, which can't be had here: hosts the contract IKNmReingWCF
// at net.tcp://127.0.0.1:{port}/KNmReingWCF, one service instance per session, until it is ended.
using System;
using System.ServiceModel;
using KNmReingBD.ServiceReference;

namespace KNmReingWCF
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int lPuerto = args.Length > 0 ? int.Parse(args[0]) : 8090;
            ServiceHost lHost = Abrir(lPuerto);
            Console.WriteLine("KNmReingWCF escuchando en " + lHost.Description.Endpoints[0].Address);
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }

        public static ServiceHost Abrir(int pPuerto)
        {
            ServiceHost lHost = new ServiceHost(typeof(KNmReingWCFServicio));
            lHost.AddServiceEndpoint(typeof(IKNmReingWCF), new NetTcpBinding(SecurityMode.None), "net.tcp://127.0.0.1:" + pPuerto + "/KNmReingWCF");
            lHost.Open();
            return lHost;
        }
    }
}
