/*
 * Provides the abstract core of a Windows Forms UI host. It reads the UI configuration sections,
 * finds editor, search and jump-resolver components by document type or URI scheme, and opens and
 * initializes editors through them. The tables of editor factories, search factories and editor
 * initializers are built from configuration on first use and then kept for the object's lifetime.
 * Named contexts hold the current editor, control bar, focused window and selected object, and
 * their change notifications are raised again as framework events. Menu configurations from
 * several sections are merged into one tree by merge order and name, while subclasses supply the
 * editor window and the main form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Reflection;
using System.Windows.Forms;

using Syritia.Components;
using Syritia.Components.Design;
using Syritia.Documents;
using Syritia.Internal.UIFramework;

namespace Syritia.UIFramework.Implementation
{
    /// <summary>
    /// Each attribute links a configuration section name to the type that
    /// ConfigurationService.ReadConfiguration returns for it. The methods below read these sections
    /// by the same names and cast the result to that type or to an array of it.
    /// </summary>
    [SyritiaComponentConfiguration("Syritia.UIFramework", typeof(UIFrameworkConfiguration))]
    [SyritiaComponentConfiguration("Syritia.UIFramework.EditorFactories", typeof(EditorFactoryConfiguration))]
    [SyritiaComponentConfiguration("Syritia.UIFramework.EditorInitializers", typeof(EditorInitializerConfiguration))]
    [SyritiaComponentConfiguration("Syritia.UIFramework.Menu", typeof(MenuConfiguration))]
    [SyritiaComponentConfiguration("Syritia.UIFramework.Toolbar", typeof(ToolbarConfiguration))]
    [SyritiaComponentConfiguration("Syritia.UIFramework.UILanguages", typeof(UILanguageConfiguration))]
    [SyritiaComponentConfiguration("Syritia.UIFramework.OptionsPages", typeof(OptionsPageConfiguration))]
    [SyritiaComponentConfiguration("Syritia.UIFramework.Workspace", typeof(WorkspaceConfiguration))]
    [SyritiaComponentConfiguration("Syritia.UIFramework.Commands", typeof(CommandInfo))]
    [SyritiaComponentConfiguration("Syritia.UIFramework.JumpResolver", typeof(JumpResolverConfiguration))]
    [SyritiaComponentConfiguration("Syritia.UIFramework.ContextMenus", typeof(ContextMenuConfiguration))]
    public abstract class Framework : SyritiaComponent, IServiceProvider, IJumpResolver
    {
        /// <summary>
        /// Shared by every instance, and created at Error level, so only error events pass the
        /// source switch unless it is reconfigured.
        /// </summary>
        internal static TraceSource traceSource = new TraceSource("Syritia.UIFramework", SourceLevels.Error);
        
        /// <summary>
        /// Created on the first request for either command manager interface in InternalGetService.
        /// Both interfaces then get this same instance.
        /// </summary>
        Internal.UIFramework.CommandManager commandManager;
        ContextMenuManager contextMenuManager;
        /// <summary>
        /// Maps a document type to its initializer configurations, highest priority first. It stays
        /// null until InitializeEditor first finds the initializer section.
        /// </summary>
        Dictionary<string, List<EditorInitializerConfiguration>> editorInitializers;
        UIFrameworkConfiguration configuration;
        Form mainForm;

        /// <summary>
        /// Maps each configured document type to its factory component. Filled once on first access
        /// to EditorFactories.
        /// </summary>
        Dictionary<string, IComponent> editorFactories;
        EditorFrameCollection editors;
        /// <summary>
        /// Filled once on first access to SearchFactories.
        /// </summary>
        Dictionary<string, Syritia.Search.ISearcherFactory> searchFactories;
        /// <summary>
        /// The four context fields are fetched once in the constructor through GetContext, so they
        /// are the same objects that any other caller gets by name from GetContext.
        /// </summary>
        IContext currentEditorContext;
        IContext currentControlBarContext;
        IContext focusedFrameworkWindowContext;
        IContext selectedObjectContext;
        ControlBarFrameDictionary controlBars = new ControlBarFrameDictionary(20);
        /// <summary>
        /// Maps a context name to its Context instance. Hashtable keys are compared
        /// case-sensitively here, so names that differ only in case give separate contexts.
        /// </summary>
        Hashtable contexts = new Hashtable();
        string statusText = "";

        protected Framework()
        {
            // The contexts and their ValueChanged handlers are set up in the constructor, before
            // Initialize runs. Change events can therefore be raised even before configuration is
            // read.
            editors = new EditorFrameCollection(this);
            InitContexts();
        }

        public override void Initialize()
        {
            // The main section is required. Its absence stops initialization with an exception,
            // while every other section read in this class is optional and treated as empty when
            // null.
            configuration = (UIFrameworkConfiguration)ConfigurationService.ReadConfiguration("Syritia.UIFramework");
            if (configuration == null)
            {
                throw new GeneralSyritiaException("Error in configuration: Missing configuration section 'Syritia.UIFramework'.");
            }

            // Control bars are told about startup only once the whole component framework has
            // finished starting, not during this component's own Initialize.
            ComponentFramework.StartupCompleted += new EventHandler(componentFramework_StartupCompleted);
        }

        public UIFrameworkConfiguration Configuration
        {
            get { return configuration; }
        }

        public new ISyritiaComponentFramework ComponentFramework
        {
            get { return base.ComponentFramework; }
        }

        public new ISyritiaConfigurationService ConfigurationService
        {
            get { return base.ConfigurationService; }
        }

        #region IServiceProvider Members

        object IServiceProvider.GetService(Type serviceType)
        {
            return InternalGetService(serviceType);
        }

        /// <summary>
        /// Virtual so that subclasses can answer more service types, returning null for any type
        /// they do not handle. Both managers are created lazily. The command manager is built with
        /// this component's Site, and the context menu manager gets the framework itself.
        /// </summary>
        protected virtual object InternalGetService(Type serviceType)
        {
            if (serviceType == typeof(ISyritiaCommandManager) || serviceType == typeof(ISyritiaCommandManagerDecoratorSupport))
            {
                if (commandManager == null)
                {
                    commandManager = new Internal.UIFramework.CommandManager(Site);
                }
                return commandManager;
            }
            else if (serviceType == typeof(Syritia.UIFramework.ISyritiaContextMenuManager2))
            {
                if (contextMenuManager == null)
                {
                    contextMenuManager = new ContextMenuManager(this);
                }
                return contextMenuManager;
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Looked up again on every access. It yields null if no IDocumentHandler is provided or
        /// the result does not implement that interface.
        /// </summary>
        protected Syritia.Documents.IDocumentHandler DocumentHandler
        {
            get
            {
                return GetService(typeof(Syritia.Documents.IDocumentHandler)) as Syritia.Documents.IDocumentHandler;
            }
        }

        /// <summary>
        /// Subclasses call this to register their main window, and MainForm stays null until they
        /// do.
        /// </summary>
        protected void InitializeMainForm(Form form)
        {
            mainForm = form;
        }

        public Form MainForm
        {
            get { return mainForm; }
        }

        public string ApplicationName
        {
            // Reads through Configuration, so it is only available after Initialize has loaded the
            // configuration.
            get { return Configuration.ApplicationName; }
        }

        public ICollection<EditorFrame> Editors
        {
            get { return editors; }
        }

        /// <summary>
        /// Wraps an already built control in an editor frame. A null type gives
        /// ArgumentNullException and an empty type gives ArgumentOutOfRangeException. How the
        /// window is shown is left to InternalOpenEditor in the subclass.
        /// </summary>
        public EditorFrame OpenEditorWindow(string documentType, Control editorControl)
        {
            if (documentType == null)
            {
                throw new ArgumentNullException("documentType");
            }

            if (String.IsNullOrEmpty(documentType))
            {
                throw new ArgumentOutOfRangeException("documentType", documentType);
            }

            if (editorControl == null)
            {
                throw new ArgumentNullException("editorControl");
            }

            return (InternalOpenEditor(documentType, editorControl));
        }

        protected abstract EditorFrame InternalOpenEditor(string systemName, Control editorControl);

        /// <summary>
        /// Finds the factory for the type, lets it build a frame for the given document, attaches
        /// the document, then runs the configured initializers for that type. GetEditorFactory
        /// throws when no factory entry matches, rather than returning null.
        /// </summary>
        public EditorFrame OpenEditor(string documentType, IDocument document)
        {
            if (documentType == null)
            {
                throw new ArgumentNullException("documentType");
            }

            if (String.IsNullOrEmpty(documentType))
            {
                throw new ArgumentOutOfRangeException("documentType", documentType);
            }

            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            IEditorFactory2 factory = GetEditorFactory(documentType);
            EditorFrame editor = null;
            if (factory != null)
            {
                // The document is passed to the factory as IDocument2, so it must implement that
                // interface as well as IDocument, or the cast throws InvalidCastException.
                editor = (EditorFrame)factory.CreateEditor(documentType, (Syritia.Documents.IDocument2)document);
            }
            if (editor != null)
            {
                editor.Document = document;
            }
            // Initializers run after the document is assigned, so they can read it from the frame.
            InitializeEditor(editor);
            return editor;
        }

        /// <summary>
        /// Asks the factory for an editor without a document, for example a new empty one, and then
        /// applies the type's initializers.
        /// </summary>
        public EditorFrame OpenEditor(string documentType)
        {
            if (documentType == null)
            {
                throw new ArgumentNullException("documentType");
            }

            if (String.IsNullOrEmpty(documentType))
            {
                throw new ArgumentOutOfRangeException("documentType", documentType);
            }

            IEditorFactory2 factory = GetEditorFactory(documentType);
            EditorFrame editor = null;
            if (factory != null)
            {
                editor = (EditorFrame)factory.CreateEditor(documentType);
            }
            InitializeEditor(editor);
            return editor;
        }

        /// <summary>
        /// Opens the document through the document collection first, then hands it to the document
        /// overload, which creates and initializes the editor.
        /// </summary>
        public EditorFrame OpenEditor(string documentType, Uri uri)
        {
            if (documentType == null)
            {
                throw new ArgumentNullException("documentType");
            }

            if (String.IsNullOrEmpty(documentType))
            {
                throw new ArgumentOutOfRangeException("documentType", documentType);
            }

            if (uri == null)
            {
                throw new ArgumentNullException("uri");
            }

            IDocument document = Documents.OpenDocument(documentType, uri);
            EditorFrame editor = OpenEditor(documentType, document);
            if (editor != null)
            {
                editor.Document = document;
            }
            return editor;
        }

        /// <summary>
        /// Uses the file extension as the document type. For "C:\Docs\Report.XML",
        /// Path.GetExtension gives ".XML", which is lowercased to ".xml" with the dot kept. A path
        /// without an extension gives an empty type, which the next overload rejects with
        /// ArgumentOutOfRangeException.
        /// </summary>
        public EditorFrame OpenEditor(Uri uri)
        {
            if (uri == null)
            {
                throw new ArgumentNullException("uri");
            }

            string extension = Path.GetExtension(uri.LocalPath);
            extension = extension.ToLowerInvariant();
            return (OpenEditor(extension, uri));
        }

        /// <summary>
        /// Runs every initializer configured for the frame's document type, in descending priority
        /// order. The table is built on the first call. If the section is absent, the method
        /// returns before caching anything, so later calls read the configuration again.
        /// </summary>
        void InitializeEditor(EditorFrame editorFrame)
        {
            if (editorInitializers == null)
            {
                EditorInitializerConfiguration[] initializers = (EditorInitializerConfiguration[])ConfigurationService.ReadConfiguration("Syritia.UIFramework.EditorInitializers");
                if (initializers == null)
                {
                    return;
                }

                editorInitializers = new Dictionary<string, List<EditorInitializerConfiguration>>();

                // Groups the entries by document type. Lookup uses the exact key, so a frame's
                // DocumentType must match the configured spelling and case.
                foreach (EditorInitializerConfiguration elem in initializers)
                {
                    if (!editorInitializers.ContainsKey(elem.DocumentType))
                    {
                        editorInitializers.Add(elem.DocumentType, new List<EditorInitializerConfiguration>());
                    }
                    editorInitializers[elem.DocumentType].Add(elem);
                }

                foreach (List<EditorInitializerConfiguration> list in editorInitializers.Values)
                {
                    // Sorts with b compared to a, so higher priorities come first: priorities 5,
                    // 20, 10 run as 20, 10, 5. List.Sort is not stable, so the order of entries
                    // with equal priority is not fixed.
                    list.Sort(delegate(EditorInitializerConfiguration a, EditorInitializerConfiguration b)
                    {
                        return b.Priority.CompareTo(a.Priority);
                    });
                }
            }
            List<EditorInitializerConfiguration> configs;
            editorInitializers.TryGetValue(editorFrame.DocumentType, out configs);
            if (configs == null)
            {
                return;
            }

            foreach (var config in configs)
            {
                // The component is looked up by name each time an editor is initialized. A
                // component without IEditorInitializer is traced and skipped, and the other
                // initializers still run.
                Object component = ComponentFramework.GetComponent(config.ComponentName);
                IEditorInitializer editorInitializer = component as IEditorInitializer;
                if (editorInitializer == null)
                {
                    traceSource.TraceEvent(TraceEventType.Error, 0, "Error: EditorInitializer {0} does not implement the required interface IEditorInitializer", config.ComponentName);
                }
                else
                {
                    // If the frame does not implement IEditorFrame2, the initializer receives
                    // null.
                    editorInitializer.Initialize(editorFrame as IEditorFrame2);
                }
            }
        }

        /// <summary>
        /// These three hooks let a subclass veto closing. The base class always allows closing.
        /// </summary>
        public virtual bool CheckForClosingEditor(EditorFrame editorFrame)
        {
            return true;
        }

        public virtual bool CheckForClosingAllEditors()
        {
            return true;
        }

        public virtual bool CheckForClosingAllVisibleEditors()
        {
            return true;
        }

        /// <summary>
        /// Tries the exact type, then its lowercased form, then the entry under the empty key, so
        /// ".XML" can be served by a ".xml" entry and the empty key works as a catch-all. If none
        /// match it throws, and a component that provides no factory also throws.
        /// </summary>
        protected internal IEditorFactory2 GetEditorFactory(string documentType)
        {
            if (documentType == null)
            {
                throw new ArgumentNullException("documentType");
            }

            IComponent factoryComponent = null;
            if (EditorFactories.TryGetValue(documentType, out factoryComponent))
            {
                return GetFactoryFromComponent(factoryComponent, true);
            }
            else if (EditorFactories.TryGetValue(documentType.ToLower(), out factoryComponent))
            {
                return GetFactoryFromComponent(factoryComponent, true);
            }
            else if (EditorFactories.TryGetValue(string.Empty, out factoryComponent))
            {
                return GetFactoryFromComponent(factoryComponent, true);
            }
            else
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "There is no configured editor factory to open '{0}' files.", documentType));
            }
        }

        /// <summary>
        /// Accepts a component that is the factory itself, or one that hands it out through
        /// IServiceProvider. When neither applies, the flag chooses between an
        /// InvalidOperationException and a null result.
        /// </summary>
        protected internal IEditorFactory2 GetFactoryFromComponent(IComponent component, Boolean throwOnNotAvailable)
        {
            IEditorFactory2 factory = component as IEditorFactory2;

            if (factory != null)
            {
                return factory;
            }
            else
            {
                IServiceProvider sp = component as IServiceProvider;
                if (sp != null)
                {
                    factory = (IEditorFactory2)sp.GetService(typeof(IEditorFactory2));
                }
            }

            if (factory == null && throwOnNotAvailable == true)
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "The component {0} does not implement or provide the interface {1}",
                    component.ToString(),
                    typeof(IEditorFactory2).Name));
            }
            return factory;
        }

        /// <summary>
        /// Same three-step lookup as GetEditorFactory but without exceptions: a null type, no
        /// matching key or a component without a factory all give false. The first key that matches
        /// decides, even if its component provides no factory. Later keys are then not tried.
        /// </summary>
        protected internal bool TryGetEditorFactory(string documentType, out IEditorFactory2 factory)
        {
            factory = null;
            if (documentType == null)
            {
                return (false);
            }
            IComponent factoryComponent = null;
            if (EditorFactories.TryGetValue(documentType, out factoryComponent) || EditorFactories.TryGetValue(documentType.ToLower(), out factoryComponent) || EditorFactories.TryGetValue(string.Empty, out factoryComponent))
            {
                factory = GetFactoryFromComponent(factoryComponent, false);
            }
            return (factory != null);
        }

        /// <summary>
        /// Built once from the EditorFactories section. Each document type listed by a
        /// configuration entry maps to that entry's component. Keys keep their configured case,
        /// which is why the lookups also try the lowercased form.
        /// </summary>
        protected internal Dictionary<string, IComponent> EditorFactories
        {
            get
            {
                if (editorFactories == null)
                {
                    editorFactories = new Dictionary<string, IComponent>(10);

                    EditorFactoryConfiguration[] factories = (EditorFactoryConfiguration[])ConfigurationService.ReadConfiguration("Syritia.UIFramework.EditorFactories");
                    if (factories != null)
                    {
                        foreach (EditorFactoryConfiguration fConf in factories)
                        {
                            foreach (string docType in fConf.GetDocumentTypeArray())
                            {
                                try
                                {
                                    // Dictionary.Add throws ArgumentException for a key that
                                    // already exists. The first entry for a document type is kept
                                    // and later duplicates are only traced.
                                    editorFactories.Add(docType, ComponentFramework.GetComponent(fConf.ComponentName));
                                }
                                catch (ArgumentException)
                                {
                                    Internal.StandardUI.Tracing.SyritiaStandardUI.TraceEvent(TraceEventType.Error, 0, "XML Configuration error: Two entries with the same document type in the Syritia.UIFramework.EditorFactories section.");
                                }
                            }
                        }
                    }
                }
                return editorFactories;
            }
        }

        /// <summary>
        /// Derives a document type from the lowercased extension, as OpenEditor(Uri) does, but
        /// rejects an empty extension itself. The document is opened through
        /// IUIFramework2.OpenDocument with false as the third argument, and the searcher is built
        /// for it.
        /// </summary>
        public Syritia.Search.ISearcher GetSearcher(System.Uri uri)
        {
            if (uri == null)
            {
                throw new ArgumentNullException("uri");
            }

            string extension = System.IO.Path.GetExtension(uri.LocalPath);
            extension = extension.ToLower(System.Globalization.CultureInfo.InvariantCulture);
            if (String.IsNullOrEmpty(extension))
            {
                throw new System.ArgumentOutOfRangeException("uri", extension);
            }

            Syritia.Documents.IDocument2 document = ((Syritia.UIFramework.IUIFramework2)this).OpenDocument(extension, uri, false);
            return GetSearcher(document);
        }

        /// <summary>
        /// A null document gives null instead of an exception. A document type with no search
        /// factory raises GeneralSyritiaException.
        /// </summary>
        public Syritia.Search.ISearcher GetSearcher(Syritia.Documents.IDocument2 document)
        {
            if (document == null)
            {
                return null;
            }

            Syritia.Search.ISearcherFactory factory;
            // The lookup key is the lowercased document type, so for example "XML" finds an entry
            // configured as "xml".
            SearchFactories.TryGetValue(document.DocumentType.ToLower(), out factory);
            if (factory == null)
            {
                throw new GeneralSyritiaException(string.Format("No search factory for the document type '{0}' is defined in the XML configuration.", document.DocumentType));
            }
            return factory.CreateSearcher(document);
        }

        /// <summary>
        /// A dictionary of all configured search factories. The key is the lower case document type.
        /// </summary>
        protected internal Dictionary<string, Syritia.Search.ISearcherFactory> SearchFactories
        {
            // Built once from the SearchFactories section, in the same way as EditorFactories.
            get
            {
                if (searchFactories == null)
                {
                    searchFactories = new Dictionary<string, Syritia.Search.ISearcherFactory>(10);

                    Syritia.Search.SearchFactoryConfiguration[] factories = (Syritia.Search.SearchFactoryConfiguration[])ConfigurationService.ReadConfiguration("Syritia.UIFramework.SearchFactories");
                    if (factories != null)
                    {
                        foreach (Syritia.Search.SearchFactoryConfiguration fConf in factories)
                        {
                            foreach (string docType in fConf.GetDocumentTypeArray())
                            {
                                try
                                {
                                    // Components that do not implement ISearcherFactory are
                                    // skipped without a trace. A duplicate document type makes Add
                                    // throw ArgumentException, which is caught so that the first
                                    // entry is kept.
                                    Syritia.Search.ISearcherFactory searchFactory = ComponentFramework.GetComponent(fConf.ComponentName) as Syritia.Search.ISearcherFactory;
                                    if (searchFactory != null)
                                    {
                                        searchFactories.Add(docType, searchFactory);
                                    }
                                }
                                catch (ArgumentException)
                                {
                                }
                            }
                        }
                    }
                }
                return searchFactories;
            }
        }

        public Syritia.Documents.IDocumentCollection Documents
        {
            // Creates a new adapter over the current document handler on every access, so callers
            // should not rely on getting the same instance twice.
            get { return new DocumentCollectionAdapter(DocumentHandler); }
        }

        public ControlBarFrameDictionary ControlBarFrames
        {
            get { return controlBars; }
        }

        void componentFramework_StartupCompleted(object sender, System.EventArgs e)
        {
            StartupCompletedOnControlBars();
        }

        /// <summary>
        /// Every value in the dictionary must be a ControlBarFrame, or the cast throws and the
        /// remaining bars are not notified.
        /// </summary>
        void StartupCompletedOnControlBars()
        {
            foreach (object item in ControlBarFrames.Values)
            {
                ((ControlBarFrame)item).StartupCompleted();
            }
        }
        
        /// <summary>
        /// Subscribes to the four named contexts that back CurrentEditor, SelectedObject,
        /// FocusedFrameworkWindow and CurrentControlBar. Anyone setting these contexts by name
        /// through GetContext also triggers the matching framework event.
        /// </summary>
        void InitContexts()
        {
            currentEditorContext = GetContext("Syritia.UIFramework.CurrentEditor");
            selectedObjectContext = GetContext("Syritia.UIFramework.SelectedObject");
            focusedFrameworkWindowContext = GetContext("Syritia.UIFramework.FocusedFrameworkWindow");
            currentControlBarContext = GetContext("Syritia.UIFramework.CurrentControlBar");
            currentEditorContext.ValueChanged += new ContextValueChangedEventHandler(currentEditorContext_ValueChanged);
            selectedObjectContext.ValueChanged += new ContextValueChangedEventHandler(selectedObjectContext_ValueChanged);
            focusedFrameworkWindowContext.ValueChanged += new ContextValueChangedEventHandler(focusedFrameworkWindowContext_ValueChanged);
            currentControlBarContext.ValueChanged += new ContextValueChangedEventHandler(currentControlBarContext_ValueChanged);
        }

        /// <summary>
        /// The four handlers below raise the matching framework event with this framework as sender
        /// and EventArgs.Empty. Subscribers get no old or new value and read the current one from
        /// the property.
        /// </summary>
        void currentEditorContext_ValueChanged(object sender, ContextValueChangedEventArgs e)
        {
            if (CurrentEditorChanged != null)
            {
                CurrentEditorChanged(this, EventArgs.Empty);
            }
        }

        void selectedObjectContext_ValueChanged(object sender, ContextValueChangedEventArgs e)
        {
            if (SelectedObjectChanged != null)
            {
                SelectedObjectChanged(this, EventArgs.Empty);
            }
        }

        void focusedFrameworkWindowContext_ValueChanged(object sender, ContextValueChangedEventArgs e)
        {
            if (FocusedFrameworkWindowChanged != null)
            {
                FocusedFrameworkWindowChanged(this, EventArgs.Empty);
            }
        }

        void currentControlBarContext_ValueChanged(object sender, ContextValueChangedEventArgs e)
        {
            if (CurrentControlBarChanged != null)
            {
                CurrentControlBarChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler CurrentEditorChanged;
        public event EventHandler SelectedObjectChanged;
        public event EventHandler FocusedFrameworkWindowChanged;
        public event EventHandler CurrentControlBarChanged;

        /// <summary>
        /// Creates a context the first time a name is asked for and returns the cached instance
        /// after that. All callers using one name share one context and its value.
        /// </summary>
        public IContext GetContext(string contextName)
        {
            if (contextName == null)
            {
                throw new ArgumentNullException("contextName");
            }
            if (!contexts.Contains(contextName))
            {
                Internal.StandardUI.Tracing.SyritiaStandardUI.TraceInformation("New Context created: " + contextName);
                Context context = new Context(contextName);
                contexts.Add(contextName, context);
                return context;
            }
            else
            {
                return (IContext)contexts[contextName];
            }
        }
        
        public EditorFrame CurrentEditor
        {
            // Each of these properties casts the context value. A value of another type stored
            // under the context name makes the getter throw InvalidCastException.
            get { return (EditorFrame)currentEditorContext.Value; }
        }

        public ControlBarFrame CurrentControlBar
        {
            get { return (ControlBarFrame)currentControlBarContext.Value; }
        }

        public IFrameworkWindow2 FocusedFrameworkWindow
        {
            get { return (IFrameworkWindow2)focusedFrameworkWindowContext.Value; }
        }

        /// <summary>
        /// The only context-backed property with a setter. Setting it raises SelectedObjectChanged
        /// through the context's ValueChanged handler.
        /// </summary>
        public object SelectedObject
        {
            get { return selectedObjectContext.Value; }
            set { selectedObjectContext.Value = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IEnumerable Commands
        {
            // Builds new command objects, each bound to this framework, every time the property is
            // read.
            get
            {
                Command[] commands = new Command[]{
                    new OpenFileCommand(this),
                    new CloseAllEditorsCommand(this),
                    new CloseAllVisibleEditorsCommand(this),
                    new SaveFileCommand(this),
                    new FileSaveCommand(this),
                    new FileSaveAllCommand(this)
                };
                
                return commands;
            }
        }

        /// <summary>
        /// Reads every Menu section, assigns predefined merge orders to all items recursively, and
        /// puts the top-level items of all sections into one list for MergeMenuNodes. Merge orders
        /// must be assigned before the merge, because merging groups items by them. Without any
        /// sections, it returns an empty configuration.
        /// </summary>
        protected MenuConfiguration GetMergedMenuConfiguration()
        {
            MenuConfiguration[] menus = (MenuConfiguration[])ConfigurationService.ReadConfiguration("Syritia.UIFramework.Menu");

            SyritiaMenuItemCollection unionMenu = new SyritiaMenuItemCollection();
            if (menus != null)
            {
                foreach (MenuConfiguration menu in menus)
                {
                    foreach (SyritiaMenuItem item in menu.MenuItems)
                    {
                        GetPredefinedMergeOrderValues(item);
                    }
                    foreach (SyritiaMenuItem item in menu.MenuItems)
                    {
                        unionMenu.Add(item);
                    }
                }
                Internal.StandardUI.Tracing.SyritiaStandardUI.TraceEvent(TraceEventType.Information, 0, "MenuMerging: Merging " + menus.Length + " different menu configurations");
            }
            MenuConfiguration merged = new MenuConfiguration();
            merged.MenuItems.AddRange(MergeMenuNodes(unionMenu));

            return (merged);
        }

        /// <summary>
        /// Merges top-level menus. Items with a nonzero merge order go into a SortedList keyed by
        /// that order. Items with order zero are grouped by raw display name, and items with the
        /// same key are merged recursively. The ordered items come first by key, then the unordered
        /// ones in Hashtable order, which does not follow configuration order.
        /// </summary>
        SyritiaMenuItemCollection MergeMenuNodes(SyritiaMenuItemCollection mainNodes)
        {
            SortedList merged = new SortedList();
            Hashtable normal = new Hashtable();

            foreach (SyritiaMenuItem node in mainNodes)
            {
                // Merging with null copies the item and sorts its subitems, so every stored item
                // is already a normalized copy.
                SyritiaMenuItem item = MergeSortMenuItems(node, null);

                if (item.MergeOrder != 0)
                {
                    if (merged.ContainsKey(item.MergeOrder))
                    {
                        SyritiaMenuItem other = merged[item.MergeOrder] as SyritiaMenuItem;
                        // Same ID and same order means the same menu from two sections. The merged
                        // copy keeps other's MergeOrder, so it goes back under the key that was
                        // just removed.
                        if (GetMenuItemID(other) == GetMenuItemID(item))
                        {
                            // The same command with the same mergeoder
                            Internal.StandardUI.Tracing.SyritiaStandardUI.TraceEvent(TraceEventType.Information, 0, "MenuMerging: Merging identical subitem " + other.DisplayName + ".");
                            merged.Remove(other.MergeOrder);
                            SyritiaMenuItem newItem = MergeSortMenuItems(other, item);
                            merged.Add(newItem.MergeOrder, newItem);
                        }
                        else
                        {
                            // A different menu that claims a taken order gets the next free key.
                            // With 100 and 101 taken, it lands at 102. Its own MergeOrder is left
                            // unchanged.
                            int i = other.MergeOrder;
                            while (merged.ContainsKey(i))
                            {
                                ++i;
                            }
                            merged.Add(i, item);
                        }
                    }
                    else
                    {
                        merged.Add(item.MergeOrder, item);
                    }
                }
                else
                {
                    // Unordered menus with the same text before '@' are treated as one menu, so
                    // "Tools@1" and "Tools@2" share the key "Tools". The key of the merged menu
                    // comes from the first one's display name.
                    if (normal.Contains(GetRawDisplayName(item.DisplayName)))
                    {
                        SyritiaMenuItem other = normal[GetRawDisplayName(item.DisplayName)] as SyritiaMenuItem;
                        normal.Remove(GetRawDisplayName(item.DisplayName));
                        SyritiaMenuItem newItem = MergeSortMenuItems(other, item);
                        normal.Add(GetRawDisplayName(newItem.DisplayName), newItem);
                    }
                    else
                    {
                        normal.Add(GetRawDisplayName(item.DisplayName), item);
                    }
                }
            }

            SyritiaMenuItemCollection newNodes = new SyritiaMenuItemCollection();

            for (int i = 0; i < merged.Count; ++i)
            {
                newNodes.Add(merged.GetByIndex(i) as SyritiaMenuItem);
            }

            foreach (object value in normal.Values)
            {
                newNodes.Add((SyritiaMenuItem)value);
            }

            return newNodes;
        }

        /// <summary>
        /// Returns the text before the first '@', or the whole name when there is none, for example
        /// "Edit@Main" gives "Edit". A null display name throws NullReferenceException.
        /// </summary>
        static string GetRawDisplayName(string displayName)
        {
            int index = displayName.IndexOf("@");
            if (index >= 0)
            {
                return displayName.Remove(index);
            }
            return displayName;
        }

        /// <summary>
        /// Returns a new item with menu1's name, command and order, and the subitems of menu1
        /// followed by those of menu2, merged. Subitems with a merge order come first, in ascending
        /// order, and the rest follow in the order they were added. The inputs are not changed,
        /// except that menu1's own subitem objects are reused.
        /// </summary>
        SyritiaMenuItem MergeSortMenuItems(SyritiaMenuItem menu1, SyritiaMenuItem menu2)
        {
            SyritiaMenuItem newItem = new SyritiaMenuItem();
            newItem.DisplayName = menu1.DisplayName;
            newItem.CommandName = menu1.CommandName;
            newItem.MergeOrder = menu1.MergeOrder;
            SortedList merged = new SortedList();
            ArrayList normal = new ArrayList();
            SyritiaMenuItem predecessor = null;
            
            foreach (SyritiaMenuItem subItem in menu1.MenuItems)
            {
                // Among menu1's own subitems an order clash is not a merge. The later one moves to
                // the next free key, so two items at 10 end up at 10 and 11.
                if (subItem.MergeOrder != 0)
                {
                    int i = subItem.MergeOrder;
                    while (merged.ContainsKey(i))
                    {
                        ++i;
                    }
                    merged.Add(i, subItem);
                }
                else if (subItem.DisplayName == "-")
                {
                    if (predecessor != null && predecessor.MergeOrder != 0)
                    {
                        int i = predecessor.MergeOrder + 100;
                        while (merged.ContainsKey(i))
                        {
                            ++i;
                        }
                        merged.Add(i, subItem);
                    }
                    else
                    {
                        normal.Add(subItem);
                    }
                }
                else
                {
                    normal.Add(subItem);
                }
                // predecessor is not reset between the loops, so menu2's first separator is placed
                // relative to menu1's last subitem.
                predecessor = subItem;
            }

            if (menu2 != null)
            {
                foreach (SyritiaMenuItem item in menu2.MenuItems)
                {
                    if (item.MergeOrder != 0)
                    {
                        // For a SortedList, Contains checks keys, so this matches the ContainsKey
                        // checks elsewhere.
                        if (merged.Contains(item.MergeOrder))
                        {
                            SyritiaMenuItem other = merged[item.MergeOrder] as SyritiaMenuItem;
                            if (GetMenuItemID(other) == GetMenuItemID(item))
                            {
                                // The same command with the same mergeoder
                                if (!String.IsNullOrEmpty(other.CommandName))
                                {
                                    Internal.StandardUI.Tracing.SyritiaStandardUI.TraceEvent(TraceEventType.Warning, 0, "MenuMerging: Double command \"" + item.CommandName + "\" found. This entry will be ignored");
                                }
                                else
                                {
                                    merged.Remove(other.MergeOrder);
                                    SyritiaMenuItem mergedItem = MergeSortMenuItems(other, item);
                                    merged.Add(mergedItem.MergeOrder, mergedItem);
                                }
                            }
                            else
                            {
                                // A different item clashing with an existing order starts probing
                                // at order plus one. With 40 taken, the new item goes to 41, or
                                // higher if that is taken too.
                                int i = item.MergeOrder + 1;
                                while (merged.Contains(i))
                                {
                                    ++i;
                                }
                                merged.Add(i, item);
                            }
                        }
                        else
                        {
                            merged.Add(item.MergeOrder, item);
                        }
                    }
                    else if (item.DisplayName == "-")
                    {
                        if (predecessor != null && predecessor.MergeOrder != 0)
                        {
                            int i = predecessor.MergeOrder + 100;
                            while (merged.ContainsKey(i))
                            {
                                ++i;
                            }
                            merged.Add(i, item);
                        }
                        else
                        {
                            normal.Add(item);
                        }
                    }
                    else if (!string.IsNullOrEmpty(item.DisplayName) && string.IsNullOrEmpty(item.CommandName))
                    {
                        SyritiaMenuItem existing = null;
                        int pos = 0;
                        foreach (SyritiaMenuItem subitem in normal)
                        {
                            if (GetRawDisplayName(subitem.DisplayName) == GetRawDisplayName(item.DisplayName))
                            {
                                existing = subitem;
                                break;
                            }
                            ++pos;
                        }
                        if (existing != null)
                        {
                            Internal.StandardUI.Tracing.SyritiaStandardUI.TraceEvent(TraceEventType.Warning, 0, "MenuMerging: Merging identical subitem \"" + existing.DisplayName + "\".");
                            SyritiaMenuItem mergedItem = MergeSortMenuItems(existing, item);
                            normal.RemoveAt(pos);
                            normal.Insert(pos, mergedItem);
                        }
                        else
                        {
                            normal.Add(item);
                        }
                    }
                    else
                    {
                        // An unordered command item is dropped with a warning if an unordered item
                        // with the same command name already exists. Ordered items are not checked
                        // here.
                        bool found = false;
                        foreach (SyritiaMenuItem node in normal)
                        {
                            if (node.CommandName == item.CommandName)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (found)
                        {
                            Internal.StandardUI.Tracing.SyritiaStandardUI.TraceEvent(TraceEventType.Warning, 0, "MenuMerging: Double command \"" + item.CommandName + "\" found. This entry will be ignored");
                        }
                        else
                        {
                            normal.Add(item);
                        }
                    }
                    predecessor = item;
                }
            }

            // GetByIndex walks the SortedList in ascending key order, so the final order follows
            // the merge orders.
            for (int i = 0; i < merged.Count; ++i)
            {
                newItem.MenuItems.Add(merged.GetByIndex(i) as SyritiaMenuItem);
            }

            foreach (SyritiaMenuItem node in normal)
            {
                newItem.MenuItems.Add(node);
            }
            return (newItem);
        }

        /// <summary>
        /// Walks the whole tree and gives every item still at order zero the value of the
        /// MenuMergeOrder member whose name equals its ID. Items with an explicit order keep it.
        /// Enum.IsDefined with a string matches names case-sensitively.
        /// </summary>
        void GetPredefinedMergeOrderValues(SyritiaMenuItem menuItem)
        {
            if (menuItem.MergeOrder == 0)
            {
                string id = GetMenuItemID(menuItem);
                if (Enum.IsDefined(typeof(MenuMergeOrder), id))
                {
                    menuItem.MergeOrder = (int)Enum.Parse(typeof(MenuMergeOrder), id);
                }
            }
            foreach (SyritiaMenuItem subItem in menuItem.MenuItems)
            {
                GetPredefinedMergeOrderValues(subItem);
            }
        }

        /// <summary>
        /// Uses the command name, or the raw display name when there is no command, with dots
        /// turned into underscores. "File.Open" becomes "File_Open", which is a valid enum member
        /// name.
        /// </summary>
        static string GetMenuItemID(SyritiaMenuItem item)
        {
            string id = item.CommandName;
            if (String.IsNullOrEmpty(id))
            {
                id = GetRawDisplayName(item.DisplayName);
            }
            id = id.Replace(".", "_");
            return id;
        }
        
        /// <summary>
        /// The base class offers no context menu and returns null, so subclasses override this to
        /// provide one.
        /// </summary>
        public virtual ISyritiaContextMenu2 CreateContextMenu()
        {
            return null;
        }

        protected ToolbarConfiguration[] GetToolbarConfigurations()
        {
            return (ToolbarConfiguration[])ConfigurationService.ReadConfiguration("Syritia.UIFramework.Toolbar");
        }

        /// <summary>
        /// Returns null when no toolbar section exists, otherwise the result of ToolBarMergeManager
        /// over all configured toolbars.
        /// </summary>
        protected ToolbarConfiguration[] GetMergedToolbarConfigurations()
        {
            ToolbarConfiguration[] toolbars = GetToolbarConfigurations();
            if (toolbars == null)
            {
                return null;
            }

            ToolBarMergeManager manager = new ToolBarMergeManager(toolbars);
            return manager.GetMergedConfiguration();
        }

        public virtual string StatusText
        {
          get
          {
            return statusText;
          }
          set
          {
            statusText = value;
          }
        }

        /// <summary>
        /// Reads the resolver list on every call and tries the resolvers in configuration order.
        /// The first one whose protocol matches the scheme and whose CanJump is true handles the
        /// jump, and the rest are skipped.
        /// </summary>
        public void Jump(Uri destinationUri, object tag)
        {
            if (destinationUri == null)
            {
                throw new ArgumentNullException("destinationUri");
            }

            bool jumped = false;

            JumpResolverConfiguration[] resolvers = (JumpResolverConfiguration[])ConfigurationService.ReadConfiguration("Syritia.UIFramework.JumpResolver");
            if (resolvers != null && resolvers.Length > 0)
            {
                foreach (JumpResolverConfiguration resolver in resolvers)
                {
                    // Validation runs before the scheme check. An invalid entry listed before the
                    // matching one stops the whole jump with an exception, even if it would not
                    // have matched.
                    resolver.Validate();
                    if ( !resolver.IsValid )
                    {
                        throw new GeneralSyritiaException(resolver.ErrorMessage );
                    }
                    // The protocol type and the scheme are compared exactly with the string
                    // inequality operator, which is case-sensitive.
                    if (resolver.ProtocolType != destinationUri.Scheme)
                    {
                        continue;
                    }

                    IJumpResolver jumpResolver = ComponentFramework.GetComponent(resolver.ComponentName) as IJumpResolver;
                    if (!jumpResolver.CanJump(destinationUri))
                    {
                        continue;
                    }

                    jumpResolver.JumpTo(destinationUri, tag);
                    jumped = true;
                    break;
                }
            }
            // When no resolver handled the URI, every scheme except the two listed here raises
            // SyritiaJumpTargetNotFoundException. For those two, the call just returns.
            if (!jumped)
            {
                if (!destinationUri.Scheme.Equals("ademsghelp") && !destinationUri.Scheme.Equals("adehelp"))
                {
                    throw new SyritiaJumpTargetNotFoundException("No suitable jump resolver found for protocol type: '" + destinationUri.Scheme + "'");
                }
            }
        }

        /// <summary>
        /// Resolves two schemes itself. "syritia-command" runs the command named by the URI host.
        /// "file" brings up an editor for the file and forwards the fragment to it. Any other
        /// scheme returns without doing anything, and so does a command jump when no command
        /// manager is available.
        /// </summary>
        public void JumpTo(Uri destination, object tag)
        {
            if (destination == null)
            {
                throw new ArgumentNullException("destination");
            }

            if (destination.Scheme == "syritia-command")
            {
                ISyritiaCommandManager commandManager = GetService(typeof(ISyritiaCommandManager)) as ISyritiaCommandManager;
                if (commandManager != null)
                {
                    try
                    {
                        // Both arguments to Execute are null. The two failure exceptions are
                        // turned into SyritiaJumpTargetNotFoundException so that callers of Jump
                        // handle a single exception type.
                        commandManager.GetCommandInfo(destination.Host).Execute(null, null);
                    }
                    catch (SyritiaCommandNotInstalledException ex)
                    {
                        throw new SyritiaJumpTargetNotFoundException("Jump target '" + destination.ToString() + "' not found.", ex);
                    }
                    catch (ArgumentNullException)
                    {
                        throw new SyritiaJumpTargetNotFoundException("Jump target '" + destination.ToString() + "' not found. Command is not globally available.");
                    }
                }
            }
            else if (destination.Scheme == "file")
            {
                EditorFrame editor = null;
                // Every open editor whose document URI equals the destination is activated, and
                // the last one in the collection becomes the jump target.
                foreach (EditorFrame ed in this.Editors)
                {
                    if (ed.Document != null && ed.Document.Uri == destination)
                    {
                        ed.Activate();
                        editor = ed;
                    }
                }

                if (editor == null)
                {
                    editor = OpenEditor(destination);
                    editor.Caption = Path.GetFileName(destination.LocalPath);
                    editor.EndInit();
                }

                IJumpable jumpable = editor.GetService(typeof(IJumpable)) as IJumpable;
                if (jumpable != null)
                {
                    // Uri.Fragment includes the leading '#', so the example above passes "#12".
                    // The editor must provide IJumpable through GetService, or the jump fails with
                    // an exception.
                    jumpable.Jump(destination.Fragment, tag);
                }
                else
                {
                    throw new SyritiaJumpTargetNotFoundException("Destination is not jumpable");
                }
            }
        }

        /// <summary>
        /// Matches the schemes that JumpTo handles. A command URI counts only if the command
        /// manager knows its host name. Any file URI is accepted without checking whether the file
        /// exists, and every other scheme gives false.
        /// </summary>
        public bool CanJump(Uri destination)
        {
            if (destination == null)
            {
                throw new ArgumentNullException("destination");
            }

            if (destination.Scheme == "syritia-command")
            {
                ISyritiaCommandManager commandManager = GetService(typeof(ISyritiaCommandManager)) as ISyritiaCommandManager;
                return commandManager.Contains(destination.Host);
            }
            else if (destination.Scheme == "file")
            {
                return true;
            }
            return false;
        }
    }
}
