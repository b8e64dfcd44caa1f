/*
 * Two-value enum: CR is zero and the default, LF is one.
 */
namespace Communicator.Emulator.VirtualBox
{
    public enum ReadState
    {
        CR,
        LF
    }
}
