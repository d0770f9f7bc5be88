namespace ZalveRia.Mapper.Events
{
    /// <summary>
    /// Specifies the type of the mapper event.
    /// </summary>
    public enum MapperEvent
    {
        /// <summary>
        /// An entity is going to be created or has just been created.
        /// </summary>
        EntityCreate,
        /// <summary>
        /// An entity is going to be updated or has just been updated.
        /// </summary>
        EntityUpdate,
        /// <summary>
        /// An entity is going to be deleted or has just been deleted.
        /// </summary>
        EntityDelete
    }
}
