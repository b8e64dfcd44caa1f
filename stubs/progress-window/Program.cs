// Stand-in for the installer's progress window: the launcher (in `hideform` mode) reports its
// progress, completion and failures to it through IpcClient -> CommonProgressing.ICommonProgress,
// .NET Remoting over TCP at tcp://127.0.0.1:<port>/CommonProgress (port 9090 unless given).
// It prints each call; Hide() closes it, as the real window does.
using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;
using CommonProgressing;

namespace ProgressWindowStub
{
    public class ProgressWindow : MarshalByRefObject, ICommonProgress
    {
        public override object InitializeLifetimeService() => null;

        public static void Print(string text)
        {
            Console.WriteLine($"{DateTime.Now:HH:mm:ss} {text}");
            Console.Out.Flush();
        }

        public void SetProgressValue(int value, int source) => Print($"SetProgressValue {value} {(CommonProgressSource)source}");

        public void ProgressComplete() => Print("ProgressComplete");

        public void CollectErrorReports() => Print("CollectErrorReports");

        public void Hide()
        {
            Print("Hide");
            new Thread(() => { Thread.Sleep(200); Environment.Exit(0); }).Start();
        }
    }

    static class Program
    {
        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 9090;
            ChannelServices.RegisterChannel(new TcpChannel(new Hashtable { ["port"] = port, ["bindTo"] = "127.0.0.1" }, null, null), false);
            RemotingServices.Marshal(new ProgressWindow(), "CommonProgress");
            ProgressWindow.Print($"progress window listening on tcp://127.0.0.1:{port}/CommonProgress");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
