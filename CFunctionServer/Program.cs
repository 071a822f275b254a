using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using CFunctionInterface;

namespace CFunctionServer
{
    /// <summary>
    /// The server process that CFunction.GetCFunctionInterface starts with a GUID as its one
    /// argument. It serves one CFunction at ipc://Zalvitix-CFunctionServer-GUID/CFunction until
    /// its standard input closes.
    /// </summary>
    internal class Program
    {
        private static void Main(string[] args)
        {
            ChannelServices.RegisterChannel(new IpcServerChannel("Zalvitix-CFunctionServer-" + args[0]), false);
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(CFunction), "CFunction", WellKnownObjectMode.Singleton);
            while (Console.ReadLine() != null)
            {
            }
        }
    }
}
