// Stands in for applying the maker's bandwidth option (TorbeRo.Base.Options) to the storage clients.
namespace TorbeRo.Base.Options
{
    public partial class Bandwidth
    {
        /// <summary>The upload limit in force for the storage clients of the process, in KB/s (0: none).</summary>
        public static long CurrentLimit { get; private set; }

        public void Apply()
        {
            CurrentLimit = BandwidthLimitEnabled ? BandwidthLimit : 0;
        }
    }
}
