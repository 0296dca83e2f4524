using System;

namespace Zendania.Tests.WebApplication
{
    /// <summary>
    /// Once an HttpContext exists, Mono's System.Web serves every configuration read of the application domain from a
    /// web.config; so what needs a web request runs in an application domain of its own.
    /// </summary>
    internal sealed class WebRequestDomain : IDisposable
    {
        private readonly AppDomain domain = AppDomain.CreateDomain("web request", null, AppDomain.CurrentDomain.SetupInformation);

        public T Create<T>() where T : MarshalByRefObject => (T)domain.CreateInstanceAndUnwrap(typeof(T).Assembly.FullName, typeof(T).FullName);

        public void Dispose() => AppDomain.Unload(domain);
    }
}
