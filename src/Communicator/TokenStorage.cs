/*
 * Holds the key that MessageSender stores before a key-authenticated call.
 */
namespace Communicator
{
    public static class TokenStorage
    {
        public static string AuthToken { get; set; }
    }
}
