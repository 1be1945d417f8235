// Stand-in for the Fuse SDK's remote game configuration: the name/value settings its server sends
// to the game once a session has started. No Fuse server answers on the desktop, so it holds only
// the values the host (or a test) receives into it; the game falls back to its shipped defaults.
using System.Collections.Generic;

namespace Fuse
{
    public static class FuseGameConfiguration
    {
        /// <summary>The settings received so far, by name.</summary>
        public static IDictionary<string, string> Values { get; } = new Dictionary<string, string>();
    }
}
