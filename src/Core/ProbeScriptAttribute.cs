namespace Brironix.ERPAnalyser.Core {
    /// <summary>
    /// The name a probe script is found by in Utils.RunProbeScript.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class ProbeScriptAttribute : System.Attribute {
        public ProbeScriptAttribute(string name) {
            Name = name;
        }

        public string Name { get; }
    }
}
