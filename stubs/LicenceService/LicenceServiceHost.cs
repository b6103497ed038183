// Stand-in for the online licence service, which always refuses. It hosts LicenceService with a
// WCF ServiceHost (BasicHttpBinding) at http://127.0.0.1:PORT/Services/IOP.svc/localhost, the
// address the library's IOPConnection builds from ServiceUrl "http://127.0.0.1:PORT/". Mono's
// HttpListener binds the port on all interfaces (0.0.0.0) whatever host the address names, and
// answers any Host, which is what lets http_proxy=http://127.0.0.1:PORT requests through.
// Usage: mono LicenceServiceStandIn.exe [dataFile] [port]  (port default: LICENCE_STANDIN_PORT or 8733)
using System;
using System.IO;
using System.ServiceModel;
using System.Threading;
using System.Xml.Linq;
using SOLVIVEL.IOPInterface.ServiceReferenceIOP;

namespace LicenceServiceStandIn
{
    public class LicenceServiceHost
    {
        public const int DefaultPort = 8733;

        private readonly string dataFile;
        private readonly int port;
        private ServiceHost host;

        public LicenceServiceHost(string dataFile, int port)
        {
            this.dataFile = dataFile;
            this.port = port;
        }

        public string Address
        {
            get { return "http://127.0.0.1:" + port + "/Services/IOP.svc/localhost"; }
        }

        public void Start()
        {
            XElement data = XDocument.Load(dataFile).Root;
            BasicHttpBinding binding = new BasicHttpBinding
            {
                // Requests through a proxy name the real service's host; don't reject them for it.
                HostNameComparisonMode = HostNameComparisonMode.StrongWildcard,
                ReaderQuotas = { MaxStringContentLength = int.MaxValue }
            };
            host = new ServiceHost(new LicenceService(data));
            host.AddServiceEndpoint(typeof(IIOP), binding, new Uri(Address));
            host.Open();
        }

        public void Stop()
        {
            if (host == null)
            {
                return;
            }
            try
            {
                host.Close();
            }
            catch
            {
                host.Abort();
            }
            host = null;
        }

        public static int Main(string[] args)
        {
            string dataFile = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "licence.xml");
            string portText = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("LICENCE_STANDIN_PORT");
            int port = DefaultPort;
            if (!string.IsNullOrEmpty(portText) && !int.TryParse(portText, out port))
            {
                Console.Error.WriteLine("Not a port: " + portText);
                return 2;
            }
            LicenceServiceHost service = new LicenceServiceHost(dataFile, port);
            service.Start();
            Console.WriteLine("Licence service stand-in (always refuses) listening on " + service.Address);
            Console.WriteLine("Data: " + Path.GetFullPath(dataFile) + ". Press Enter to stop.");
            if (Console.ReadLine() == null)
            {
                // No console input (e.g. started in the background): run until killed.
                Thread.Sleep(Timeout.Infinite);
            }
            service.Stop();
            return 0;
        }
    }
}
