/*
 * Exposes topic reading, posting, editing and deletion through an interface, and a static factory
 * hands out the implementation. Every method passes its arguments straight to a repository and
 * returns that repository's result unchanged, adding no checks of its own.
 */
using System.Collections.Generic;
using TorriFen.Infrastructure;
using TorriFen.Domain;
using TorriFen.CrossCutting;

namespace TorriFen.Application
{
    public interface ITopicService
    {
        List<TopicInfo> GetTopics();

        TopicEntity GetTopic(int id);

        List<TopicPostInfo> GetTopicPost(int id);

        TopicEntity PostTopic(PostTopicDTO dto); //发布

        void DeleteTopic(int id);

        bool EditTopic(int id, PostTopicDTO dto);
    }

    public static class TopicService
    {
        /// <summary>
        /// Each call builds a new TopicServiceImpl, and with it a new TopicRepository.
        /// </summary>
        public static ITopicService GetInstance()
        {
            return new TopicServiceImpl();
        }
    }

    class TopicServiceImpl : ITopicService
    {
        /// <summary>
        /// Created once per service instance and used by all of its methods.
        /// </summary>
        private ITopicRepository repository = new TopicRepository();

        public List<TopicInfo> GetTopics()
        {
            return repository.GetAll();
        }

        public TopicEntity GetTopic(int id)
        {
            return repository.Get(id);
        }

        public List<TopicPostInfo> GetTopicPost(int id)
        {
            // Loads the whole topic through Get and returns only its Post list.
            return repository.Get(id).Post;
        }

        public TopicEntity PostTopic(PostTopicDTO dto)
        {
            return repository.Add(dto);
        }

        public void DeleteTopic(int id)
        {
            repository.Remove(id);
        }

        public bool EditTopic(int id, PostTopicDTO dto)
        {
            // The boolean is exactly what the repository's Update reports.
            return repository.Update(id, dto);
        }
    }
}
