using System;

namespace Communicator
{
    /// <summary>
    /// Start of the SMS sender: parses the command line into Settings and sends one message.
    /// </summary>
    public static class SmsSender
    {
        public static int Main(string[] args)
        {
            // ParseSettings leaves the message unchanged when there are no arguments, so the
            // usage text is shown then.
            var error = Resource.Example;
            var settings = new Settings();
            if (!settings.ParseSettings(args, ref error))
            {
                Console.WriteLine(error);
                return 1;
            }

            var sent = new MessageSender(settings).SendMessage(out var msg);
            Console.WriteLine(msg);
            return sent ? 0 : 1;
        }
    }
}
