/*
 * Sends launch progress, completion and error-report requests to a remote ICommonProgress object
 * on the local machine over .NET Remoting TCP. Connect must run first: it registers one client
 * channel that every instance shares, then gets a proxy. Every send goes through Call, which does
 * nothing while there is no proxy and drops the proxy after the first failed call.
 */
using System;
using System.Reflection;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using CommonProgressing;
using log4net;

namespace Communicator
{
    /// <summary>
    /// Reports the launch to the installer's progress window, which serves ICommonProgress over
    /// .NET Remoting at tcp://127.0.0.1:&lt;port&gt;/CommonProgress. A failed call is logged and
    /// ends the link, so the launch goes on without the window.
    /// </summary>
    public class IpcClient
    {
        public const string ObjectUri = "CommonProgress";
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static TcpClientChannel channel;
        private ICommonProgress progress;

        public void Connect(int port)
        {
            try
            {
                if (channel == null)
                {
                    channel = new TcpClientChannel();
                    ChannelServices.RegisterChannel(channel, false);
                }
                // Activator.GetObject only builds a proxy without contacting the server. A window
                // that is not listening therefore shows up as a failure at the first call, not
                // here.
                progress = (ICommonProgress)Activator.GetObject(typeof(ICommonProgress), $"tcp://127.0.0.1:{port}/{ObjectUri}");
            }
            catch (Exception e)
            {
                log.Error($"Can't connect to the progress window on port {port}.", e);
            }
        }

        public void SendProgress(int value) => Call(p => p.SetProgressValue(value, (int)CommonProgressSource.Communicator));

        public void SendProgressComplete() => Call(p => p.ProgressComplete());

        public void SendCollectErrorReports() => Call(p => p.CollectErrorReports());

        public void Disconnect()
        {
            progress = null;
        }

        private void Call(Action<ICommonProgress> call)
        {
            // The field is copied to a local so that a reset of progress cannot turn it null
            // between the check and the call.
            var current = progress;
            if (current == null)
            {
                return;
            }

            try
            {
                call(current);
            }
            catch (Exception e)
            {
                log.Error("Progress window call failed, no more reports are sent to it.", e);
                // After this, every later send returns at once until Connect runs again.
                progress = null;
            }
        }
    }
}
