/*
 * Three-value enum, None the zero default, then Optional and Required.
 */
namespace Mono.Options
{
    public enum OptionValueType
    {
        None = 0,
        Optional,
        Required,
    }
}
