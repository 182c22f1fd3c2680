/*
 * Three log levels, Message, Warning and Error, with underlying values zero to two.
 */
namespace CustomTools
{
    public enum LogEnum
    {
        Message,
        Warning,
        Error
    }
}
