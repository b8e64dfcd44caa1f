/*
 * Carries a failure reason and its text from a player reply to event handlers.
 */
using System;

namespace Communicator.Emulator
{
    public class DescribedEventArgs : EventArgs
    {
        public VirtualBox.ElranexPlayerReason Reason { get; set; }

        public string Description { get; set; }
    }
}
