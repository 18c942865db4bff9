// Stand-in for the cloud hosting runtime Microsoft.ServiceHosting.ServiceRuntime, which no registry serves:
// it reads the role's settings from ServiceConfiguration.cscfg, writes the log to standard output and starts the worker.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.ServiceHosting.ServiceRuntime
{
    public static class RoleManager
    {
        public static string GetConfigurationSetting(string name)
        {
            XDocument settings = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "ServiceConfiguration.cscfg"));
            return settings.Descendants("Setting").FirstOrDefault(s => (string)s.Attribute("name") == name)?.Attribute("value")?.Value
                ?? throw new ArgumentException("No setting " + name + " in ServiceConfiguration.cscfg");
        }

        public static void WriteToLog(string eventLogName, string message)
        {
            Console.WriteLine(eventLogName + ": " + message);
        }
    }

    public static class Host
    {
        public static void Main()
        {
            FauxWork.FauxWorkerSample.Start();
        }
    }
}
