using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using Zendania.A58.WebService.Helper;

namespace Zendania.A58.WebService.ServiceReference
{
    /// <summary>
    /// The callers' side of the service: Connect checks the client version, Execute sends one call as
    /// JSON (parameters, the session's metadata and the data argument) and reads the JSON result.
    /// Only the synchronous operations are used; Mono cannot unwrap the Task-based ones.
    /// </summary>
    public partial class ServiceClient
    {
        /// <summary>
        /// Identifies this client's calls in the service's log.
        /// </summary>
        public Guid ServiceClientId { get; } = Guid.NewGuid();

        public ProgressDialogOptions ProgressDialogOptions { get; } = new ProgressDialogOptions();

        public static ServiceClient Connect()
        {
            return Connect(true);
        }

        public static ServiceClient Connect(bool showDialogs)
        {
            return Connect(showDialogs, true);
        }

        /// <summary>
        /// Builds the client from the endpoint configuration "ServiceReference.IService" and asks the
        /// service whether it still serves this client's version. Returns null when the service
        /// refuses (unless checkClientVersion is false) or cannot be reached, telling the user so
        /// when showDialogs is set.
        /// </summary>
        public static ServiceClient Connect(bool showDialogs, bool checkClientVersion)
        {
            ServiceClient client = new ServiceClient();
            string message;
            try
            {
                // The version call also shows that the service is there, so it is made either way.
                if (client.IsClientVersionCompatible(typeof(ServiceClient).Assembly.GetName().Version.ToString()) || !checkClientVersion)
                    return client;
                message = "Diese Programmversion wird vom Dienst nicht mehr unterstützt. Bitte aktualisieren Sie das Programm.";
            }
            catch (Exception e)
            {
                message = $"Der Dienst ist nicht erreichbar: {e.Message}";
            }

            client.Abort();
            if (showDialogs)
                ShowMessage(message);
            return null;
        }

        public TResult Execute<TResult>(string assemblyFile, string assemblyClass, string method, Dictionary<string, object> parameters = null)
        {
            return Send<TResult>(assemblyFile, assemblyClass, method, null, parameters);
        }

        /// <summary>
        /// Sends data as the first argument of the method, before the parameters.
        /// </summary>
        public TResult Execute<TResult, TData>(string assemblyFile, string assemblyClass, string method, TData data, Dictionary<string, object> parameters)
        {
            return Send<TResult>(assemblyFile, assemblyClass, method, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(data)), parameters);
        }

        private TResult Send<TResult>(string assemblyFile, string assemblyClass, string method, byte[] data, Dictionary<string, object> parameters)
        {
            WcfUpload upload = new WcfUpload
            {
                assemblyFile = assemblyFile,
                assemblyClass = assemblyClass,
                method = method,
                parameters = JsonConvert.SerializeObject(parameters),
                metadata = JsonConvert.SerializeObject(Metadata.Get(ServiceClientId, null, null, null)),
                streamingType = data == null ? StreamingType.Download : StreamingType.Both,
                length = data?.Length ?? 0,
                stream = new MemoryStream(data ?? new byte[0])
            };

            using (ProgressDialogOptions.Enabled ? ProgressDialog.Show(method) : null)
            {
                WcfDownload download = Interchange(upload);
                using (StreamReader reader = new StreamReader(download.stream, Encoding.UTF8))
                    return JsonConvert.DeserializeObject<TResult>(reader.ReadToEnd());
            }
        }

        /// <summary>
        /// A host without a display (a service, a console under Mono) shows nothing.
        /// </summary>
        private static void ShowMessage(string message)
        {
            try
            {
                MessageBox.Show(message, "Verbindung zum Dienst", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch
            {
            }
        }

        /// <summary>
        /// A window with a running progress bar, shown on its own thread while a call lasts; a host
        /// without a display shows nothing.
        /// </summary>
        private sealed class ProgressDialog : IDisposable
        {
            private volatile Form form;
            private volatile bool closed;

            public static ProgressDialog Show(string text)
            {
                ProgressDialog dialog = new ProgressDialog();
                Thread thread = new Thread(() =>
                {
                    try
                    {
                        Form form = new Form { Text = text, Width = 320, Height = 80, ControlBox = false, StartPosition = FormStartPosition.CenterScreen };
                        form.Controls.Add(new ProgressBar { Dock = DockStyle.Fill, Style = ProgressBarStyle.Marquee });
                        // A call that ends before the window appears closes it as soon as it is shown.
                        form.Shown += (sender, e) => { if (dialog.closed) form.Close(); };
                        dialog.form = form;
                        Application.Run(form);
                    }
                    catch
                    {
                    }
                });
                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true;
                thread.Start();
                return dialog;
            }

            public void Dispose()
            {
                closed = true;
                Form shown = form;
                if (shown != null && shown.IsHandleCreated)
                    shown.BeginInvoke((Action)shown.Close);
            }
        }
    }

    /// <summary>
    /// Whether Execute shows a progress window while the call lasts.
    /// </summary>
    public class ProgressDialogOptions
    {
        public bool Enabled { get; set; }
    }
}
