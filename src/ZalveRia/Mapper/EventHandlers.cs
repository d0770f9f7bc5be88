using ZalveRia.Mapper.Events;

namespace ZalveRia.Mapper
{
    /// <summary>
    /// Represents the method that will handle the BeforeSubmit events that are fired before a database command is executed.
    /// </summary>
    /// <typeparam name="T">The type of the source of the event.</typeparam>
    /// <param name="sender">The event source.</param>
    /// <param name="e">The <see cref="BeforeSubmitEventArgs"/> that contains the event data.</param>
    public delegate void BeforeSubmitEventHandler<T>(T sender, BeforeSubmitEventArgs e);

    /// <summary>
    /// Represents the method that will handle the AfterSubmit events that are fired after a database command is executed.
    /// </summary>
    /// <typeparam name="T">The type of the source of the event.</typeparam>
    /// <param name="sender">The event source.</param>
    /// <param name="e">The <see cref="AfterSubmitEventArgs"/> that contains the event data.</param>
    public delegate void AfterSubmitEventHandler<T>(T sender, AfterSubmitEventArgs e);
}
