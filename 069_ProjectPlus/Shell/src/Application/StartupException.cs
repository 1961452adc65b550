namespace Syritia.Application
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Ends the start of the application with a message for the user, such as a system that is too old.
    /// </summary>
    [Serializable]
    public class StartupException : Exception
    {
        public StartupException(string title, string message)
            : base(message)
        {
            this.Title = title;
        }

        public StartupException(string title, string message, Exception innerException)
            : base(message, innerException)
        {
            this.Title = title;
        }

        protected StartupException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.Title = info.GetString("Title");
        }

        /// <summary>Gets the title of the message.</summary>
        public string Title { get; private set; }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Title", this.Title);
        }
    }
}
