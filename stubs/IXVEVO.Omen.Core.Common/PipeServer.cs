// Stand-in for the overlay host's core library: its named pipe server and message.
using System;
using System.IO;
using System.IO.Pipes;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace IXVEVO.Omen.Core.Common.PipeUtility
{
    /// <summary>
    /// The access rule of the pipe. This stand-in leaves the system's default in place.
    /// </summary>
    public enum PipeSecurityType
    {
        Custom
    }

    /// <summary>
    /// One message from the companion service: what it is about, and its value.
    /// </summary>
    public class PerseusRevMsg
    {
        public int FuncType { get; set; }
        public object SendParameter { get; set; }
    }

    /// <summary>
    /// Listens on a named pipe and hands each message to a callback. A client writes one JSON
    /// object a line, such as {"FuncType":1,"SendParameter":"60"}.
    /// </summary>
    public class PipeServer
    {
        private readonly string _pipeName;
        private readonly Action<object> _receive;

        protected PipeServer(string pipeName, Action<object> receive)
        {
            _pipeName = pipeName;
            _receive = receive;
        }

        /// <summary>
        /// Returns at once. One client at a time is served in the background; when it
        /// disconnects, or sends a line that cannot be handled, the pipe waits for the next one.
        /// </summary>
        public void StartServer()
        {
            Task.Run(Listen);
        }

        private async Task Listen()
        {
            while (true)
            {
                try
                {
                    using (NamedPipeServerStream pipe = new NamedPipeServerStream(_pipeName, PipeDirection.In, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous))
                    using (StreamReader reader = new StreamReader(pipe))
                    {
                        await pipe.WaitForConnectionAsync().ConfigureAwait(false);
                        string line;
                        while ((line = await reader.ReadLineAsync().ConfigureAwait(false)) != null)
                        {
                            _receive(JsonConvert.DeserializeObject<PerseusRevMsg>(line));
                        }
                    }
                }
                catch (Exception)
                {
                    // Waits before listening again, so that a pipe name already in use does not
                    // spin.
                    await Task.Delay(1000).ConfigureAwait(false);
                }
            }
        }
    }

    public class PipeServerV3 : PipeServer
    {
        /// <summary>
        /// The flag, the state and the security type are kept for the form of the call; this
        /// stand-in does not use them.
        /// </summary>
        public PipeServerV3(string pipeName, Action<object> receive, bool flag, object state, PipeSecurityType securityType)
            : base(pipeName, receive)
        {
        }
    }
}
