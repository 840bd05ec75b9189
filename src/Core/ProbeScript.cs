namespace Brironix.ERPAnalyser.Core {
    /// <summary>
    /// A script that queries the ERP database through Db and returns its result.
    /// </summary>
    public abstract class ProbeScript<T> {
        public System.Data.Linq.DataContext Db { get; set; }

        public abstract T Run();
    }
}
