using System;
using System.Configuration;
using System.Data.Common;
using System.Data.Linq;
using System.Linq;

namespace Brironix.ERPAnalyser.Core {
    public static class Utils {
        /// <summary>
        /// Runs the probe script registered under name on the connection named Erp in the config
        /// file, and returns its result.
        /// </summary>
        public static T RunProbeScript<T>(string name) {
            var type = typeof(Utils).Assembly.GetTypes().Single(t => typeof(ProbeScript<T>).IsAssignableFrom(t)
                    && t.GetCustomAttributes(typeof(ProbeScriptAttribute), false).Cast<ProbeScriptAttribute>().Any(a => a.Name == name));
            var script = (ProbeScript<T>)Activator.CreateInstance(type);

            var settings = ConfigurationManager.ConnectionStrings["Erp"];
            using (var connection = DbProviderFactories.GetFactory(settings.ProviderName).CreateConnection()) {
                connection.ConnectionString = settings.ConnectionString;
                using (script.Db = new DataContext(connection)) {
                    return script.Run();
                }
            }
        }
    }
}
