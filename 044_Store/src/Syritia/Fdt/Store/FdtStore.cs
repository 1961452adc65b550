namespace Syritia.Fdt.Store
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.Resources;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Security;
    using System.Xml.Serialization;

    using Syritia.Components;
    using Syritia.Fdt.Container;

    /// <summary>Manages the storage: Serialization and deserialization for fdt projects</summary>
    public class FdtStore : SyritiaComponent, IStorageHandler
    {
        #region Fields

        /// <summary>The shared trace source for the store</summary>
        private static readonly TraceSource traceSource = new TraceSource("Syritia.Fdt.FdtStore", SourceLevels.Error);

        /// <summary>
        /// Stays false until StartupCompleted reads the configuration, so saves made earlier never
        /// write the version prefix.
        /// </summary>
        private bool writeVersionToStream;

        /// <summary>
        /// Simple style records assembly names without strict version matching, so projects can
        /// load after assembly version changes.
        /// </summary>
        private const FormatterAssemblyStyle DefaultFormatterAssemblyStyle = FormatterAssemblyStyle.Simple;

        private ResourceManager resourceManager;

        private ISyritiaComponentFramework componentFramework;

        #endregion Fields

        #region Constructors

        /// <summary>Initializes a new instance of the <see cref="FdtStore" /> class. Default-Construktor benötigt für ACF</summary>
        public FdtStore()
        {
            // The base name must match the embedded resource name, or every GetString call used
            // for log messages fails.
            this.resourceManager = new ResourceManager("Syritia.Fdt.Store.FdtStoreResource", Assembly.GetExecutingAssembly());
        }

        #endregion Constructors

        #region Public Methods and Operators

        /// <summary>Initializes the configuration handler instance</summary>
        public override void Initialize()
        {
            // The base class must initialize first so ComponentFramework is available below.
            base.Initialize();

            this.componentFramework = this.ComponentFramework;
            if (this.componentFramework == null)
            {
                throw new ServiceNotFoundException("ComponentFramework");
            }

            // The stream configuration is read only once startup has completed, not during
            // Initialize.
            this.componentFramework.StartupCompleted += this.componentFramework_StartupCompleted;
        }
        #endregion Public Methods and Operators

        #region Methods

        /// <summary>
        /// If no configuration is found the flag keeps its current value; a configuration of
        /// another type makes the cast throw.
        /// </summary>
        private void componentFramework_StartupCompleted(object sender, EventArgs e)
        {
            // Get configuration
            FdtStoreStreamConfiguration streamConfiguration = (FdtStoreStreamConfiguration)this.ConfigurationService.ReadConfiguration("Syritia.Fdt.Store.StreamConfiguration");

            if (streamConfiguration != null)
            {
                // FdtStoreStreamConfiguration as shown always reports false here.
                this.writeVersionToStream = streamConfiguration.WriteVersionToStream;
            }
        }

        /// <summary>Loads an fdt project from a given path</summary>
        /// <param name="path">
        /// The file to load
        /// </param>
        /// <returns>
        /// The
        /// <see cref="object"/>
        /// </returns>
        public object LoadProject(string path)
        {
            object project = null;
            try
            {
                FileInfo fileInfo = new FileInfo(path);
                if (fileInfo.Exists)
                {
                    BinaryFormatter deserializer = new BinaryFormatter();
                    deserializer.AssemblyFormat = DefaultFormatterAssemblyStyle;

                    try
                    {
                        // FileInfo.Open with only a mode asks for read/write access, so a
                        // read-only file raises UnauthorizedAccessException, caught below.
                        Stream stream = fileInfo.Open(FileMode.Open);

                        // Read first 8 bytes from file to check if they partially match the binary serialization stream header bytes. If they don't skip them.
                        byte[] binaryStreamFormatHeaderBytes = new byte[8] { 0, 1, 0, 0, 0, 255, 255, 255 };
                        byte[] fileBytes = new byte[8];
                        // A file shorter than 8 bytes leaves the remaining bytes zero, so it
                        // cannot match the header.
                        stream.Read(fileBytes, 0, 8);

                        // All 8 bytes must equal the known header; a single difference means the
                        // file starts with the 4-byte version prefix.
                        bool partialHeaderMatch = true;
                        for (int i = 0; i < 8; i++)
                        {
                            if (fileBytes[i] != binaryStreamFormatHeaderBytes[i])
                            {
                                partialHeaderMatch = false;
                                break;
                            }
                        }

                        // Both branches rewind first because 8 bytes were consumed by the check.
                        if (partialHeaderMatch)
                        {
                            // No file format version provided in file, seek back to beginning for reading stream from beginning
                            stream.Seek(0, SeekOrigin.Begin);
                        }
                        else
                        {
                            // File format version provided in file, seek beyond binary format version bytes, first 4 bytes at file beginning
                            stream.Seek(0, SeekOrigin.Begin);
                            // The 4 bytes are read only to advance to offset 4, where SaveProject
                            // started the formatter output; their value is not checked.
                            byte[] formatVersionBytes = new byte[4];
                            stream.Read(formatVersionBytes, 0, 4);
                        }

                        try
                        {
                            // Set user defined Binding behavior for deserialization
                            deserializer.Binder = new DeserializationBinder();
                            // The binder must be set before Deserialize so renamed signal types
                            // still resolve.
                            project = deserializer.Deserialize(stream);
                        }
                        catch (SerializationException ex)
                        {
                            TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "Error.FdtStore.LoadProject", ex.Message, TraceEventType.Error);
                        }
                        catch (SecurityException ex)
                        {
                            TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "Error.FdtStore.LoadProject", ex.Message, TraceEventType.Error);
                        }
                        finally
                        {
                            // Closing here covers both successful and failed deserialization.
                            stream.Close();
                        }
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "Error.FdtStore.LoadProject", ex.Message, TraceEventType.Error);
                    }
                }
                else
                {
                    // Thrown only to be caught and logged below, so a missing file yields null
                    // instead of an exception.
                    throw new FileNotFoundException(this.resourceManager.GetString("FileNotFound"), path);
                }
            }
            catch (FileNotFoundException ex)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "Error.FdtStore.LoadProject", ex.Message, TraceEventType.Error);
            }

            // Null when the file is missing, access is denied, or deserialization failed.
            return project;
        }

        /// <summary>Loads an fdt project from a given stream</summary>
        /// <param name="stream">
        /// The stream to load from
        /// </param>
        /// <returns>
        /// The
        /// <see cref="object"/>
        /// </returns>
        public object LoadProject(Stream stream)
        {
            object project = null;
            BinaryFormatter deserializer = new BinaryFormatter();
            deserializer.AssemblyFormat = DefaultFormatterAssemblyStyle;

            try
            {
                // Read first 8 bytes from file to check if they match the binary serialization stream header bytes. If they don't skip them.
                byte[] binaryStreamFormatHeaderBytes = new byte[8] { 0, 1, 0, 0, 0, 255, 255, 255 };
                byte[] fileBytes = new byte[8];
                // The stream must be seekable, and the project data must start at position 0,
                // because both branches seek to the absolute beginning.
                stream.Read(fileBytes, 0, 8);

                bool partialHeaderMatch = true;
                for (int i = 0; i < 8; i++)
                {
                    if (fileBytes[i] != binaryStreamFormatHeaderBytes[i])
                    {
                        partialHeaderMatch = false;
                        break;
                    }
                }

                if (partialHeaderMatch)
                {
                    // No file format version provided in file, seek back to beginning for reading stream from beginning
                    stream.Seek(0, SeekOrigin.Begin);
                }
                else
                {
                    // File format version provided in file, seek beyond binary format version bytes, first 4 bytes at file beginning
                    stream.Seek(0, SeekOrigin.Begin);
                    byte[] formatVersionBytes = new byte[4];
                    stream.Read(formatVersionBytes, 0, 4);
                }

                try
                {
                    // Set user defined Binding behavior for deserialization
                    deserializer.Binder = new DeserializationBinder();
                    // The caller owns the stream; it is left open and positioned after the project
                    // data.
                    project = deserializer.Deserialize(stream);
                }
                catch (SerializationException ex)
                {
                    TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "Error.FdtStore.LoadProject", ex.Message, TraceEventType.Error);
                }
                catch (SecurityException ex)
                {
                    TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "Error.FdtStore.LoadProject", ex.Message, TraceEventType.Error);
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "Error.FdtStore.LoadProject", ex.Message, TraceEventType.Error);
            }

            return project;
        }

        /// <summary>Save to a given path</summary>
        /// <param name="objGraph">
        /// The object to save
        /// </param>
        /// <param name="path">
        /// The path to save to
        /// </param>
        public void SaveProject(object objGraph, string path)
        {
            // Prepare for serialization
            FileInfo fileInfo = new FileInfo(path);
            DirectoryInfo directoryInfo = fileInfo.Directory;

            // Create directories for new files
            if (directoryInfo != null && !directoryInfo.Exists)
            {
                directoryInfo.Create();
            }

            // Serialize Project using BinaryFormatter
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            binaryFormatter.AssemblyFormat = DefaultFormatterAssemblyStyle;
            // Serializing into memory first means a failed serialization returns before the target
            // file is opened, so an existing file is not truncated.
            MemoryStream buffer = new MemoryStream();

            // write file format version to stream
            if (this.writeVersionToStream)
            {
                // The 4-byte prefix {1, 0, 0, 0} makes the header check in LoadProject fail, which
                // is how the loader knows to skip 4 bytes.
                byte[] formatVersion = { 1, 0, 0, 0 };
                buffer.Write(formatVersion, 0, 4);
            }

            try
            {
                binaryFormatter.Serialize(buffer, objGraph);
            }
            catch (SerializationException ex)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "Error.FdtStore.SaveProject", ex.Message, TraceEventType.Error);
                // Returning here leaves any existing file untouched.
                return;
            }
            catch (SecurityException ex)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "Error.FdtStore.SaveProject", ex.Message, TraceEventType.Error);
                return;
            }

            // FileMode.Create truncates an existing file, so this happens only after serialization
            // succeeded.
            Stream stream = fileInfo.Open(FileMode.Create);
            try
            {
                buffer.WriteTo(stream);
            }
            finally
            {
                stream.Close();
            }
        }

        /// <summary>Save to a given stream</summary>
        /// <param name="objGraph">
        /// The object to save
        /// </param>
        /// <param name="stream">
        /// The stream to save to
        /// </param>
        public void SaveProject(object objGraph, Stream stream)
        {
            // Serialize Project using BinaryFormatter
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            binaryFormatter.AssemblyFormat = DefaultFormatterAssemblyStyle;

            // write file format version to stream
            if (this.writeVersionToStream)
            {
                byte[] formatVersion = { 1, 0, 0, 0 };
                // The prefix goes straight to the caller's stream, so a later serialization
                // failure leaves it and any partial output in place.
                stream.Write(formatVersion, 0, 4);
            }

            try
            {
                binaryFormatter.Serialize(stream, objGraph);
            }
            catch (SerializationException ex)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "Error.FdtStore.SaveProject", ex.Message, TraceEventType.Error);
            }
            catch (SecurityException ex)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "Error.FdtStore.SaveProject", ex.Message, TraceEventType.Error);
            }
        }

        /// <summary>Save as to a given path</summary>
        /// <param name="objGraph">
        /// The object to save
        /// </param>
        /// <param name="path">
        /// The path to save to
        /// </param>
        public void SaveProjectAs(object objGraph, string path)
        {
        }
        #endregion
    }
}
