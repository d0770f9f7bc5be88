/*
 * Exposes three shared named instances whose only readable data is their name, returned by
 * ToString. The protected constructor lets subclasses define more names.
 */
namespace ZalveRia.Mapper.Events
{
    public class MapperCommand
    {
        public static MapperCommand EntityCreate = new MapperCommand("EntityCreate");
        public static MapperCommand EntityUpdate = new MapperCommand("EntityUpdate");
        public static MapperCommand EntityDelete = new MapperCommand("EntityDelete");

        private string commandName = string.Empty;

        protected MapperCommand(string commandName)
        {
            this.commandName = commandName;
        }

        public override string ToString()
        {
            return this.commandName;
        }
    }
}
