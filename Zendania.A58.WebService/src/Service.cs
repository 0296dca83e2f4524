using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Zendania.A03.Framework.DataTypes;
using Zendania.A58.WebService.Helper;
using Version = System.Version;

namespace Zendania.A58.WebService
{
    /// <summary>
    /// The service: checks client versions and dispatches Interchange calls to the static methods of
    /// IServiceAssembly classes in the assemblies under AssemblyRoot. Settings come from App.config.
    /// </summary>
    // Mono sends a fault's reason only with exception details; Interchange throws nothing but its
    // own FaultException, whose details name no more than this class.
    [ServiceBehavior(IncludeExceptionDetailInFaults = true)]
    public class Service : IService
    {
        /// <summary>
        /// The folder the callers' relative assembly paths (".\nlbw\programm\X.dll") start from.
        /// </summary>
        public static string AssemblyRoot { get; set; } = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["AssemblyRoot"] ?? "."));

        public static Version MinimumClientVersion { get; set; } = Version.Parse(ConfigurationManager.AppSettings["MinimumClientVersion"] ?? "0.0");

        /// <summary>
        /// The domain whose accounts may call [ForInternalUseOnly] methods; empty lets every caller through.
        /// </summary>
        public static string DefaultDomainSid { get; set; } = ConfigurationManager.AppSettings["DefaultDomainSid"];

        public bool IsClientVersionCompatible(string version)
        {
            return Version.TryParse(version, out Version clientVersion) && clientVersion >= MinimumClientVersion;
        }

        public WcfDownload Interchange(WcfUpload upload)
        {
            try
            {
                MethodInfo method = FindMethod(upload.assemblyFile, upload.assemblyClass, upload.method);

                // Newtonsoft defaults: integers arrive as long, ISO dates as DateTime, objects as JObject.
                Dictionary<string, object> args = JsonConvert.DeserializeObject<Dictionary<string, object>>(upload.parameters) ?? new Dictionary<string, object>();

                // The metadata fills the keys the caller left out (D29A's LicenseKey is the caller's), with
                // their CLR types (Guid, int, DateTime?), as LOGA maps the keys onto its metadata.
                JObject metadata = JObject.Parse(upload.metadata);
                foreach (PropertyInfo property in typeof(IMetadata).GetProperties())
                    if (!args.ContainsKey(property.Name))
                        args[property.Name] = metadata[property.Name]?.ToObject(property.PropertyType);
                args["UserHostAddress"] = (OperationContext.Current?.IncomingMessageProperties[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty)?.Address;

                ForInternalUseOnlyAttribute.ThrowIfNotAllowed(method, DefaultDomainSid, (string)metadata["AccountDomainSid"]);

                object result;
                ParameterInfo[] parameters = method.GetParameters();
                if (parameters.Length == 2)
                {
                    string data = null;
                    if (upload.streamingType == StreamingType.Upload || upload.streamingType == StreamingType.Both)
                        using (StreamReader reader = new StreamReader(upload.stream, Encoding.UTF8))
                            data = reader.ReadToEnd();
                    result = method.Invoke(null, new object[] { data == null ? null : JToken.Parse(data).ToObject(parameters[0].ParameterType), args });
                }
                else
                    result = method.Invoke(null, new object[] { args });

                byte[] json = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(result));
                return new WcfDownload { length = json.Length, stream = new MemoryStream(json) };
            }
            catch (Exception e) when (!(e is FaultException))
            {
                // The caller gets the method's own exception, with its inner messages.
                Exception cause = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                throw new FaultException($"{cause.GetType().Name}: {cause.GetFullMessage()}");
            }
        }

        /// <summary>
        /// Resolves the Windows-style relative path against AssemblyRoot and accepts only public static
        /// methods of classes that implement IServiceAssembly.
        /// </summary>
        private static MethodInfo FindMethod(string assemblyFile, string assemblyClass, string methodName)
        {
            string file = Path.GetFullPath(Path.Combine(AssemblyRoot, assemblyFile.Replace('\\', Path.DirectorySeparatorChar)));

            Type type = Assembly.LoadFrom(file).GetType(assemblyClass);
            if (type == null || !typeof(IServiceAssembly).IsAssignableFrom(type))
                throw new FaultException($"Die Klasse {assemblyClass} ist kein Dienst.");

            return type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static)
                ?? throw new FaultException($"Die Methode {assemblyClass}.{methodName} ist nicht vorhanden.");
        }
    }
}
