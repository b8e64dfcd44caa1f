/*
 * Builds the only emulator kind shown and returns it only if its Initialize call succeeds, so
 * callers get either a ready emulator or null.
 */
using Common.StatisticsMessaging;
using Communicator.Emulator.VirtualBox;

namespace Communicator.Emulator
{
    public class EmulatorFactory
    {
        public static IEmulator CreateEmulator(Statistics stats, string localAppDataPath)
        {
            IEmulator emulator = new VirtualBoxEmulator();                        
            if (!emulator.Initialize(stats, localAppDataPath))
            {
                return null;
            }
            return emulator;
        }        
    }
}
