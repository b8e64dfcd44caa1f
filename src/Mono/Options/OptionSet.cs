/*
 * Declares a callback taking a key and a value of caller-chosen types.
 */
using System.Security.Permissions;

namespace Mono.Options
{
    public delegate void OptionAction<TKey, TValue>(TKey key, TValue value);
}
