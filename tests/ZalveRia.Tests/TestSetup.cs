using System.Runtime.CompilerServices;
using Xunit;

// Every test shares the one database, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZalveRia.Tests
{
    static class TestSetup
    {
        /// <summary>
        /// EventManager registers [Handler] methods only from the assemblies loaded when it starts,
        /// so TorriFen.Domain (the reply handler) is loaded first, as a front end's host does.
        /// </summary>
        [ModuleInitializer]
        internal static void LoadHandlerAssemblies()
        {
            RuntimeHelpers.RunClassConstructor(typeof(TorriFen.Domain.TopicRepository).TypeHandle);
        }
    }

    public class TopicInfo
    {
        public int? ID { get; set; }
        public string Title { get; set; }
        public int? Posts { get; set; }
        public int? Views { get; set; }
    }

    public class TopicPostInfo
    {
        public int? ID { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public int? TopicID { get; set; }
    }
}
