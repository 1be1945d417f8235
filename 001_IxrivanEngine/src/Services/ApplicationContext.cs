using Ixrivan.Engine.Services.Logger;

namespace Ixrivan.Engine.Services
{
    /// <summary>
    /// What the running application is.
    /// </summary>
    public static class ApplicationContext
    {
#if DEBUG
        public static ApplicationMode ApplicationMode { get { return ApplicationMode.Debug; } }
#else
        public static ApplicationMode ApplicationMode { get { return ApplicationMode.Release; } }
#endif
    }
}
