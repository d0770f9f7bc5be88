/*
 * Gives every bus command a name, which selects its handlers, and a dispatch mode.
 */
namespace ZalveRia.Mapper.Commands
{
    public enum CommandType
    {
        Sync,
        Async
    }

    public interface ICommand
    {
        string CommandName { get; }
        CommandType CommandType { get; }
    }
}
