/*
 * Holds a named tree of configuration nodes, where each node is a list of typed ConfigItems plus
 * child nodes, and moves that tree between memory and files. The file formats are XML (.cfg, .xml,
 * .wtp, .ops, .syncfg, .cpgn), XmlSerializer output (.ser), plain XML text (.str) and
 * gzip-compressed binary (.bin, .bin2). Loading in tree mode creates items and children from the
 * XML, while fill mode only copies XML values into a structure that already exists; child nodes
 * that name their own file are loaded and saved separately, with relative names resolved against
 * the parent's directory. The child list and parent links are guarded by lock(this), and change
 * events and parent assignments mostly run after the lock is released. A disposed flag makes most
 * members return empty defaults, and CreateConfiguredObjects later turns the class names in the
 * tree into live objects.
 */
namespace Helper.Config {
	using System;
	using System.IO;
	using System.Data.Linq.Mapping;
	using System.Runtime.Serialization;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.Reflection;
	using System.ComponentModel;
	using System.Xml;
	using System.Xml.Serialization;
	using System.Xml.Schema;
	using System.Linq;
	using System.Threading;
    using System.Threading.Tasks;
    using System.Text.RegularExpressions;
    using System.IO.Compression;
	using System.Runtime.Serialization.Formatters.Binary;

	/// <summary>
	/// A Configuration is a list of ConfigItems which has a Name (for humans) 
	/// and a Class (a Type) that defines an Object is created for this Configuration.
	/// Configurations can be nested as Trees.
	/// </summary>
	/// <example>
	/// 	<Configuration Name="DefectCodes" Class="Helper.Config.ListConfiguration" Description="">
	/// 		<CfgItem Name="0020" Value="Version 1.1.1" Type="cfgString" PhysicalUnit="phys_null" />
	/// 		<CfgItem Name="0030" Value="Characters not readable, OCR failed." Type="cfgString" PhysicalUnit="phys_null" />
	/// 		<CfgItem Name="0031" Value="Code different to OCR." Type="cfgString" PhysicalUnit="phys_null" />
	/// 		<CfgItem Name="0050" Value="Wrong code, correct code available." Type="cfgString" PhysicalUnit="phys_null" />
	/// 		<CfgItem Name="0070" Value="No code available" Type="cfgString" PhysicalUnit="phys_null" />
	/// 		<CfgItem Name="0071" Value="Same code on the same pallet." Type="cfgString" PhysicalUnit="phys_null" />
	/// 		<CfgItem Name="0078" Value="All characters empty." Type="cfgString" PhysicalUnit="phys_null" />
	/// 		<CfgItem Name="0079" Value="Code from lot master data not readable on pallet." Type="cfgString" PhysicalUnit="phys_null" />
	/// 		<CfgItem Name="0080" Value="LotMasterData check, lot master data wrong type or length." Type="cfgString" PhysicalUnit="phys_null" />
	/// 		<CfgItem Name="0085" Value="Code different to production orders." Type="cfgString" PhysicalUnit="phys_null" />
	/// 		<CfgItem Name="0088" Value="Code not valid, no unique code." Type="cfgString" PhysicalUnit="phys_null" />
	/// 		<CfgItem Name="0089" Value="Code not valid, no valid code for the complete chip pack." Type="cfgString" PhysicalUnit="phys_null" />
	/// 		<CfgItem Name="0090" Value="Verified code not readable." Type="cfgString" PhysicalUnit="phys_null" />
	/// 		<CfgItem Name="0114" Value="Verify Code, OCR Result on wrong type 114." Type="cfgString" PhysicalUnit="phys_null" />
	/// 		<CfgItem Name="0117" Value="Verify Code and OCR Result are not equal 117." Type="cfgString" PhysicalUnit="phys_null" />
	/// 		<CfgItem Name="0120" Value="Code unvalid with respect to SAP-Information, wrong code type." Type="cfgString" PhysicalUnit="phys_null" />
	/// 		<CfgItem Name="0125" Value="Chip pack not assigned code in production order." Type="cfgString" PhysicalUnit="phys_null" />
	/// 		<CfgItem Name="0128" Value="Code type different to production orders." Type="cfgString" PhysicalUnit="phys_null" />
	/// 		<CfgItem Name="0140" Value="Internal Error in InspectionClient application." Type="cfgString" PhysicalUnit="phys_null" />
	/// 		<CfgItem Name="0150" Value="Damaged header or foot line." Type="cfgString" PhysicalUnit="phys_null" />
	/// 		<CfgItem Name="0155" Value="Code not readable, too short." Type="cfgString" PhysicalUnit="phys_null" />
	/// 		<CfgItem Name="0156" Value="Code not readable, too long." Type="cfgString" PhysicalUnit="phys_null" />
	/// 		<CfgItem Name="0159" Value="Data Matrix Code not readable." Type="cfgString" PhysicalUnit="phys_null" />
	/// 		<CfgItem Name="0162" Value="Code not readable." Type="cfgString" PhysicalUnit="phys_null" />
	/// 		<CfgItem Name="0010" Value="Code is not readable." Type="cfgString" PhysicalUnit="phys_null" />
	/// 		<CfgItem Name="0001" Value="Defect of unknown type." Type="cfgString" PhysicalUnit="phys_null" />
	/// 		<CfgItem Name="9999" Value="No defect, non-accepted chip pack, destroyed." Type="cfgString" PhysicalUnit="phys_null" />
	/// 		<CfgItem Name="0999" Value="No defect, accepted chip pack." Type="cfgString" PhysicalUnit="phys_null" />
	/// 	</Configuration>
	/// </example>
	[Serializable, Table(Name = "Configuration")]
    public class Configuration : TypeCollection<ConfigItem>, IEnumerable<Configuration>, IConfigBase, INotifyPropertyChanged, ISerializable, IXmlSerializable, IFastSerializerObject
    {
        # region Data Members
        /// <summary>
        /// Used as the name of the Version XML attribute, as the item name GetVersionInfo falls
        /// back on, and as the property name raised by the Version setter, so the change event
        /// reports "Version" rather than a separate property string.
        /// </summary>
        public const string CFG_ITEM_VERSION = "Version";

		/// <summary>
		/// Set once by Dispose. Nearly every member checks it first and then returns "", null,
		/// false or an empty collection, or does nothing, so a disposed node behaves like an empty
		/// one instead of throwing.
		/// </summary>
		private bool m_disposed;
		private string m_className;
        private string m_version;
		private string m_description;
		private string m_fileName;
		/// <summary>
		/// Set only by constructors and handed down to children that CreateSubConfigFromNode builds
		/// from XML. In fill mode it makes a missing CfgItem or a missing embedded child element
		/// throw instead of being skipped.
		/// </summary>
		private readonly bool m_requiredPermanent;
		private bool m_ignoreOnSave;
		/// <summary>
		/// Chooses the read path in FillConfigurationItemsWithData: true builds items and children
		/// from the XML through CreateConfigurationFromTree, false only writes XML values into
		/// items and children that already exist through SetConfigurationFromXML. It also gates
		/// CreateConfiguredObjects and decides how strictly AddSubConfigurationInt merges a
		/// same-named child.
		/// </summary>
		protected bool m_buildTreeFromFile;

		/// <summary>
		/// Only a back reference. Setting Parent never touches any child list, so the add, remove
		/// and replace methods keep m_parent and the parent's m_subConfigurations in step by hand.
		/// </summary>
		private Configuration m_parent;
		/// <summary>
		/// Children in document order; the XML output follows this order and the replace methods
		/// keep a node at its index. It becomes null only in Dispose.
		/// </summary>
		private IList<Configuration> m_subConfigurations;

		/// <summary>
		/// Comment texts written as XML comments just before this node's element on save, and
		/// filled from the comments in front of it on load.
		/// </summary>
		private readonly StringCollection m_xmlCommentLines = new StringCollection();
		/// <summary>
		/// Scratch buffer used only while CreateConfigurationFromTree walks an element's children:
		/// it holds the comments seen since the last element so they can be handed to the next
		/// child Configuration.
		/// </summary>
		private readonly StringCollection m_collectCommentLines = new StringCollection();

		/// <summary>
		/// Callback that CreateConfiguredObjects invokes with each object created from a child's
		/// ClassName; the parent's handler runs before the child's own one.
		/// </summary>
		public NewObjectDelegate OnNewObject;

		/// <summary>
		/// Foreign-key column that the Parent association refers to through ThisKey.
		/// </summary>
		[Column] public int ParentID;

		/// <summary>
		/// Shared by .bin loading and saving. The assigned SerializationBinder decides which types
		/// the formatter binds to while deserializing.
		/// </summary>
		private static BinaryFormatter s_binFormatter = new BinaryFormatter() { Binder = new ConfigRenameBinder() };
		/// <summary>
		/// A shared static node named "Empty". It is an ordinary node, so anything added to it is
		/// seen by every user of this field.
		/// </summary>
		public static readonly Configuration Empty = new Configuration("Empty");
		public const string DATA_COLUMN_FORMAT_STRING  = "Format";

		/// <summary>
		/// Extensions are compared after ToLower, so ".CFG" matches as well. LoadConfigurationAsync
		/// and Internal_SaveConfiguration route on these; unlisted extensions fall into their XML
		/// branches.
		/// </summary>
		public const string FILE_EXT_CFG = ".cfg";
		public const string FILE_EXT_XML = ".xml";
		public const string FILE_EXT_SER = ".ser";
		public const string FILE_EXT_STR = ".str";
		public const string FILE_EXT_BIN = ".bin";
		public const string FILE_EXT_BIN2 = ".bin2";
		public const string FILE_EXT_WTP = ".wtp";
		public const string FILE_EXT_APPLICATION_SETTINGS = ".syncfg";
		# endregion

		# region Constructors
		/// <summary>
		/// Name "Default", fill mode and not required, which is the state XmlSerializer and the
		/// .str loader start from.
		/// </summary>
		public Configuration() : this("Default") {}
        public Configuration(string name) : this(name, false, false) { }
        public Configuration(string name, bool buildTreeFromFile, bool requiredPermanent) :
                       this(name, "", "", "", "", buildTreeFromFile, requiredPermanent) { }
        public Configuration(string name, string className, string description, string fileName, bool buildTreeFromFile, bool requiredPermanent) :
                       this(name, className, "", description, fileName, buildTreeFromFile, requiredPermanent) { }
        /// <summary>
        /// The constructor all other plain constructors chain to; it creates an empty child list
        /// and leaves parent and handler unset.
        /// </summary>
        public Configuration(string name, string className, string version, string description, string fileName, bool buildTreeFromFile, bool requiredPermanent) : base(name) 
		{
            m_disposed = false;
			this.OnNewObject = null;
			m_className = className;
            m_version = version;
			m_description = description;
			m_fileName = fileName;
			m_requiredPermanent = requiredPermanent;
			m_ignoreOnSave = false;
			m_buildTreeFromFile = buildTreeFromFile;
			m_subConfigurations = new List<Configuration>();
		}

		/// <summary>
		/// Deep copy: attributes, IgnoreOnSave and comments are taken over, then items via
		/// CopyItems and every non-disposed child through this same constructor. Parent, ParentID
		/// and OnNewObject are not copied, so the copy starts as a detached root.
		/// </summary>
		public Configuration(Configuration source) : this(source.Name, source.m_className, source.Version, source.m_description, source.m_fileName, source.m_buildTreeFromFile, source.m_requiredPermanent) 
		{
			m_ignoreOnSave = source.m_ignoreOnSave;
            foreach (string line in source.m_xmlCommentLines)
            { m_xmlCommentLines.Add(line); }
            CopyAll(source);
		}

		/// <summary>
		/// Constructor 
		/// </summary>
		/// <param name="pathName">School.cfg or Library.ProdLine1.Buffer</param>
		/// <param name="className"></param>
		/// <param name="recursive"></param>
        public Configuration(string pathName, string className, bool recursive = true) : this("", true, false)
        {
            // Chains to tree mode with an empty name, so Name, Class and every child come from the
            // file itself. className must not be null; an empty className skips the class check
            // further down.
            if (pathName != null && className != null)
            {
                LogInstance.Operation.Trace("Load: Read configuration file '{0}' in Configuration ctor. Class='{1}'.", pathName, className);
            }
            // The name is kept as given. With no parent yet, ReadConfigurationFile resolves a
            // relative name against the current directory, e.g. "School.cfg" with current
            // directory C:\app becomes C:\app\School.cfg.
            m_fileName = pathName;

            // Only the XML-type extensions are read here; .bin, .bin2, .ser and .str must go
            // through LoadConfigurationAsync, and any other extension throws
            // NotImplementedException.
            string ext = System.IO.Path.GetExtension(m_fileName).ToLower();
            if (ext == FILE_EXT_CFG || ext == FILE_EXT_XML || ext == FILE_EXT_WTP || ext == ".ops" || ext == FILE_EXT_APPLICATION_SETTINGS || ext == ".cpgn")
            {
                // Read errors are wrapped and rethrown, never ignored here. After reading, a
                // non-empty className must equal the Class attribute of the file's root element or
                // the constructor throws.
                ReadConfigurationFile(recursive, false);
            }
            else
            {
                throw new NotImplementedException(string.Format("File has unexpected extension '{0}'.", ext));
            }

            // Die Klasse muss erhalten bleiben
            if (className.Length > 0 && ClassName != className)
            {
                // Achtung! Nicht processen!
                throw new MelronoException(HelperMessageResource.Configuration_ErrReadBadClassType, "Read=" + ClassName + ", Expected=" + className);
            }
        }


        /// <summary>
        /// BinaryFormatter entry point for .bin files: the bytes that GetObjectData stored are read
        /// back through SerializationReader.GetReader(info).
        /// </summary>
        public Configuration(SerializationInfo info, StreamingContext context) : this(SerializationReader.GetReader(info)) { }

        /// <summary>
        /// Used for .bin2 loading and by the ISerializable constructor. Tree mode is set so the
        /// restored node behaves like one built from a file, e.g. for CreateConfiguredObjects.
        /// </summary>
        public Configuration(SerializationReader sr) : base(string.Empty)
        {
            m_disposed = false;
            this.OnNewObject = null;
            m_description = String.Empty;
            m_fileName = String.Empty;
            m_requiredPermanent = false;
            m_ignoreOnSave = false;
            m_buildTreeFromFile = true;

            this.ReadFromStream(sr);
        }

        /// <summary>
        /// The field order must match WriteToStream exactly: name, class, version, items, children.
        /// Each child is rebuilt by ReadList&lt;Configuration&gt;, which brings it back through the
        /// same layout.
        /// </summary>
        public void ReadFromStream(SerializationReader sr)
        {
            this.Name = sr.ReadString();
            m_className = sr.ReadString();

            // In den Versionen <= 0x546 noch nicht vorhanden (Version wurde erst nachtraeglich eingebaut).
            // Damit wird der alte Inhalt noch gelesen!
            long startPos = sr.BaseStream.CanSeek ? sr.BaseStream.Position : -1;
            // On a stream that cannot seek, startPos is -1 and no rewind happens, so the position
            // after this read is kept.
            m_version = sr.ReadString();
            if (startPos >= 0 && m_version == null)
            {
                // Try to read Items and so on.
                sr.BaseStream.Position = startPos;
            }

            this.Items = sr.ReadList<ConfigItem>();
            // Assigning through the SubConfigurations setter gives every restored child without a
            // parent this node as Parent.
            this.SubConfigurations = sr.ReadList<Configuration>();
        }

        /// <summary>
        /// Keyed by item name; ToDictionary throws ArgumentException when two items share a name. A
        /// disposed node yields an empty dictionary.
        /// </summary>
        public Dictionary<string, ConfigItem> GetItemsAsDictionary()
        {
            lock (this)
            {
                if (!this.IsDisposed)
                {
                    return this.Items.ToDictionary(item => item.Name);
                }
                else
                {
                    return new Dictionary<string, ConfigItem>();
                }
            }
        }

        /// <summary>
        /// Gets the sub configurations as dictionary. To avoid 'An item with the same key has already been added.', remove duplicates before.
        /// Or better use: TryGetSubConfigurationsAsDictionary
        /// </summary>
        public Dictionary<string, Configuration> GetSubConfigurationsAsDictionary()
        {
            lock (this)
            {
                if (!IsDisposed)
                {
                    // Two children with the same name make ToDictionary throw ArgumentException;
                    // the tree itself is left unchanged in that case.
                    return m_subConfigurations.ToDictionary(subConfig => subConfig.Name);
                }
                else
                {
                    return new Dictionary<string, Configuration>();
                }
            }
        }

        /// <summary>
        /// Turns the duplicate-name exception of GetSubConfigurationsAsDictionary into a false
        /// result with a log entry; result is null then.
        /// </summary>
        public bool TryGetSubConfigurationsAsDictionary(out Dictionary<string, Configuration> result)
        {
            try
            {
                result = GetSubConfigurationsAsDictionary();
                return true;
            }
            catch (Exception exc)
            {
                result = null;
                LogInstance.Operation.Error(exc);
            }
            return false;
        }

        /// <summary>
        /// ISerializable hook used when BinaryFormatter saves a .bin file: the node is written with
        /// the same layout as .bin2 and stored inside the SerializationInfo.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            using (SerializationWriter sw = SerializationWriter.GetWriter()) 
            {
                this.WriteToStream(sw);
                sw.AddToInfo(info);
            }
        }

        /// <summary>
        /// Layout read back by ReadFromStream; both must change together, as every field is read in
        /// this order.
        /// </summary>
        public void WriteToStream(SerializationWriter sw)
        {
            sw.Write(this.Name);
            sw.Write(m_className);
            sw.Write(m_version);
            sw.Write(this.Items);
            sw.Write(this.SubConfigurations);
        }


        /// <summary>
        /// IXmlSerializable hook for .ser saving. XmlSerializer has already opened this node's
        /// element, so only attributes and inner nodes are written: the node is rendered with
        /// GetAsXML_Document and the children of that document's root element are copied over.
        /// Description is written even when empty, unlike AddAs_XML_Node.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            //Kein Header, das machen wir jetzt selber
            XmlDocument doc = GetAsXML_Document(false);
            System.Xml.XPath.XPathNavigator nav = doc.CreateNavigator();

            //Wir faengen in diesem Node an
            nav.MoveToChild(System.Xml.XPath.XPathNodeType.Element);

            writer.WriteAttributeString("Name", this.Name);
            writer.WriteAttributeString("Class", this.ClassName);
            writer.WriteAttributeString("Description", Description);
            if (!String.IsNullOrEmpty(this.Version))
            {
                writer.WriteAttributeString(CFG_ITEM_VERSION, this.Version);
            }

            // A root element without items or child elements ends here, after the attributes.
            if (!nav.MoveToFirstChild()) { return; }
            do
            {
                //Den Subtree jeweils dort reinschreiben, ohne artfremde Knoten wie <configuration> drum herum
                nav.WriteSubtree(writer);
            }
            while (nav.MoveToNext());
        }

        /// <summary>
        /// IXmlSerializable hook for .ser loading. ReadOuterXml consumes the whole element, and
        /// tree mode is forced so items and children are created from it instead of being matched
        /// against existing ones.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            this.m_buildTreeFromFile = true;

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(reader.ReadOuterXml());
            XmlElement hostElement = doc.DocumentElement;
            this.FillConfigurationItemsWithData(hostElement, true);

            // Speicher wieder freigeben
            hostElement.RemoveAll();
            hostElement = null;
            doc.RemoveAll();
            doc = null;
        }

        public XmlSchema GetSchema()
        {
            return null;
        }
        # endregion


        # region Configuration (Collections) Properties
		/// <summary>
		/// Position of this node in its parent's child list; 0 for a root or a disposed node, and
		/// -1 when the parent no longer lists it.
		/// </summary>
		public int MyIndex
		{
			get 
			{
				int idx = 0;
				lock (this)
				{
					if (m_disposed) { return 0;}
					if (m_parent != null)
					{
						idx = (m_parent.m_subConfigurations).IndexOf(this);
					}
				}
				return idx;
			}
		}
 
		/// <summary>
		/// When set, AddAs_XML_Node leaves this node, its comments and its whole subtree out of the
		/// parent's XML. The copy constructor carries it over.
		/// </summary>
		public bool IgnoreOnSave
		{
			get { return m_ignoreOnSave; }
			set { m_ignoreOnSave = value; }
		}

        [Association(Storage = "subConfigurations", OtherKey = "ParentID", ThisKey = "CollectionID")]
        [XmlAttribute]
        public IList<Configuration> SubConfigurations
        {
            // Returns the live list, not a copy; GetSubConfigurations gives a snapshot for callers
            // that enumerate while others add or remove.
            get 
            {
                lock (this)
                {
                    return this.m_subConfigurations;
                }
            }

            // Replacing the list detaches old children that point here and attaches new children
            // that have no parent; children with a different parent keep it. Assigning the same
            // list instance changes nothing and raises no event, and the event is raised only
            // after the lock is released.
            set 
            {
                if (m_disposed) { return; }
                bool changed = false;

                lock (this)
                {
                    if (m_subConfigurations != value)
                    {

                        if (m_subConfigurations != null)
                        {
                            foreach (Configuration subConfig in m_subConfigurations)
                            {
                                if (subConfig.Parent == this) { subConfig.Parent = null; }
                            }
                        }

                        m_subConfigurations = value;

                        if (m_subConfigurations != null)
                        {
                            foreach (Configuration subConfig in m_subConfigurations)
                            {
                                if (subConfig.Parent == null) { subConfig.Parent = this; }
                            }
                        }

                        changed = true;
                    }
                }

                if (changed)
                {
                    OnPropertyChanged("SubConfigurations");
                }
            }
        }
        # endregion


        # region Configuration (Sub Configurations) Functions
        /// <summary>
        /// The live collection; editing it changes what is written in front of this node's element
        /// on the next save.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public StringCollection XMLComments
        {
            get
            {
                return m_xmlCommentLines;
            }
        }

        /// <summary>
        /// Replace is very slow. Please use ReplaceSubConfig_UseOldValues when speed is important!.
        /// </summary>
        /// <param name="newConfig"></param>
        /// <param name="AddNotExisiting"></param>
        /// <param name="destroy"></param>
		public void ReplaceSubConfiguration(Configuration newConfig, bool AddNotExisiting, bool destroy = true)
        {
            // A null newConfig is ignored. The first child with newConfig's name is replaced at
            // the same index, e.g. children [A, B, C] with a new B give [A, B', C].
            if (newConfig != null)
            {
                if (m_disposed) { return; }
                Configuration subCfg = GetSubConfigurationByName(newConfig.Name);

                if (subCfg != null)
                {
                    int index = -1;
                    bool changed = false;

                    lock (this)
                    {
                        if (m_subConfigurations != null)
                        {
                            index = m_subConfigurations.IndexOf(subCfg);
                            if (index >= 0)
                            {
                                m_subConfigurations.RemoveAt(index);
                                m_subConfigurations.Insert(index, newConfig);
                                changed = true;
                            }
                        }
                    }

                    // Parent links and the Replace event are handled outside the lock; the old
                    // node is detached only if it still points here, and it is disposed when
                    // destroy is set.
                    if (changed)
                    {
                        if (subCfg.Parent == this) { subCfg.Parent = null; }
                        if (newConfig.Parent == null) { newConfig.Parent = this; }

                        OnCollectionChanged(NotifyCollectionChangedAction.Replace, new Configuration[] { subCfg }, new Configuration[] { newConfig }, index);
                        if (destroy) { subCfg.Dispose(); }
                    }
                }
                else
                {
                    // No child of that name: add through AddSubConfiguration, with its merge
                    // rules, or throw when adding is not allowed.
                    if (AddNotExisiting)
                    {
                        AddSubConfiguration(newConfig);
                    }
                    else
                    {
                        throw new MelronoException(HelperMessageResource.Configuration_ErrReplaceCfg_NotFound, Name);
                    }
                }
            }
        }

		/// <summary>
		/// Keeps the structure of the newly built node but carries over the old values: old item
		/// values, checks and comments are copied into newConfig, which then takes the old node's
		/// index. newConfig must not be null; if no child has its name, only the handler adoption
		/// below takes place.
		/// </summary>
		public void ReplaceSubConfig_UseOldValues(Configuration newConfig, bool destroy = true, bool errorOnMissingItem = true)
		{
            if (m_disposed) { return; }
			Configuration oldCfg; int index = -1;
			lock (this)
			{
				oldCfg = GetSubConfigurationByName(newConfig.Name); 
				if (oldCfg != null) { index = m_subConfigurations.IndexOf(oldCfg); }
			}

            // This node takes over newConfig's handler when it has none; a different handler on
            // newConfig only produces a warning and this node keeps its own.
            if (this.OnNewObject == null)
            {
                this.OnNewObject = newConfig.OnNewObject;
                LogInstance.Operation.Trace("Registered OnNewObject-Handler for '{0}'.", this.Name);
            }
            else if (newConfig.OnNewObject != null && newConfig.OnNewObject != this.OnNewObject)
            {
                LogInstance.Operation.Warn("'{0}' has already an OnNewObject-Handler registered.", this.Name);
            }

            if (oldCfg != null)
			{
				// Each old child with a same-named counterpart in newConfig gets
				// ReplaceSubConfig_UseOldValues with that counterpart; a child missing in
				// newConfig throws when errorOnMissingItem is set and is otherwise skipped.
				foreach (Configuration subCfg in oldCfg.m_subConfigurations)
				{
					Configuration newCfg = newConfig.GetSubConfigurationByName(subCfg.Name);
					if (newCfg != null)
					{ subCfg.ReplaceSubConfig_UseOldValues(newCfg, destroy, errorOnMissingItem); }
					else if (errorOnMissingItem)
					{ throw new MelronoException(HelperMessageResource.Configuration_ErrReplaceRecur_Found, subCfg.Name); }	
				}

				// Eintrag der neuen Funktion in die Liste und dann die alten Werte kopieren
				newConfig.CopyValues(oldCfg, errorOnMissingItem, true);

				// The index from the first lock is used as is; the list is not searched again
				// before the slot is overwritten.
				lock (this)
				{
					// Es muss die Reihenfolge erhalten bleiben!
					// Order is important for login Cfg from Service.cfg
					m_subConfigurations[index] = newConfig;
				}

				if (oldCfg.Parent == this) { oldCfg.Parent = null; }
				if (newConfig.Parent == null) { newConfig.Parent = this; }

				OnCollectionChanged(NotifyCollectionChangedAction.Replace, new Configuration[] { oldCfg }, new Configuration[] { newConfig }, index);
				if (destroy) { oldCfg.Dispose(); }
			}
		}

		/// <summary>
		/// Strict form: a null source, a missing item or a missing child throws.
		/// </summary>
		public void CopyValues(Configuration cfgSource) 
		{ 
			CopyValues(cfgSource, true, true);
		}

		/// <summary>
		/// Values flow from cfgSource into this node. Each item of this node takes the same-named
		/// source item; source items this node lacks are ignored. Children are matched by name and
		/// copied recursively, and a missing source child arrives there as null, which throws in
		/// strict mode and otherwise leaves that child as it is. Comment lines are replaced by the
		/// source's.
		/// </summary>
		public void CopyValues(Configuration cfgSource, bool errorOnMissingItem, bool recursive)
		{
			if (cfgSource != null)
			{
                if (m_disposed) { return; }

				foreach (ConfigItem item in this)
				{
					// In strict mode GetItemByName already throws on a missing item, so the null
					// check only matters in lenient mode.
					ConfigItem srcItem = cfgSource.GetItemByName(item.Name, errorOnMissingItem);
					if (srcItem != null) // Nicht alle ConfigItems muessen vorhanden sein.
					{ 
						CopyItem(srcItem, item, errorOnMissingItem);
					}
				}

				// Alle Categorien mit kopieren
				if (recursive)
				{
					foreach (Configuration myChild in m_subConfigurations)
					{
						Configuration sameSubCfg = cfgSource.GetSubConfigurationByName(myChild.Name);
						myChild.CopyValues(sameSubCfg, errorOnMissingItem, recursive);
					}
				}
				// Runs after the children, so every node in the tree ends up with the comments of
				// its source counterpart.
				m_xmlCommentLines.Clear();
				foreach (string line in cfgSource.m_xmlCommentLines)
				{
					m_xmlCommentLines.Add(line);
				}
			}
			else if (errorOnMissingItem)
			{
				throw new MelronoException(HelperMessageResource.Configuration_ErrCopyInvalidSource, Name);
			}
		}

		/// <summary>
		/// Select items keep their own list of choices and only select the source's current text;
		/// all other types take the source value directly after ExtendCheck.
		/// </summary>
		private void CopyItem(ConfigItem srcItem, ConfigItem itemTarget, bool errorOnMissingItem)
		{
            if (m_disposed) { return; }
            CfgType_Select selVal;

			ConfigItem.CfgItemType typeTarget = itemTarget.Type;
			if (typeTarget == ConfigItem.CfgItemType.cfgSelect) 
			{
				selVal = srcItem.Value as CfgType_Select;
				if (selVal != null)
				{
					string valueStr = selVal.ToString();
					((CfgType_Select)itemTarget.Value).SelectValue(valueStr, true);
				}
				else if (errorOnMissingItem)
				{
					throw new MelronoException(HelperMessageResource.Configuration_ErrCopyValue_1, Name);
				}
			}
			else
			{
                itemTarget.ExtendCheck(srcItem);
                try
                {
                    // A failing assignment is rethrown when the exception is critical or the copy
                    // is strict, otherwise it is logged and the target keeps its old value; checks
                    // and description are still copied afterwards.
                    itemTarget.Value = srcItem.Value;
                }
                catch (MelronoException se)
                {
                    if (se is MelronoCriticalException || errorOnMissingItem)
                    {
                        throw;
                    }
                    else
                    {
                        LogInstance.Operation.Error(se);
                    }
                }
                // A target without a check gets a new range check of the same kind (double, int or
                // long) seeded with the source's Min and Max; other check kinds are only copied
                // onto a target that already has a check. The hint follows the check.
                if (srcItem.ItemCheck != null)
                {
                    if (itemTarget.ItemCheck == null)
                    {
                        if (srcItem.ItemCheck is ConfigItemCheck_doubleRange)
                        {
                            itemTarget.ItemCheck = new ConfigItemCheck_doubleRange(((ConfigItemCheck_doubleRange)srcItem.ItemCheck).Min, ((ConfigItemCheck_doubleRange)srcItem.ItemCheck).Max);
                        }
                        else if (srcItem.ItemCheck is ConfigItemCheck_intRange)
                        {
                            itemTarget.ItemCheck = new ConfigItemCheck_intRange(((ConfigItemCheck_intRange)srcItem.ItemCheck).Min, ((ConfigItemCheck_intRange)srcItem.ItemCheck).Max);
                        }
                        else if (srcItem.ItemCheck is ConfigItemCheck_longRange)
                        {
                            itemTarget.ItemCheck = new ConfigItemCheck_longRange(((ConfigItemCheck_longRange)srcItem.ItemCheck).Min, ((ConfigItemCheck_longRange)srcItem.ItemCheck).Max);
                        }
                    }
                    if (itemTarget.ItemCheck != null)
                    {
                        itemTarget.ItemCheck.CopyValues(srcItem.ItemCheck);
                        itemTarget.CheckHint = srcItem.CheckHint;
                    }
                }
			}

			// An empty source description never blanks the target's.
			if (!string.IsNullOrEmpty(srcItem.Description))
			{ 
				itemTarget.Description = srcItem.Description; 
			}
		}


        /// <summary>
        /// Same pattern as FileName, ClassName and Version: "" when disposed, setter ignored after
        /// disposal, and PropertyChanged only on a real change.
        /// </summary>
        [Column(Storage = "description", DbType = "NVARCHAR(260)")]
        public string Description
        {
            get
            {
                if (m_disposed) { return ""; }
                return m_description;
            }
            set
            {
                if (m_disposed) { return; }
                if (this.m_description != value)
                {
                    m_description = value;
                    OnPropertyChanged("Description");
                }
            }
        }

        /// <summary>
        /// Stored as given, relative or absolute; AbsoluteFileName resolves a relative name against
        /// the parent's file directory.
        /// </summary>
        [Column(Storage = "fileName", DbType = "NVARCHAR(260)")]
        public string FileName
        {
            get
            {
                if (m_disposed) { return ""; }
                return m_fileName;
            }
            set
            {
                if (m_disposed) { return; }
                if (m_fileName != value)
                {
                    m_fileName = value;
                    OnPropertyChanged("FileName");
                }
            }
        }

		/// <summary>
		/// Example: parent file C:\cfg\Main.cfg and FileName "Sub.cfg" give C:\cfg\Sub.cfg.
		/// </summary>
		public string AbsoluteFileName 
        {
            get
            {
                if (m_disposed) { return ""; }
                return GetAbsoluteFileName(m_fileName, m_parent);
            }
        }

		/// <summary>
		/// Directory part of AbsoluteFileName; Internal_SaveConfiguration uses the parent's value
		/// to build save paths for the non-XML formats.
		/// </summary>
		public string ConfigPath
		{
			get { return Path.GetDirectoryName(AbsoluteFileName); }
		}

        /// <summary>
        /// Used by CreateConfiguredObjects, the class filters and the class check of the file
        /// constructor. SetConfigurationFromXML writes the field directly, so that path raises no
        /// change event.
        /// </summary>
        [Column(Storage = "className", DbType = "NVARCHAR(64)")]
        public string ClassName
        {
            get
            {
                if (m_disposed) { return ""; }
                return m_className;
            }
            set
            {
                if (m_disposed) { return; }
                if (m_className != value)
                {
                    m_className = value;
                    OnPropertyChanged("ClassName");
                }
            }
        }

        /// <summary>
        /// Kept empty for files without a Version attribute; GetVersionInfo then falls back to a
        /// "Version" item.
        /// </summary>
        [Column(Storage = "version", DbType = "NVARCHAR(64)")]
        public string Version
        {
            get
            {
                if (m_disposed) { return string.Empty; }
                return m_version;
            }
            set
            {
                if (m_disposed) { return; }
                if (m_version != value)
                {
                    m_version = value;
                    OnPropertyChanged(CFG_ITEM_VERSION);
                }
            }
        }

		/// <summary>
		/// Always empty for a node; only items carry check hints.
		/// </summary>
		public string CheckHint { get { return ""; } }

		/// <summary>
		/// Returns the configuration item with the specified index. 
		/// </summary>
		/// <param name="index">The index of the item requested.</param>
		/// <returns>A configuration item.</returns>
		public ConfigItem GetItemByIndex(int index) { return this[index]; }



		/// <summary> Assoziation in SQL to parent Configuration. </summary>
		[XmlIgnore]
		[Association(Storage = "parent", ThisKey = "ParentID", IsForeignKey = true)]
		public Configuration Parent
		{
			// The setter only swaps the reference and raises PropertyChanged; the same value or a
			// disposed node changes nothing.
			get { return m_parent; }
			set
			{
				if (m_disposed) { return; }
				if (m_parent != value)
				{
					m_parent = value;
					OnPropertyChanged("Parent");
				}
			}
		}

        /// <summary>
        /// Inserts a new child into a branch. 
        /// </summary>
        /// <param name="cfg">The new child.</param>
        public void AddSubConfiguration(Configuration cfg)
		{
			// Checks the name and raises an Add event; a different child with the same name is
			// merged rather than duplicated.
			AddSubConfigurationInt(cfg, true, true);
		}

		/// <summary>
		/// Inserts a new child into a branch without check on name exists. 
		/// </summary>
		/// <param name="cfg">The new child.</param>
		public void AddSubConfigurationUnsafe(Configuration cfg)
		{
			// Skips the name check, so duplicate names become possible and by-name lookups then
			// find only the first.
			AddSubConfigurationInt(cfg, true, false);
		}

        /// <summary>
        /// Unsichere Variante: Benennung ist nicht eindeutig auf diese Ebene bezogen, verwende TreePath
        /// </summary>
        /// <param name="cfg"></param>
        /// <param name="checkName">Check existing sub configurations</param>
        /// <returns></returns>
		private bool AddSubConfigurationInt(Configuration cfg, bool notify, bool checkName)
		{
			// Returns true only when cfg was appended. If a different child already has cfg's
			// name, cfg's values are copied into it (strictly only outside tree mode), cfg's
			// children are added to it recursively, cfg gets this node as Parent without being
			// listed, and false is returned, so no event fires.
			if (cfg != null)
			{
				bool bChanged = false;
                lock (this)
				{
                    if (m_disposed) { return false; }
                    // Falls das MES schon einmal confimriert hatte, koennte es dies a zweites mal machen wollen, bzw. falls zu schnell
                    Configuration existing = checkName ? GetSubConfigurationByName(cfg.Name) : null;
					if (existing != null)
					{
						if (existing != cfg) // damit die Klassenname-identische Version nicht beim Hinzufuegen zur Startup.cfg zerstoert wird.
						{
							existing.CopyValues(cfg, !m_buildTreeFromFile, true);
							// Parent muss beim hinzugefuegten Objekt gesetzt werden.
							cfg.Parent = this;
							foreach(Configuration subCfgOfAdded in cfg.SubConfigurations)
							{
								existing.AddSubConfiguration(subCfgOfAdded);
							}
						}
					}
					else
					{
						// Appends cfg and makes this node its parent whatever it had before; the
						// former parent's list is not touched.
						m_subConfigurations.Add(cfg);
                        if (cfg.Parent == null)
                        {
                            cfg.Parent = this;
                        }
                        else
                        {
                            // Change parent!?
                            cfg.Parent = this;
                        }
						bChanged = true;
					}
				}
				// The event is raised only when something was appended and notify is set, and
				// always after the lock is released.
				if (bChanged & notify)
				{
					OnCollectionChanged(NotifyCollectionChangedAction.Add, new Configuration[] { cfg });
				}
				return bChanged;
			}
            LogInstance.Operation.Trace("{0} to '{1}'.", HelperMessageResource.Configuration_ErrAddSubCfg_Null, Name);
			return false;
		}

		/// <summary>
		/// Inserts a new child into a branch. 
		/// </summary>
		/// <param name="enumerable">A collection of configurations.</param>
		public void AddSubConfigurations(IEnumerable<Configuration> enumerable)
		{
			// A null sequence is ignored. Each node is added like AddSubConfiguration, but one Add
			// event carries every node that was appended; merged nodes are not in it.
			if (enumerable != null)
			{
				List<Configuration> cfgs = new List<Configuration>();

				foreach (Configuration cfg in enumerable)
				{
					if (AddSubConfigurationInt(cfg, false, true))
					{
						cfgs.Add(cfg);
					}
				}

				if (cfgs.Count > 0)
				{
					OnCollectionChanged(NotifyCollectionChangedAction.Add, cfgs.ToArray());
				}
			}
		}

		/// <summary>
		/// Removes all sub configurations of that Configuration.
		/// </summary>
		public void RemoveAllSubConfigurations(bool destroy = false)
		{
			// The list is swapped for a new one under the lock and the old one is processed
			// outside it, so parent changes and Dispose calls never run while this lock is held.
			// Only children whose Parent is this node are detached and, with destroy, disposed.
			IList<Configuration> copied = null;
			lock (this)
			{
				if ((m_subConfigurations != null) && (m_subConfigurations.Count > 0))
				{
					copied = m_subConfigurations;
					m_subConfigurations = new List<Configuration>();
				}
			}

			if (copied != null)
			{
				foreach (Configuration cfg in copied)
				{
					if (cfg.Parent == this)
					{
						cfg.Parent = null;
						if (destroy)
						{
							cfg.Dispose();
						}
					}
				}
                // Clearing empties the old list object as well, including any reference obtained
                // earlier from SubConfigurations.
                copied.Clear();

				// A Reset event is sent only when there was at least one child.
				OnCollectionChanged(NotifyCollectionChangedAction.Reset);
			}
		}

		/// <summary>
		/// Removes a sub configuration from a branch.
		/// </summary>
		/// <param name="cfg"></param>
		public void RemoveSubConfiguration(Configuration cfg, bool destroy = false)
		{
            // Public overload: the Remove event is always sent.
            RemoveSubConfiguration(cfg, destroy, true);
		}

		/// <summary>
		/// Removes a sub configuration from a branch.
		/// </summary>
		/// <param name="cfg"></param>
		private bool RemoveSubConfiguration(Configuration cfg, bool destroy, bool sendEvent)
		{
			// Null gives false. Removal is by reference, not by name; if cfg was not a child, a
			// disposed cfg is only logged and any other cfg causes a throw.
			if (cfg != null)
			{
				bool bChanged = false;
				lock (this)
				{
                    if (m_disposed) { return false; }
					if (m_subConfigurations != null)
					{
						bChanged = m_subConfigurations.Remove(cfg);
					}
				}

				if (bChanged)
				{
					// The event is sent before the parent is cleared and before disposal, so
					// handlers still see an intact node.
					if (sendEvent)
					{
						OnCollectionChanged(NotifyCollectionChangedAction.Remove, new Configuration[] { cfg });
					}

					if (cfg.Parent == this)
					{
						cfg.Parent = null;
						if (destroy)
						{
							cfg.Dispose();
						}
					}
					return true;
				}
                if (cfg.m_disposed)
                {
                    LogInstance.Operation.Error("{0} from '{1}'.", HelperMessageResource.Configuration_ErrRemoveSubCfg_Null, Name);
                }
                else
                {
                    throw new MelronoException(HelperMessageResource.Configuration_ErrRemoveSubCfg_Null + " from '" + this.Name + "'.");
                }
			}
			return false;
		}

		/// <summary>
		/// Removes a sub configuration from a branch.
		/// </summary>
		/// <param name="cfgName"></param>
		public void RemoveSubConfiguration(string cfgName, bool destroy = false)
		{
			// An unknown name is ignored without error, unlike the by-reference overload.
			Configuration subCfg = GetSubConfigurationByName(cfgName);
			if (subCfg != null)
			{
				RemoveSubConfiguration(subCfg, destroy, true);
			}
		}

		/// <summary>
		/// Removes a sub configuration from a branch.
		/// </summary>
		/// <param name="className"></param>
		public void RemoveSubConfigurationsOfClass(string className, bool destroy = false)
		{
            if (m_disposed) { return; }
            // GetSubConfigurationsByClass returns a separate list, so removing children inside
            // this loop does not disturb the iteration.
            foreach (Configuration subCfg in GetSubConfigurationsByClass(className))
			{
				RemoveSubConfiguration(subCfg, destroy, true);
			}
		}

		/// <summary>
		/// Returns the root of that configuration.
		/// </summary>
		/// <returns>The root configuration.</returns>
		public Configuration GetRootConfiguration()
		{
			// Follows Parent links upward until a node without a parent is reached.
			if (Parent != null) { return Parent.GetRootConfiguration(); }
			else { return this; }
		}

		/// <summary>
		/// Returns all children of the current configuration. but this not recursively.
		/// </summary>
		/// <returns></returns>
		public IList<Configuration> GetSubConfigurations()
		{
			// Returns an array snapshot: changes to it do not affect this node, and a disposed
			// node gives an empty array. Children without a parent get this node as Parent as a
			// side effect.
			IList<Configuration> copied;
			lock (this)
			{
				if (!m_disposed)
				{
					copied = m_subConfigurations.ToArray();
				}
				else
				{
					copied = (new Configuration[] {});
				}
			}
			// Zugriff in lock-Bereich kann Deadlock erstellen
			foreach (Configuration subCfg in copied)
			{
				if (subCfg != null && subCfg.Parent == null) 
				{ 
					subCfg.Parent = this; 
				}
			}
			return copied;
		}


        /// <summary>
        /// Returns all children of the current configuration. but this not recursively.
        /// </summary>
        /// <param name="inType"></param>
        /// <returns></returns>
        public IList<Configuration> GetSubConfigurationsByClass(Type inType)
        {
            // Matches children whose ClassName resolves to inType or a type that derives from or
            // implements it; names that fail to resolve are logged and skipped instead of thrown.
            List<Configuration> copied = new List<Configuration>();
            lock (this)
            {
                if (!m_disposed)
                {
                    foreach (Configuration subCfg in m_subConfigurations)
                    {
                        Type cfgType = null;
                        try
                        {
                            cfgType = AssemblyHelper.GetTypeFromString(subCfg.ClassName);
                        }
                        catch (Exception exc)
                        {
                            LogInstance.Operation.Error(new MelronoException("There was a problem with the configuration class " + subCfg.ClassName + ". The following error occured: ", exc));
                        }

                        if (cfgType != null)
                        {
                            if (inType.IsAssignableFrom(cfgType))
                            {
                                copied.Add(subCfg);
                            }
                        }
                    }
                }
            }
            // Zugriff in lock-Bereich kann Deadlock erstellen
            foreach (Configuration subCfg in copied)
            {
                if (subCfg != null && subCfg.Parent == null)
                {
                    subCfg.Parent = this;
                }
            }
            return copied;
        }


        /// <summary>
        /// Returns all children of the current configuration. but this not recursively.
        /// </summary>
        /// <param name="clsName"></param>
        /// <returns></returns>
        public IList<Configuration> GetSubConfigurationsByClass(string clsName)
        {
            // Exact, case-sensitive comparison of ClassName with no type resolution, so subclasses
            // do not match here, unlike the Type overload.
            List<Configuration> copied = new List<Configuration>();
            lock (this)
            {
                if (!m_disposed)
                {
                    foreach (Configuration subCfg in m_subConfigurations)
                    {
                        if (subCfg.ClassName == clsName)
                        {
                            copied.Add(subCfg);
                        }
                    }
                }
            }
            // Zugriff in lock-Bereich kann Deadlock erstellen
            foreach (Configuration subCfg in copied)
            {
                if (subCfg != null && subCfg.Parent == null)
                {
                    subCfg.Parent = this;
                }
            }
            return copied;
        }

        /// <summary>
        /// Returns the child with the specified type.
        /// </summary>
        /// <param name="inType">The type of the child requested.</param>
        /// <param name="index">Returns the index occurence of the type. If a type occours more than once in a branch you have to use the index.</param>
        /// <returns>The child.</returns>
        public Configuration GetSubConfigurationOfClass(Type inType, int index = 0)
        {
            // index selects the n-th match in child order, counting from 0; out of range or
            // disposed gives null. Example: children of classes [X, Y, X] and index 1 return the
            // third child.
            Configuration subCfg = null;
            lock (this)
            {
                if (!m_disposed)
                {
                    IList<Configuration> cols = GetSubConfigurationsByClass(inType);
                    if (index >= 0 && index < cols.Count)
                    {
                        subCfg = cols[index];
                    }
                }
            }
            // Zugriff in lock-Bereich kann Deadlock erstellen
            if (subCfg != null && subCfg.Parent == null)
            {
                subCfg.Parent = this;
            }
            return subCfg;
        }


        /// <summary>
        /// Returns the child with the specified type.
        /// </summary>
        /// <param name="clsName">The class name of the child requested.</param>
        /// <param name="index">Returns the index occurence of the type. If a type occours more than once in a branch you have to use the index.</param>
        /// <returns>The child.</returns>
        public Configuration GetSubConfigurationOfClass(string clsName, int index = 0)
        {
            // Same as the Type overload, but matching ClassName text exactly.
            Configuration subCfg = null;
            lock (this)
            {
                if (!m_disposed)
                {
                    IList<Configuration> cols = GetSubConfigurationsByClass(clsName);
                    if (index >= 0 && index < cols.Count)
                    {
                        subCfg = cols[index];
                    }
                }
            }
            // Zugriff in lock-Bereich kann Deadlock erstellen
            if (subCfg != null && subCfg.Parent == null)
            {
                subCfg.Parent = this;
            }
            return subCfg;
        }

        /// <summary>
		/// Returns the depper nested configuration given by the path.
		/// </summary>
		/// <param name="tree">The tree path to the requested configuration.</param>
		public Configuration GetSubConfigurationFromTree(string tree)
		{ return GetSubConfigurationFromTree(tree, true); }

		/// <summary>
		/// Returns the depper nested configuration given by the path.
		/// </summary>
		/// <param name="tree">The tree path to the requested configuration.</param>
		/// <param name="ErrorOnMissingSubConfig">If set to true an exception will thrown if the treenode not exists. If set to false null will be returned.</param>
		public Configuration GetSubConfigurationFromTree(string tree, bool ErrorOnMissingSubConfig)
		{
            // Path segments are separated by backslashes and the first segment must be this node's
            // own name. Example: "Lib\Line1\Buffer" on node Lib finds child Line1 and passes it
            // "\Line1\Buffer"; Line1 trims the leading separator, matches its own name and passes
            // "\Buffer" on, and Buffer returns itself. With ErrorOnMissingSubConfig false any miss
            // yields null.
            if (m_disposed) { return null; }
			tree = tree.TrimStart(StringHelper.PathSeparators);

			Configuration cfg = null;
			// The pattern is a single backslash; only the position of the first one is used, to
			// cut off restPath.
			Regex regex = new Regex("\\\\");

			Match match = regex.Match(tree);
			if (match.Success)
			{
				string[] items = tree.Split('\\');
				if (items.Length > 1)
				{
					string firstItem = items[0];
					string secondItem = items[1];

					// restPath starts at the first separator, so it still contains the child's own
					// name, which the child checks as its first segment.
					string restPath = tree.Substring(match.Index);

					// Only the first child with the wanted name is followed; if it lacks the rest
					// of the path, later siblings with the same name are not tried.
					if (firstItem == Name)
					{
						lock (this)
						{
							foreach (Configuration subCfg in m_subConfigurations)
							{
								if (subCfg.Name == secondItem)
								{
									cfg = subCfg.GetSubConfigurationFromTree(restPath, ErrorOnMissingSubConfig);
									break;
								}
							}
						}

						// Zugriff in lock-Bereich kann Deadlock erstellen
						if (cfg != null && cfg.Parent == null)
						{
							cfg.Parent = this;
						}

						if (ErrorOnMissingSubConfig && (cfg == null))
						{ 
							// Achtung! Nicht processen!!
							Trace("Err 1: Try to find '" + tree + "'");
							throw new MelronoException(HelperMessageResource.Configuration_ErrGetSubFromTree_1, Name); 
						}
					}
					else
					{ 
						if (ErrorOnMissingSubConfig)
						{
							// Achtung! Nicht processen!!
							Trace("Err 2: Try to find '" + tree + "'");
							throw new MelronoException(HelperMessageResource.Configuration_ErrGetSubFromTree_2, "Expected: '" + Name + "' Is: '" + firstItem + "'."); 
						}
					}
				}
				else
				{ 
					if (ErrorOnMissingSubConfig)
					{
						// Achtung! Nicht processen!!
						Trace("Err 1: Try to find '" + tree + "'");
						throw new MelronoException(HelperMessageResource.Configuration_ErrGetSubFromTree_3, Name); 
					}
				}
			}
			else
			{ 
				// A path with one segment matches only this node's own name; a child's name alone
				// is not looked up.
				if (tree == Name)
				{
					cfg = this;
				}
				else
				{ 
					if (ErrorOnMissingSubConfig)
					{
                        LogInstance.Operation.Trace("GetConfigurationFromTree: Didn't find Config='{0}', Tree='{1}'.", Name, tree);
						throw new MelronoException(HelperMessageResource.Configuration_ErrGetSubFromTree_4, Name); 
					}
				}
			}
			return cfg;
		}

		/// <summary>
		/// 0 for a disposed node or one without a child list.
		/// </summary>
		public int SubConfigurationCount 
		{
			get
			{
				lock (this)
				{
					return !m_disposed && m_subConfigurations != null ? m_subConfigurations.Count : 0;
				}
			}
		}

		public string[] GetSubConfigurationNames()
		{
            // A disposed node returns null rather than an empty array, so callers must check;
            // GetItemNames behaves the same way.
            string[] names = null;
            lock (this) 
			{
                if (!m_disposed)
                {
                    names = m_subConfigurations.Select(cfg => cfg.Name).ToArray();
                }
			}
            return names;
		}

		public string[] GetItemNames()
        {
            string[] names = null;
			lock (this) 
			{
                if (!m_disposed)
                {
                    names = Items.Select(item => item.Name).ToArray();
                }
			}
            return names;
		}

		/// <summary>
		/// First child with exactly this name; null for a null or empty name or a disposed node. A
		/// found child without a parent gets this node as Parent.
		/// </summary>
		public Configuration GetSubConfigurationByName(string name)
        {
            return GetSubConfigurationByName(this, name);
        }

        private static Configuration GetSubConfigurationByName(Configuration cfg, string name)
        {
            Configuration subCfg = null;
            if (!String.IsNullOrEmpty(name) && cfg != null)
            {
                lock (cfg)
                {
                    if (cfg.m_disposed) { return null; }
                    subCfg = cfg.m_subConfigurations.FirstOrDefault(subCfg2 => (subCfg2.Name == name));
                }
                if (subCfg != null && subCfg.Parent == null)
                {
                    subCfg.Parent = cfg;
                }
            }

            return subCfg;
        }
		# endregion



        # region ConfigItem Functions

		/// <summary>
		/// Returns the ConfigItem with the specified name. 
		/// </summary>
		/// <param name="name">The name of the requested ConfigItem.</param>
		public ConfigItem GetItemByName(string name, bool errorOnMissingItem)
		{
            // Looks the item up through the collection's name indexer under the lock; a null or
            // empty name gives null. A disposed node returns null before the strict check, so it
            // never throws here.
            ConfigItem item = null;
            lock (this)
			{
				if (m_disposed) { return null; }
                if (name != null && name.Length > 0)
                {
                    item = this[name];
                }
			}

            if (errorOnMissingItem && item == null)
            {
                throw new MelronoException(HelperMessageResource.Configuration_ErrGetItemByName, "Configuration: '" + (Name != null ? Name : "noname") + ", Item='" + (name != null ? name : "noname") + "'.");
            }

            return item;
		}


        /// <summary>
        /// Renames in place; the new name is not checked against the other items' names.
        /// </summary>
        public void ReplaceItemName(string oldName, string newName, bool errorOnMissingItem)
        {
            ConfigItem item = GetItemByName(oldName, errorOnMissingItem);
            if (item != null)
            {
                item.Name = newName;
            }
        }
        

		/// <summary>
		/// The item must exist and be cfgSelect, else this throws. The choices are replaced by
		/// selectableItems, and the selection becomes newSelectedValue or, when that is null or
		/// empty, the item's current text.
		/// </summary>
		public ConfigItem UpdateSelectableList(string name, IReadOnlyList<string> selectableItems, string newSelectedValue = null) 
        {
			ConfigItem item = GetItemByName(name, true);
			if (item.Type == ConfigItem.CfgItemType.cfgSelect)
			{
				CfgType_Select cfgType = new CfgType_Select(selectableItems);
				cfgType.SelectValue(!string.IsNullOrEmpty(newSelectedValue) ? newSelectedValue : item.ValueAsString, true);
				item.Value = cfgType;
			}
			else
			{
				throw new MelronoException(String.Format("UpdateSelectableList called with item '{0}' of bad type.", name));
			}
            return item;
		}
        # endregion


        /// <summary>
        /// Recursively collects all ConfigItems within this configuration AND all subconfigurations.
        /// </summary>
        /// <returns>A list with all ConfigItems within this configuration.</returns>
        public IList<ConfigItem> GetItemsRecursive(IList<ConfigItem> retItems = null)
        {
            // Depth first: this node's items, then each child's in order, all appended to the same
            // retItems list as it is passed down. Disposed nodes add nothing.
            if (retItems == null)
            {
                retItems = new List<ConfigItem>();
            }

            lock (this)
            {
                if (!m_disposed)
                {
                    foreach (ConfigItem item in this)
                    {
                        retItems.Add(item);
                    }

                    foreach (Configuration subCfg in m_subConfigurations)
                    {
                        subCfg.GetItemsRecursive(retItems);
                    }
                }
            }

            return retItems;
        }

        #region Configuration File Functions
        /// <summary>
        /// Cheap check without XML parsing: lines are read until the first one containing
        /// "&lt;Configuration", and only that line is searched for Class="className". An attribute
        /// on a later line, single quotes or extra spaces give false, as does a file that cannot be
        /// opened.
        /// </summary>
        public static bool CheckConfigurationClass(string pathName, string className)
        {
            bool found = false;
            StreamReader file = AssemblyHelper.GetSaveStreamReader(pathName);

            if (file != null)
            {
                while (file.Peek() != -1)
                {
                    string line = file.ReadLine();
                    if (line.Contains("<Configuration"))
                    {
                        if (line.Contains(string.Format("Class=\"{0}\"", className)))
                        {
                            found = true;
                        }
                        break;
                        // no more checks possible
                    }
                }
                file.Close();
                file.Dispose();
            }

            return found;
        }

		/// <summary> The delegate to delcare an delegate function which will be called if a new object is created. </summary>
		public delegate void NewObjectDelegate(object newObj);


        /// <summary>
        /// Blocks the caller until LoadConfigurationAsync finishes, with no cancellation.
        /// </summary>
        public static Configuration LoadConfiguration(string fileName, bool recursive = true)
        {
            return LoadConfigurationAsync(fileName, CancellationToken.None, recursive).ConfigureAwait(false).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Picks the reader by lower-cased extension after checking that the file exists, else
        /// FileNotFoundException. XML types are handed to the file constructor on a worker thread
        /// with an empty class name, so no class check is made.
        /// </summary>
        public static async Task<Configuration> LoadConfigurationAsync(string fileName, CancellationToken token, bool recursive = true)
        {
            Configuration cfg = null;
            string ext = Path.GetExtension(fileName).ToLower();

            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException("Could not find the configuration file.", fileName);
            }

            switch (ext)
            {
                // XmlSerializer creates the node through the default constructor and fills it
                // through ReadXml.
                case FILE_EXT_SER: 
                {
                    using (System.IO.FileStream stream = new System.IO.FileStream(fileName, System.IO.FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        using (System.IO.StreamReader reader = new System.IO.StreamReader(stream, System.Text.Encoding.UTF8))
                        {
                            System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(Configuration));
                            cfg = (Configuration)ser.Deserialize(reader);
                        }
                    }
                } break;
                
                case FILE_EXT_STR:
                    using (System.IO.FileStream stream = new System.IO.FileStream(fileName, System.IO.FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        using (System.IO.StreamReader textReader = new System.IO.StreamReader(stream, System.Text.Encoding.UTF8))
                        {
                            // The default constructor is in fill mode, so FromString only sets the
                            // root's attributes and the values of items that already exist; no
                            // items or children are created on this path.
                            cfg = new Configuration();
                            cfg.FromString(textReader.ReadToEnd());
                        }
                    }
                    break;

                // The default label includes every unlisted extension; the file constructor throws
                // NotImplementedException for those.
                case FILE_EXT_CFG: case FILE_EXT_XML: case FILE_EXT_WTP: case ".ops" : case FILE_EXT_APPLICATION_SETTINGS : case ".cpgn": default:
                {
                    cfg = await Task.Run(() => new Configuration(fileName, string.Empty, recursive)).ConfigureAwait(false);
                    break;
                }


                case FILE_EXT_BIN: case FILE_EXT_BIN2:
                {
                    // The gzip data is first inflated completely into a pooled buffer; the parsing
                    // below then runs from memory on a worker thread.
                    using (MemoryStream bufferStream = Helper.MemoryStreamManager.Instance.GetStream(fileName))
                    {
                        using (Stream fs = AssemblyHelper.OpenFileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read, 65536, true))
                        {
                            using (GZipStream decompressor = new GZipStream(fs, CompressionMode.Decompress))
                            {
                                await decompressor.CopyToAsync(bufferStream, 81920, token).ConfigureAwait(false);
                            }
                        }

                        // Wrap result into stream which only reads until bufferStream.Length as we want to ignore any trailing previous data that is still in the buffer.
                        using (MemoryStream memoryStream = new MemoryStream(bufferStream.GetBuffer(), 0, (int)bufferStream.Length, writable: false))
                        {
                            // Cancellation is checked once before deserializing; the parse itself
                            // is not interrupted.
                            await Task.Run(() =>
                            {
                                token.ThrowIfCancellationRequested();

                                switch (ext)
                                {
                                    case FILE_EXT_BIN:
                                        // BinaryFormatter calls the SerializationInfo constructor,
                                        // which reads the .bin2 layout stored by GetObjectData.
                                        cfg = (Configuration)s_binFormatter.Deserialize(memoryStream);
                                        break;

                                    case FILE_EXT_BIN2:
                                        using (SerializationReader sReader = new SerializationReader(memoryStream))
                                        {
                                            cfg = new Configuration(sReader);
                                        }
                                        break;
                                }
                            }).ConfigureAwait(false);
                        }
                    }

                    break;
                }
            }

            return cfg;
        }

        /// <summary>
        /// Resolves m_fileName against the parent's directory, loads the XML with retries, fills
        /// this node according to its mode and then drops the DOM. Any failure is wrapped in one
        /// exception naming FileName; with ignoreErrors it is only logged and the node keeps
        /// whatever was filled before the failure.
        /// </summary>
        public void ReadConfigurationFile(bool recursive = true, bool ignoreErrors = false)
		{
			if (m_disposed) { return; }

			try
			{
                LogInstance.Operation.Trace("XML: ReadConfigurationFile        '{0}'.", m_fileName);
				// A relative name with no parent resolves against the current directory.
				string absoluteFileName = GetAbsoluteFileName(m_fileName, Parent);

				XmlNode root = ReadXMLFile(absoluteFileName);
				FillConfigurationItemsWithData(root, recursive);

				// Speicher wieder freigeben
				XmlDocument doc = root.OwnerDocument;
				root.RemoveAll();
				root = null;
				doc.RemoveAll();
				doc = null;

                LogInstance.Operation.Trace("XML: ReadConfigurationFile (done) '{0}'.", m_fileName);
			}
			catch (Exception exc)
			{
				if (ignoreErrors)
				{
					LogInstance.Operation.Error(exc);
                    LogInstance.Operation.Error(string.Format("Error reading configuration file '{0}': '{1}'. But ignore the error.", this.FileName, exc.ToString()));
				}
				else
				{
					throw new MelronoException(string.Format("Error reading configuration file '{0}'", this.FileName), exc);
				}
			}
		}

		/// <summary>
		/// Saves this node and every descendant that has its own file.
		/// </summary>
		public void SaveConfiguration()
		{
			SaveConfiguration(true);
		}

		public void SaveConfiguration(bool recursive)
		{
			Internal_SaveConfiguration(recursive, true);
		}

		/// <summary>
		/// Only this node's own file is written: recursion still runs, but no child with its own
		/// file is saved.
		/// </summary>
		public void SaveConfigurationWithoutReferencedFiles()
		{
			Internal_SaveConfiguration(true, false);
		}

        /// <summary>
        /// Internal method that all Save*Configuration*()-methods call.
        /// </summary>
		private void Internal_SaveConfiguration(bool recursive, bool saveReferencedFiles)
		{
			// IO errors other than disk full are retried: 15 attempts with a one-second pause
			// after each failure except the last, i.e. about 14 seconds before giving up.
			int retryCount = 15;
			bool success = false;
			if (m_disposed) { return; }
			string ext = Path.GetExtension(m_fileName).ToLower();

			// Used only by the binary, .ser and .str branches; the XML branch resolves its own
			// path through GetAbsoluteFileName.
			string saveFileName = m_fileName;
			if (PathHelper.IsPathRelative(saveFileName))
			{
				Configuration parent = Parent;
				if (parent != null)
				{
					// A relative name with a parent becomes the parent's ConfigPath plus "\" plus
					// the name; without a parent it stays relative to the current directory.
					saveFileName = parent.ConfigPath + "\\" + m_fileName;
				}
			}

			while (!success && retryCount > 0)
			{
				try
				{
					switch (ext)
					{
						// .cfg and every other unlisted extension fall into default and are
						// written as XML.
						case FILE_EXT_XML: case FILE_EXT_WTP: case ".ops" : case FILE_EXT_APPLICATION_SETTINGS : default:
							SaveXMLConfiguration(true, recursive, saveReferencedFiles);
							break;

						case FILE_EXT_BIN:
						{
							using (FileStream outFile = new FileStream(saveFileName, FileMode.Create))
							{
								using (GZipStream compressor = new GZipStream(outFile, CompressionMode.Compress))
								{
									// Goes through GetObjectData, so a .bin file holds the .bin2
									// layout wrapped in BinaryFormatter data.
									s_binFormatter.Serialize(compressor, this);
									compressor.Close();
								}
								outFile.Close();
							}
						} break;

						case FILE_EXT_BIN2:
						{
							using (FileStream outFile = new FileStream(saveFileName, FileMode.Create))
							{
								using (GZipStream compressor = new GZipStream(outFile, CompressionMode.Compress))
								{
									// The writer wraps the gzip stream, which the outer usings
									// close after WriteToStream has finished.
									SerializationWriter sWriter = SerializationWriter.GetWriter(compressor, true);
									this.WriteToStream(sWriter);
									compressor.Close();
								}
								outFile.Close();
							}
						} break;

						case FILE_EXT_SER:
						{
							using (FileStream stream = new FileStream(saveFileName, FileMode.Create))
							{
								using (StreamWriter writer = new StreamWriter(stream, System.Text.Encoding.UTF8))
								{
									XmlSerializer xmlS = new XmlSerializer(typeof(Configuration));
									xmlS.Serialize(writer, this);
								}
							}
						} break;

						case FILE_EXT_STR:
						{
							using (FileStream stream = new FileStream(saveFileName, FileMode.Create))
							{
								using (StreamWriter textWriter = new StreamWriter(stream, System.Text.Encoding.UTF8))
								{
									textWriter.Write(this.GetAsString());
								}
							}
						} break;
					}

					// Reached only when the chosen branch completed; exceptions other than
					// IOException leave the loop at once without retry.
					success = true;
				}
				catch (System.IO.IOException e)
				{
					// 39 HERROR_HANDLE_DISK_FULL: The disk is full.
					// 112 ERROR_DISK_FULL: There is not enough space on the disk.
					if (((e.HResult & 0xffff) == 39) || ((e.HResult & 0xffff) == 112))
					{
						// No retry.
						throw new MelronoDiskFullException(saveFileName);
					}
					else
					{
						retryCount--;
						if (retryCount > 0)
						{
							LogInstance.Operation.Error(e);
							string message = string.Format("Saving '{0}' failed. But we can retry. Msg={1}", saveFileName, e.Message);
							LogInstance.Operation.Trace(message);
							Thread.Sleep(1000);
						}
						else
						{
							string message = string.Format("Saving '{0}' failed. No retry left. Msg={1}", saveFileName, e.Message);
							throw new MelronoException(message, e);
						}
					}
				}
			}
		}

		/// <summary>
		/// Sets the field directly, so no PropertyChanged is raised for FileName, then saves
		/// recursively.
		/// </summary>
		public void SaveConfiguration(string fileName, bool recursive = true)
		{
            if (m_disposed) { return; }
            this.m_fileName = fileName;
			this.SaveConfiguration(recursive);
		}

		/// <summary>
		/// With saveRoot set, this node's document is written to its file. Children with their own
		/// file are saved to it when saveReferencedFiles is set; all other children are visited
		/// with saveRoot false, because their content is already inside this document, so only
		/// their descendants with own files get written.
		/// </summary>
		private void SaveXMLConfiguration(bool saveRoot, bool recursive, bool saveReferencedFiles)
		{
            if (m_disposed) { return; }
            if (saveRoot)
			{
				string absoluteFileName = GetAbsoluteFileName(m_fileName, Parent);

                XmlDocument doc = GetAsXML_Document(true);

				if ((absoluteFileName != null) && (doc != null))
				{
					// An empty m_fileName throws here even though the resolved name is not empty,
					// as it would resolve to a directory.
					if ((absoluteFileName.Length > 0) && (m_fileName.Length > 0))
					{
						XmlWriterSettings settings = new XmlWriterSettings();
						settings.Indent = true;
						settings.CloseOutput = true;

                        LogInstance.Operation.Trace("XML: SaveConfiguration '{0}'.", absoluteFileName);
						using (FileStream outFile = new FileStream(absoluteFileName, FileMode.Create, FileAccess.Write, FileShare.None))
						{
							XmlWriter writer = XmlWriter.Create(outFile, settings);
							doc.Save(writer);
							writer.Flush();
							writer.Close();
							outFile.Close();
						}
                        LogInstance.Operation.Trace("XML: SaveConfiguration (done) '{0}'.", absoluteFileName);
					}
					else
					{
						throw new MelronoException(HelperMessageResource.Configuration_ErrSaveConfigEmptyFilename, Name);
					}
				}
				else
				{
					throw new MelronoException(HelperMessageResource.Configuration_ErrSaveConfigFilename, Name);
				}

				doc.RemoveAll();
				doc = null;
			}

			if (recursive)
			{
				foreach (Configuration cfg in m_subConfigurations)
				{
					// Both operands are evaluated with &, which gives the same result as && here.
					if ((cfg.m_fileName.Length > 0) & saveReferencedFiles)
					{
						cfg.SaveXMLConfiguration(true, recursive, saveReferencedFiles);
					}
					else
					{
						cfg.SaveXMLConfiguration(false, recursive, saveReferencedFiles);
					}
				}
			}
		}

		/// <summary>
		/// Builds the XML for this node and its embedded subtree; children with their own file
		/// appear only as reference elements carrying a FileName attribute.
		/// </summary>
		public XmlDocument GetAsXML_Document(bool withHeader = true)
		{
			XmlDocument node = new XmlDocument();

			if (withHeader)
			{
                // Ohne ISO-8859-1 liegen die Umlaute nicht gut lesbar (oder ueberhaupt nicht) vor
			    XmlDeclaration xmldecl = node.CreateXmlDeclaration("1.0", null, null);
	            // The declaration only names the encoding; how the bytes are encoded is decided by
	            // the writer that saves the document.
	            xmldecl.Encoding = "ISO-8859-1";
			    node.AppendChild(xmldecl);
			}

			AddAs_XML_Node(node, null, true, true);
			return node;
		}

        /// <summary>
        /// Same content as in the file, indented, as a fragment without XML declaration.
        /// </summary>
        public string GetAsString()
        {
            XmlDocument doc = GetAsXML_Document(false);
            XmlElement node = doc.DocumentElement;

            using (StringWriter writer = new StringWriter())
            {
                using (XmlWriter xWriter = XmlWriter.Create(writer, new XmlWriterSettings()
                    {
                        Encoding = System.Text.Encoding.UTF8,
                        Indent = true, 
                        OmitXmlDeclaration = true, 
                        ConformanceLevel = ConformanceLevel.Fragment, 
                        WriteEndDocumentOnClose = false
                    }))
                {
                    node.WriteTo(xWriter);
                }
                node.RemoveAll();
                node = null;
                doc.RemoveAll();
                doc = null;

                return writer.ToString();
            }
        }

        /// <summary>
		/// Liefert den Pfad mit blanken Pfadnamen.
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="parent"></param>
		/// <returns></returns>
		public static string GetAbsoluteFileName(string fileName, Configuration parent)
		{
			// Rooted names are returned as they are. Relative names are joined with "\" to the
			// directory of the parent's resolved file, recursing up the Parent chain. Example:
			// root C:\cfg\Main.cfg and child file "Sub\A.cfg" give C:\cfg\Sub\A.cfg. An empty name
			// yields the parent's directory followed by a backslash, which AddAs_XML_Node relies
			// on.
			string absoluteFileName = PathHelper.ExpandEnvironmentVariables(fileName, false);

			if (!Path.IsPathRooted(absoluteFileName ))
			{
                string absParentFileName, absParentPath;
                if (parent != null && !parent.m_disposed)
				{
				    // Only a node that is its own Parent takes the else branch, which also stops
				    // the recursion; its directory is empty, so the result is "\" plus the name.
				    if (parent != parent.Parent)
                    {
                        absParentFileName = GetAbsoluteFileName(parent.m_fileName, parent.Parent);
                            
                        absParentPath = Path.GetDirectoryName(absParentFileName);
                    }
                    else 
                    {
                        // Case: parent is root element
                        absParentFileName = "";
                        absParentPath = "";
                    }
				}
				else
				{
					// Without a parent the current directory itself serves as the base, with no
					// GetDirectoryName applied.
					absParentFileName = System.Environment.CurrentDirectory;
					absParentPath = absParentFileName;
				}

				// TrimEnd avoids a doubled separator when the base ends with one, e.g. "C:\" plus
				// "a.cfg" gives "C:\a.cfg".
				absoluteFileName = absParentPath.TrimEnd(StringHelper.PathSeparators) + "\\" + absoluteFileName;
			}

			return absoluteFileName;
		}

        /// <summary>
        /// Up to 5 attempts 200 ms apart for IOException; the last failure is rethrown, other
        /// exceptions pass at once. An empty name throws. The returned element keeps the document
        /// reachable through OwnerDocument.
        /// </summary>
        private static XmlNode ReadXMLFile(string fileName)
		{
			bool loaded = false;
			XmlNode root = null;
			XmlDocument doc = new XmlDocument();

			int tryCount = 5;
			if (fileName.Length > 0)
			{
				while (tryCount > 0)
				{
					try
					{
						using (Stream xmlFileStream = AssemblyHelper.OpenFileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, false))
						{
							XmlReaderSettings settings = new XmlReaderSettings();
							settings.CloseInput = true;

							XmlReader reader = XmlReader.Create(xmlFileStream, settings);
	                        doc.Load(reader);
							xmlFileStream.Close();
                            LogInstance.Operation.Trace("FileStream '{0}' closed.", fileName);
						}
					}
					catch (System.IO.IOException e)
					{
						tryCount--;
						if (tryCount > 0)
						{
							LogInstance.Operation.Trace("ReadXMLFile '{0}' failed. But we can retry. Msg={1}", fileName, e.Message);
							Thread.Sleep(200);
						}
						else
						{
							throw; //- No more retry left we have to throw the exception!
						}

						continue;
					}
					break;
				}

				loaded = true;

				if (loaded)
				{ 
					root = doc.DocumentElement; 
				}
			}
			else
			{
				throw new MelronoException(HelperMessageResource.Configuration_ErrConfigFileNameEmpty, fileName);
			}
			doc = null;

			return root;
		}
		
		/// <summary>
		/// Name is required and a missing Name attribute throws; Class, Version, Description and
		/// FileName default to "".
		/// </summary>
		protected void GetCfgNameClassDescriptionFromNode(XmlNode xmlNode, out string name, out string descript, out string className, out string version, out string fileName)
		{
			name = "";
			descript = "";
			className = "";
            version = "";
			fileName = "";

			if (xmlNode.Attributes["Name"] != null)
			{
				name = xmlNode.Attributes["Name"].Value;

				if (xmlNode.Attributes["Class"] != null)
				{ 
					className = xmlNode.Attributes["Class"].Value; 
				}

                if (xmlNode.Attributes[CFG_ITEM_VERSION] != null)
                {
                    version = xmlNode.Attributes[CFG_ITEM_VERSION].Value;
                }

                if (xmlNode.Attributes["Description"] != null)
                {
                    descript = xmlNode.Attributes["Description"].Value; 
                }
                else
                {
                    descript = "";
                }

				if (xmlNode.Attributes["FileName"] != null)
				{ 
					fileName = xmlNode.Attributes["FileName"].Value; 
				}
			}
			else
			{
				throw new MelronoException(HelperMessageResource.Configuration_ErrName);
			}
		}

        # region XML File Functions
		/// <summary>
		/// Dispatches on the read mode; a null node always throws.
		/// </summary>
		private void FillConfigurationItemsWithData(XmlNode node, bool recursive)
		{
			if (m_disposed) { return; }
            if (node != null)
            {
                if (m_buildTreeFromFile)
                {
                    CreateConfigurationFromTree(node, recursive);
                }
                else
                {
                    // This catch is necessary to get additional Information about
                    // Structure of the configfile.
                    // E.g that there are e.g. 13 carrierstacks which 
                    // is important for tracing failures in the configfile.
                    try
                    {
                        // Errors are wrapped twice so the message carries this node's name and
                        // file.
                        SetConfigurationFromXML(node);
                    }
                    catch (MelronoException SE)
                    {
                        string config = Name + "\r\nFile: " + this.m_fileName;
                        MelronoException inner = new MelronoException(config, SE);

                        throw new MelronoException(HelperMessageResource.Configuration_ErrReadConfigFile, inner);
                    }

                    // Second pass over the children: those with their own file are re-read from it
                    // when recursive; embedded ones are filled again from the same-named child
                    // element, and a missing element throws only when the child is required.
                    foreach (Configuration subCfg in m_subConfigurations)
                    {
                        if (subCfg.m_fileName.Length > 0)
                        {
                            if (recursive)
                            {
                                subCfg.ReadConfigurationFile(true, false);
                            }
                        }
                        else
                        {
                            XmlNode subNode = node.SelectSingleNode("child::Configuration[@Name='" + subCfg.Name + "']");
                            if (subNode != null)
                            {
                                subCfg.FillConfigurationItemsWithData(subNode, recursive);
                            }
                            else if (subCfg.m_requiredPermanent)
                            {
                                throw new MelronoException(HelperMessageResource.Configuration_ErrSubNodeNotFound, Name + " [" + subCfg.Name + "]");
                            }
                        }
                    }
                }
            }
            else
            {
                throw new MelronoException(HelperMessageResource.Configuration_ErrFillNoData, Name);
            }
		}

		/// <summary>
		/// Tree mode for one element: this node's attributes first, then child nodes in document
		/// order. XmlDocument drops whitespace by default, so only elements and comments are
		/// normally met here.
		/// </summary>
		private void CreateConfigurationFromTree(XmlNode root, bool recursive)
		{
            if (m_disposed) { return; }
			Configuration actCfg = null;
			XmlNode node = root.FirstChild;
			string name; string descript; string className; string version; string fileName;

			GetCfgNameClassDescriptionFromNode(root, out name, out descript, out className, out version,out fileName);
			Name = name; 
			ClassName = className;
            Version = version; 
			Description = descript;

			// A FileName set earlier, e.g. the absolute path from the file constructor, is kept;
			// the element's FileName attribute is used only when none is set.
			if (FileName.Length == 0)
			{ 
				FileName = fileName; 
			}

			try
			{
				while (node != null)
				{
					if (node.Name == "Configuration")
					{
						// Comments gathered since the previous element are attached to the new
						// child. The child is built from this element even when it was loaded from
						// its own file, so the referencing element's attributes overwrite those
						// from that file.
						actCfg = CreateSubConfigFromNode(node, recursive);
						if (actCfg != null)
						{
							actCfg.m_xmlCommentLines.Clear();
							foreach (string comment in m_collectCommentLines)
							{
								actCfg.m_xmlCommentLines.Add(comment);
							}
							actCfg.CreateConfigurationFromTree(node, recursive);
						}
						else
						{
							throw new MelronoException(HelperMessageResource.Configuration_ErrCreateTree_Failed, Name);
						}

						// Collected comments are consumed by this child and do not carry over to
						// the next one.
						m_collectCommentLines.Clear();
					}
					else
					{
						if (node.Name == "CfgItem")
						{
							CreateConfigItemFromNode(node);
							m_collectCommentLines.Clear();
						}
						else
						{
							if (node.Name == "#comment")
							{
								// Comments in front of a CfgItem are collected too, but are
								// dropped once the item is read.
								m_collectCommentLines.Add(node.InnerText);
							}
							else
							{
                                // For debugging
                                LogInstance.Operation.Warn("Reading Configuration: Unexpected child: '{0}'", node.Name);
							}
						}
					}
					node = node.NextSibling;
				}

				// Comments after the last child element are appended to the last child created,
				// after its own comments.
				if (actCfg != null)
				{ 
					foreach (string comment in m_collectCommentLines)
					{ 
						actCfg.m_xmlCommentLines.Add(comment); 
					}

					m_collectCommentLines.Clear();
				}
			}
			catch (Exception e)
			{
				// Each nesting level wraps again, so a deep failure carries the chain of node
				// names.
				throw new MelronoException("Create of node '" + Name + "' failed.", e);
			}
		}

		/// <summary>
		/// Creates a child from an element and adds it without name check or event; a disposed node
		/// returns null, which the caller turns into an exception.
		/// </summary>
		protected Configuration CreateSubConfigFromNode(XmlNode xmlNode, bool recursive)
		{
            if (m_disposed) { return null; }
			Configuration subCfg;
			string name; string descript; string className; string version; string fileName;

			GetCfgNameClassDescriptionFromNode(xmlNode, out name, out descript, out className, out version, out fileName);
			// A relative FileName is resolved against this node's file, e.g. "Sub.cfg" under
			// C:\cfg\Main.cfg gives C:\cfg\Sub.cfg.
			string absoluteFileName = !string.IsNullOrEmpty(fileName) ? GetAbsoluteFileName(fileName, this) : String.Empty;


			// Only in tree mode with recursive loading does a FileName pull in the other file;
			// that file must exist or this throws.
			if (m_buildTreeFromFile & recursive && !string.IsNullOrEmpty(absoluteFileName))
			{
				if (File.Exists(absoluteFileName))
				{
					subCfg = LoadConfiguration(absoluteFileName);
				}
				else
				{
					string message = "File: " + absoluteFileName + " does not exist.";
					LogInstance.Operation.Error(message);
					throw new MelronoException(message);
				}
			}
			else
			{
                // Otherwise the child is created empty, keeps the file name and inherits this
                // node's mode and required flag.
                subCfg = new Configuration(name, className, version, descript, fileName, m_buildTreeFromFile, m_requiredPermanent);
			}

			AddSubConfigurationInt(subCfg, false, false);

			return subCfg;
		}

		protected void CreateConfigItemFromNode(XmlNode xmlItem)
		{
            if (m_disposed) { return; }
            ConfigItem item;

            if (xmlItem.Name == "CfgItem")
            {
                string name = StringHelper.XMLGetAttribute(xmlItem, "Name", Name, true);
                string value = StringHelper.XMLGetAttribute(xmlItem, "Value", Name, true);
                string type = StringHelper.XMLGetAttribute(xmlItem, "Type", Name, true);
                string physUnit = StringHelper.XMLGetAttribute(xmlItem, "PhysicalUnit", Name, false);
                string minVal = StringHelper.XMLGetAttribute(xmlItem, "Min", Name, false);
                string maxVal = StringHelper.XMLGetAttribute(xmlItem, "Max", Name, false);
                string format = StringHelper.XMLGetAttribute(xmlItem, DATA_COLUMN_FORMAT_STRING, Name, false);
                string descript = null;
                try
                {
                    descript = StringHelper.XMLGetAttribute(xmlItem, "Description", Name, false);
                }
                catch (Exception)
                {
                    LogInstance.Operation.Warn("Description of '{0}' can't be read from configuration file.", name);
                }
                ConfigItem.CfgItemType cItemType = ConfigItem.GetTypeFromString(type);

                // An existing item keeps its type; the XML Type still decides below whether the
                // select branch or the normal value path is taken.
                item = GetItemByName(name, false);
                if (item == null)
                {
                    ConfigItem.CfgPhysUnit pUnit = ConfigItem.PhysUnitFromString(physUnit);

                    // If ItemCheck will be defined later ..
                    item = NewItem(name, cItemType, descript, pUnit, null, format);
                }
                else
                {
                    // For an existing item the description is filled only when empty, while Format
                    // is always replaced, possibly by null.
                    if (item.Description.Length == 0)
                    {
                        item.Description = descript;
                    }
                    item.Format = format;
                }

                // A select item read from XML knows only its own value as choice;
                // UpdateSelectableList supplies the full list later.
                if (cItemType == ConfigItem.CfgItemType.cfgSelect)
                {
                    List<string> sel = new List<string>();
                    sel.Add(value);
                    CfgType_Select selItem = new CfgType_Select(sel);
                    selItem.SelectValue(value, true);
                    item.Value = selItem;
                }
                else
                {
                    // Min and Max are passed on as read, possibly null.
                    item.SetValueFromXmlNode(xmlItem);
                    item.UpdateItemCheck(minVal, maxVal);
                }
            }

		}

		/// <summary>
		/// Fill mode for one element: Name is taken whenever present; Description, Class and
		/// Version only when non-empty. Class and Version go straight into the fields, so no change
		/// events are raised for them.
		/// </summary>
		private void SetConfigurationFromXML(XmlNode root)
		{
            if (m_disposed) { return; }
            // Comments in front of this element replace the node's comment lines.
            GetComment(root);
			if (root.Attributes["Name"] != null )
			{
				string name = root.Attributes["Name"].Value;
				Name = name;
			}

			if (root.Attributes["Description"] != null )
			{
				string desc = root.Attributes["Description"].Value;
				if (desc.Length > 0)
				{
					Description = desc;
				}
			}

			if (root.Attributes["Class"] != null)
			{
				string cls = root.Attributes["Class"].Value;
				if (cls.Length > 0)
				{
					m_className = cls;
				}
			}

            if (root.Attributes[CFG_ITEM_VERSION] != null)
            {
                string version = root.Attributes[CFG_ITEM_VERSION].Value;
                if (version.Length > 0)
                {
                    m_version = version;
                }
            }


			#region Setze alle eigenen Parameter
			lock (this)
			{
                // Items are matched by Name among direct CfgItem children; a missing one throws
                // only for a required node, and CfgItems this node lacks are ignored.
                foreach (ConfigItem item in this)
                {
                    string node = "child::CfgItem[@Name='" + item.Name + "']";
                    XmlNode itemNode = root.SelectSingleNode(node);
                    if (itemNode != null)
                    {
                        item.SetValueFromXmlNode(itemNode);
                    }
                    else if (m_requiredPermanent || item == null)
                    {
                        throw new MelronoException(HelperMessageResource.Configuration_ErrItemNotFound, Name + " [" + item.Name + "]");
                    }
                }

                // Children are matched the same way; a missing element throws only for a required
                // child without its own file, since a child with its own file is read from that
                // file instead.
                foreach (Configuration subCfg in m_subConfigurations)
                {
                    string node = "child::Configuration[@Name='" + subCfg.Name + "']";
                    XmlNode subNode = root.SelectSingleNode(node);
                    if (subNode != null)
                    {
                        subCfg.SetConfigurationFromXML(subNode);
                    }
                    else if (subCfg.m_requiredPermanent && subCfg.m_fileName.Length == 0)
                    {
                        throw new MelronoException(HelperMessageResource.Configuration_ErrSubCfgNotFound, Name + " [" + subCfg.Name + "]");
                    }
                }
			}

			#endregion
		}

		/// <summary>
		/// Collects the comments right before root. Example: &lt;!--a--&gt; &lt;!--b--&gt;
		/// &lt;Configuration&gt; gives ["a", "b"]; any other node in between ends the backwards
		/// walk.
		/// </summary>
		private void GetComment(XmlNode root)
		{
            if (m_disposed) { return; }
            if (root != null)
            {
                XmlNode node = root.PreviousSibling;
                XmlNode startComment = null;

                m_xmlCommentLines.Clear();

                // Goto first comment (or Whitspace)
                while (node != null)
                {
                    if (node.NodeType == XmlNodeType.Comment)
                    {
                        startComment = node;
                    }
                    if (node.NodeType == XmlNodeType.Whitespace || node.NodeType == XmlNodeType.Comment)
                    {
                        node = node.PreviousSibling;
                    }
                    else
                    {
                        node = null;
                    }
                }


                // The forward walk stops at the first node that is neither comment nor whitespace,
                // normally root itself.
                while (startComment != null)
                {
                    switch (startComment.NodeType)
                    {
                        case XmlNodeType.Comment:
                            {
                                m_xmlCommentLines.Add(startComment.InnerText);
                                startComment = startComment.NextSibling;
                            } break;

                        case XmlNodeType.Whitespace:
                            {
                                startComment = startComment.NextSibling;
                            } break;

                        default:
                            {
                                startComment = null;
                            } break;
                    }
                }
            }
		}

		/// <summary>
		/// Appends this node's comments and element under root, or the document when root is null.
		/// recursive false with addItems false writes a reference: attributes plus FileName only.
		/// </summary>
		protected void AddAs_XML_Node(XmlDocument doc, XmlNode root, bool recursive = true, bool addItems = true)
		{
            if (m_disposed) { return; }
            // Comment
			for (int l = 0; l < m_xmlCommentLines.Count; l++)
			{
				string comment = m_xmlCommentLines[l];
				XmlNode xComment = doc.CreateComment(comment);
				if (root == null)
				{ doc.AppendChild(xComment); }
				else
				{ root.AppendChild(xComment); }
			}

			// Name
			XmlNode node = doc.CreateElement("Configuration");
			// Name and Class are always written, even when empty; Version and Description only
			// when they have text.
			XmlAttribute nameAttr = doc.CreateAttribute("Name");
			nameAttr.Value = Name;
			node.Attributes.Append(nameAttr);

            // Class
			XmlAttribute classAttr = doc.CreateAttribute("Class");
			classAttr.Value = ClassName;
			node.Attributes.Append(classAttr);

			if (!String.IsNullOrEmpty(Version))
			{
				XmlAttribute versionAttr = doc.CreateAttribute(CFG_ITEM_VERSION);
				versionAttr.Value = Version;
				node.Attributes.Append(versionAttr);
			}

			// Descript
			if (Description.Length > 0)
			{
				XmlAttribute descriptionAttr = doc.CreateAttribute("Description");
				descriptionAttr.Value = Description;
				node.Attributes.Append(descriptionAttr);
			}

			// FileName is written only for reference elements; a path inside the parent's
			// directory is made relative. Example: parent dir C:\cfg gives absPath "C:\cfg\", and
			// "C:\cfg\Sub.cfg" becomes "Sub.cfg", compared case-insensitively; other paths stay as
			// they are.
			if (recursive == false && FileName.Length > 0)
			{
				XmlAttribute fileNameAttr = doc.CreateAttribute("FileName");
				string fileName = FileName;
				if (Parent != null)
				{
					string absPath = GetAbsoluteFileName("", Parent);
					if (absPath.Length > 0)
					{
						if (fileName.StartsWith(absPath, StringComparison.OrdinalIgnoreCase))
						{
							fileName = fileName.Substring(absPath.Length);
						}
					}
				}
				fileNameAttr.Value = fileName;
				node.Attributes.Append(fileNameAttr);
			}

			if (root == null)
			{ doc.AppendChild(node); }
			else
			{ root.AppendChild(node); }

			if (addItems)
			{
				lock (this)
				{
					foreach (ConfigItem item in this)
					{
						// Read-only items are never written.
						if (!item.IsReadOnly)
						{
							// A curve item's points are written as a nested Configuration element;
							// an item typed as curve whose value is not a curve throws.
							if (item.Type == ConfigItem.CfgItemType.cfgCurve)
							{
								ConfigItemValue_Curve curveVal = item.Value as ConfigItemValue_Curve;
								if (curveVal != null)
								{
									curveVal.PointsConfiguration.AddAs_XML_Node(doc, node, true, true);
								}
								else
								{
									throw new MelronoException(HelperMessageResource.Configuration_ErrBadItemValueCurve, Name);
								}
							}
							else
							{
								node.AppendChild(item.Get_XML_node(doc));
							}
						}
					}
				}
			}

			if (recursive)
			{
				lock (this)
				{
					foreach (Configuration subCfg in m_subConfigurations)
					{
						// A child with its own file is written only as a reference, while embedded
						// children carry their full content.
						bool addSubItems = subCfg.m_fileName.Length == 0;
						bool recurs = addSubItems;
						if (!subCfg.m_ignoreOnSave)
						{
                            subCfg.AddAs_XML_Node(doc, node, recurs, addSubItems);
						}
					}
				}
			}
		}
		# endregion

        # endregion Configuration File Functions
		# region TypeCollection Functions
		/// <summary>
		/// This method is for internal use only.
		/// </summary>
		/// <param name="item"></param>
		/// <param name="description"></param>
		/// 
		private void Add(ConfigItem item, string description)
		{
			// The description is set before the item enters the collection.
			item.Description = description;
			Add(item);
		}

		/// <summary>
		/// Membership by reference among direct children only; null or disposed gives false.
		/// </summary>
		public bool Contains(Configuration subCfg)
		{
            if (null != subCfg)
            {
                lock (this)
                {
                    if (m_disposed) { return false; }
                    return m_subConfigurations.Contains(subCfg);
                }
            }

            return false;
		}

		/// <summary>
		/// Dispatch on the runtime type: Configuration checks the children, ConfigItem and string
		/// the item collection; anything else gives false.
		/// </summary>
		public bool Contains(object obj)
		{
			if (obj is Configuration)
			{ return Contains(obj as Configuration); }
			else if (obj is ConfigItem)
			{ return base.Contains(obj as ConfigItem); }
			else
			{ return obj is string && base.Contains(obj as string); }
		}
		# endregion

        /// <summary>
        /// Shorthand with no physical unit, check or format.
        /// </summary>
        public ConfigItem NewItem(string name, ConfigItem.CfgItemType type, string description)
        {
            if (m_disposed) { return null; }
            return NewItem(name, type, description, ConfigItem.CfgPhysUnit.phys_null, null, null);
        }

        # region New Config Item Functions
		/// <summary>
		/// Works by name: an existing item is returned with gaps filled in, its type argument is
		/// ignored, and Format is always replaced. Description is filled only when empty, the unit
		/// only when none or undefined, and the check only when absent. Disposed gives null.
		/// </summary>
		public ConfigItem NewItem(string name, ConfigItem.CfgItemType type, string description, ConfigItem.CfgPhysUnit physUnit, ConfigItemCheck icheck, string format = null)
		{
			ConfigItem item =null;
			lock (this)
			{
                if (m_disposed) { return null; }
				item = this[name];
                if (item != null)
                {
                    if (item.Description.Length <= 0)
                    {
                        item.Description = description;
                    }

                    if ((item.PhysicalUnit == ConfigItem.CfgPhysUnit.phys_none) ||
                        (item.PhysicalUnit == ConfigItem.CfgPhysUnit.phys_undefined))
                    {
                        item.PhysicalUnit = physUnit;
                    }

                    // Save format and ItemCheck on any case
                    item.Format = format;

                    if (item.ItemCheck == null)
                    {
                        item.ItemCheck = icheck;
                    }
                }
                else
                {
                    // New names go to NewItemUnsafe while the lock is still held.
                    item = NewItemUnsafe(name, type, description, physUnit, icheck, format);
                }
			}
			return item;
		}

        /// <summary>
        /// Neither disposal nor duplicate names are checked here; NewItem does that under the lock.
        /// Some factories drop arguments: DateTime forces phys_null, IP phys_IP, Color phys_Color,
        /// Bitmap phys_none, and Unit, Select and the list types phys_null; Color, Bitmap, Unit,
        /// Select and lists also drop icheck and format, while curve, curve point and password drop
        /// format.
        /// </summary>
        public ConfigItem NewItemUnsafe(string name, ConfigItem.CfgItemType type, string description, ConfigItem.CfgPhysUnit physUnit, ConfigItemCheck icheck, string format = null)
        {
            ConfigItem item;

            switch (type)
            {
                case ConfigItem.CfgItemType.cfg_File:
                    item = NewItem_file(name, description, ConfigItem.CfgItemType.cfg_File, physUnit, icheck, format);
                    break;

                case ConfigItem.CfgItemType.cfg_ImageFile:
                    item = NewItem_file(name, description, ConfigItem.CfgItemType.cfg_ImageFile, physUnit, icheck, format);
                    break;

                case ConfigItem.CfgItemType.cfg_Path:
                    item = NewItem_path(name, description, physUnit, icheck, format);
                    break;

                case ConfigItem.CfgItemType.cfgBool:
                    item = NewItem_bool(name, description, physUnit, icheck, format);
                    break;

                case ConfigItem.CfgItemType.cfgColor:
                    item = NewItem_Color(name, description);
                    break;

                case ConfigItem.CfgItemType.cfgDouble:
                    item = NewItem_double(name, description, physUnit, icheck, format);
                    break;

                case ConfigItem.CfgItemType.cfgDateTime:
                    item = NewItem_DateTime(name, description, icheck, format);
                    break;

                case ConfigItem.CfgItemType.cfgFloat:
                    item = NewItem_float(name, description, physUnit, icheck, format);
                    break;

                case ConfigItem.CfgItemType.cfgInt:
                    item = NewItem_int(name, description, physUnit, icheck, format);
                    break;

                case ConfigItem.CfgItemType.cfgIP_Adress:
                    item = NewItem_IP(name, description, icheck, format);
                    break;

                case ConfigItem.CfgItemType.cfgSelect:
                    item = NewItem_Select(name, description);
                    break;

                case ConfigItem.CfgItemType.cfgString:
                    item = NewItem_string(name, description, physUnit, icheck, format);
                    break;

                case ConfigItem.CfgItemType.cfgUnit:
                    item = NewItem_Unit(name, description);
                    break;

                case ConfigItem.CfgItemType.cfgCurve:
                    item = NewItemCurve(name, description, physUnit, icheck);
                    break;

                case ConfigItem.CfgItemType.cfgCurvePoint:
                    item = NewItemCurvePoint(name, description, physUnit, icheck);
                    break;

                case ConfigItem.CfgItemType.cfgPassword:
                    item = NewItemPassword(name, description, physUnit, icheck);
                    break;

                case ConfigItem.CfgItemType.cfgRatio:
                    item = NewItemRatio(name, description, physUnit, icheck, format);
                    break;

                case ConfigItem.CfgItemType.cfgDoubleRange:
                    item = NewItemDoubleRange(name, description, physUnit, icheck, format);
                    break;

                case ConfigItem.CfgItemType.cfgIntRange:
                    item = NewItemIntRange(name, description, physUnit, icheck, format);
                    break;

                case ConfigItem.CfgItemType.cfgDoubleList:
                    item = NewItemList(type, name, description);
                    break;

                case ConfigItem.CfgItemType.cfgIntList:
                    item = NewItemList(type, name, description);
                    break;

                case ConfigItem.CfgItemType.cfgIgnoreResult:
                    item = NewItem_IgnoreResult(name, description, physUnit, icheck, format);
                    break;

                case ConfigItem.CfgItemType.cfgBitmap:
                    item = NewItem_Bitmap(name, description);
                    break;

                // Types without a case here throw, naming the item.
                default:
                    throw new MelronoException(HelperMessageResource.Configuration_ErrNewItem_Type, name);
            }
            return item;
        }



		/// <summary>
		/// Each factory below builds one item of its type and adds it with the description; a
		/// failing Add is rethrown with "node|item" in the message.
		/// </summary>
		private ConfigItem NewItem_bool(string name, string description, ConfigItem.CfgPhysUnit physUnit, ConfigItemCheck icheck, string format)
		{
            if (m_disposed) { return null; }
            ConfigItem item = new ConfigItem(ConfigItem.CfgItemType.cfgBool, name, physUnit, icheck, null, format);
			try
			{
				Add(item, description);
			}
			catch (Exception exc)
			{
				throw new MelronoException(HelperMessageResource.Configuration_ErrNewItem, Name + "|" + name, exc);
			}

			return item;
		}

		private ConfigItem NewItem_string(string name, string description, ConfigItem.CfgPhysUnit physUnit, ConfigItemCheck icheck, string format)
		{
            if (m_disposed) { return null; }
            ConfigItem item = new ConfigItem(ConfigItem.CfgItemType.cfgString, name, physUnit, icheck, null, format);
			try
			{
				Add(item, description);
			}
			catch (Exception exc)
			{
				throw new MelronoException(HelperMessageResource.Configuration_ErrNewItem, Name + "|" + name, exc);
			}

			return item;
		}

		private ConfigItem NewItem_int(string name, string description, ConfigItem.CfgPhysUnit physUnit, ConfigItemCheck icheck, string format)
		{
            if (m_disposed) { return null; }
            ConfigItem item = new ConfigItem(ConfigItem.CfgItemType.cfgInt, name, physUnit, icheck, null, format);
			try
			{
				Add(item, description);
			}
			catch (Exception exc)
			{
				throw new MelronoException(HelperMessageResource.Configuration_ErrNewItem, Name + "|" + name, exc);
			}

			return item;
		}

        private ConfigItem NewItem_file(string name, string description, ConfigItem.CfgItemType type, ConfigItem.CfgPhysUnit physUnit, ConfigItemCheck icheck, string format)
		{
            if (m_disposed) { return null; }
            // Shared by cfg_File and cfg_ImageFile; the type is passed through.
            ConfigItem item = new ConfigItem(type, name, physUnit, icheck, null, format);
			try
			{
				Add(item, description);
			}
			catch (Exception exc)
			{
				throw new MelronoException(HelperMessageResource.Configuration_ErrNewItem, Name + "|" + name, exc);
			}

			return item;
		}

		private ConfigItem NewItem_path(string name, string description, ConfigItem.CfgPhysUnit physUnit, ConfigItemCheck icheck, string format)
		{
            if (m_disposed) { return null; }
            ConfigItem item = new ConfigItem(ConfigItem.CfgItemType.cfg_Path, name, physUnit, icheck, null, format);
			try
			{
				Add(item, description);
			}
			catch (Exception exc)
			{
				throw new MelronoException(HelperMessageResource.Configuration_ErrNewItem, Name + "|" + name, exc);
			}

			return item;
		}

		private ConfigItem NewItem_float(string name, string description, ConfigItem.CfgPhysUnit physUnit, ConfigItemCheck icheck, string format)
		{
            if (m_disposed) { return null; }
            ConfigItem item = new ConfigItem(ConfigItem.CfgItemType.cfgFloat, name, physUnit, icheck, null, format);
			try
			{
				Add(item, description);
			}
			catch (Exception exc)
			{
				throw new MelronoException(HelperMessageResource.Configuration_ErrNewItem, Name + "|" + name, exc);
			}

			return item;
		}

		private ConfigItem NewItem_double(string name, string description, ConfigItem.CfgPhysUnit physUnit, ConfigItemCheck icheck, string format)
		{
            if (m_disposed) { return null; }
            ConfigItem item = new ConfigItem(ConfigItem.CfgItemType.cfgDouble, name, physUnit, icheck, null, format);
			try
			{
				Add(item, description);
			}
			catch (Exception exc)
			{
				throw new MelronoException(HelperMessageResource.Configuration_ErrNewItem, Name + "|" + name, exc);
			}

			return item;
		}

		private ConfigItem NewItem_DateTime(string name, string description, ConfigItemCheck icheck, string format)
		{
            if (m_disposed) { return null; }
            ConfigItem item = new ConfigItem(ConfigItem.CfgItemType.cfgDateTime, name, ConfigItem.CfgPhysUnit.phys_null, icheck, null, format);
			try
			{
				Add(item, description);
			}
			catch (Exception exc)
			{
				throw new MelronoException(HelperMessageResource.Configuration_ErrNewItem, Name + "|" + name, exc);
			}

			return item;
		}

		private ConfigItem NewItem_IP(string name, string description, ConfigItemCheck icheck, string format)
		{
            if (m_disposed) { return null; }
            ConfigItem item = new ConfigItem(ConfigItem.CfgItemType.cfgIP_Adress, name, ConfigItem.CfgPhysUnit.phys_IP, icheck, null, format);
			try
			{
				Add(item, description);
			}
			catch (Exception exc)
			{
				throw new MelronoException(HelperMessageResource.Configuration_ErrNewItem, Name + "|" + name, exc);
			}

			return item;
		}

		private ConfigItem NewItem_Color(string name, string description)
		{
            if (m_disposed) { return null; }
            ConfigItem item = new ConfigItem(ConfigItem.CfgItemType.cfgColor, name, ConfigItem.CfgPhysUnit.phys_Color, null, null, null);
			try
			{
				Add(item, description);
			}
			catch (Exception exc)
			{
				throw new MelronoException(HelperMessageResource.Configuration_ErrNewItem, Name + "|" + name, exc);
			}

			return item;
		}

		private ConfigItem NewItem_Bitmap(string name, string description)
		{
			if (m_disposed) { return null; }
			ConfigItem item = new ConfigItem(ConfigItem.CfgItemType.cfgBitmap, name, ConfigItem.CfgPhysUnit.phys_none, null, null, null);
			try
			{
				Add(item, description);
			}
			catch (Exception exc)
			{
				throw new MelronoException(HelperMessageResource.Configuration_ErrNewItem, Name + "|" + name, exc);
			}

			return item;
		}

		private ConfigItem NewItem_Unit(string name, string description)
		{
            if (m_disposed) { return null; }
            ConfigItem item = new ConfigItem(ConfigItem.CfgItemType.cfgUnit, name, ConfigItem.CfgPhysUnit.phys_null, null, null, null);
			try
			{
				Add(item, description);
			}
			catch (Exception exc)
			{
				throw new MelronoException(HelperMessageResource.Configuration_ErrNewItem, Name + "|" + name, exc);
			}

			return item;
		}

		private ConfigItem NewItem_Select(string name, string description)
		{
            if (m_disposed) { return null; }
            ConfigItem item = new ConfigItem(ConfigItem.CfgItemType.cfgSelect, name, ConfigItem.CfgPhysUnit.phys_null, null, null, null);
			try
			{
				Add(item, description);
			}
			catch (Exception exc)
			{
				throw new MelronoException(HelperMessageResource.Configuration_ErrNewItem, Name + "|" + name, exc);
			}

			return item;
		}

		private ConfigItem NewItemCurve(string name, string description, ConfigItem.CfgPhysUnit physUnit, ConfigItemCheck icheck)
		{
            if (m_disposed) { return null; }
            ConfigItem item = new ConfigItem(ConfigItem.CfgItemType.cfgCurve, name, physUnit, icheck, null, null);
			try
			{
				Add(item, description);
			}
			catch (Exception exc)
			{
				throw new MelronoException(HelperMessageResource.Configuration_ErrNewItem, Name + "|" + name, exc);
			}

			return item;
		}

		private ConfigItem NewItemCurvePoint(string name, string description, ConfigItem.CfgPhysUnit physUnit, ConfigItemCheck icheck)
		{
            if (m_disposed) { return null; }
            ConfigItem item = new ConfigItem(ConfigItem.CfgItemType.cfgCurvePoint, name, physUnit, icheck, null, null);
			try
			{
				Add(item, description);
			}
			catch (Exception exc)
			{
				throw new MelronoException(HelperMessageResource.Configuration_ErrNewItem, Name + "|" + name, exc);
			}

			return item;
		}

		private ConfigItem NewItemPassword(string name, string description, ConfigItem.CfgPhysUnit physUnit, ConfigItemCheck icheck)
		{
            if (m_disposed) { return null; }
            ConfigItem item = new ConfigItem(ConfigItem.CfgItemType.cfgPassword, name, physUnit, icheck, null, null);
			try
			{
				Add(item, description);
			}
			catch (Exception exc)
			{
				throw new MelronoException(HelperMessageResource.Configuration_ErrNewItem, Name + "|" + name, exc);
			}

			return item;
		}

		private ConfigItem NewItemRatio(string name, string description, ConfigItem.CfgPhysUnit physUnit, ConfigItemCheck icheck, string format)
		{
            if (m_disposed) { return null; }
            ConfigItem item = new ConfigItem(ConfigItem.CfgItemType.cfgRatio, name, physUnit, icheck, null, format);
			try
			{
				Add(item, description);
			}
			catch (Exception exc)
			{
				throw new MelronoException(HelperMessageResource.Configuration_ErrNewItem, Name + "|" + name, exc);
			}

			return item;
		}

		private ConfigItem NewItemDoubleRange(string name, string description, ConfigItem.CfgPhysUnit physUnit, ConfigItemCheck icheck, string format)
		{
            if (m_disposed) { return null; }
            ConfigItem item = new ConfigItem(ConfigItem.CfgItemType.cfgDoubleRange, name, physUnit, icheck, null, format);
			try
			{
				Add(item, description);
			}
			catch (Exception exc)
			{
				throw new MelronoException(HelperMessageResource.Configuration_ErrNewItem, Name + "|" + name, exc);
			}
			return item;
		}

		private ConfigItem NewItemIntRange(string name, string description, ConfigItem.CfgPhysUnit physUnit, ConfigItemCheck icheck, string format)
		{
            if (m_disposed) { return null; }
            ConfigItem item = new ConfigItem(ConfigItem.CfgItemType.cfgIntRange, name, physUnit, icheck, null, format);
			try
			{
				Add(item, description);
			}
			catch (Exception exc)
			{
				throw new MelronoException(HelperMessageResource.Configuration_ErrNewItem, Name + "|" + name, exc);
			}

			return item;
		}

		private ConfigItem NewItemList(ConfigItem.CfgItemType type, string name, string description)
		{
            if (m_disposed) { return null; }
            // Shared by cfgDoubleList and cfgIntList, with the type passed through.
            ConfigItem item = new ConfigItem(type, name, ConfigItem.CfgPhysUnit.phys_null, null, null, null);
			try
			{
				Add(item, description);
			}
			catch (Exception exc)
			{
				throw new MelronoException(HelperMessageResource.Configuration_ErrNewItem, Name + "|" + name, exc);
			}

			return item;
		}

		private ConfigItem NewItem_IgnoreResult(string name, string description, ConfigItem.CfgPhysUnit physUnit, ConfigItemCheck icheck, string format)
		{
            if (m_disposed) { return null; }
            ConfigItem item = new ConfigItem(ConfigItem.CfgItemType.cfgIgnoreResult, name, physUnit, icheck, null, format);
			try
			{
				Add(item, description);
			}
			catch (Exception exc)
			{
				throw new MelronoException(HelperMessageResource.Configuration_ErrNewItem, Name + "|" + name, exc);
			}

			return item;
		}
        # endregion New Config Item Functions

        /// <summary>
        /// Items are removed with RemoveAll(false) and children are detached without being
        /// disposed.
        /// </summary>
        public virtual void ClearAll()
        {
			RemoveAll(false);
			RemoveAllSubConfigurations(false);
        }

        /// <summary>
        /// Read-only; only constructors, ReadXml and the binary paths set the mode.
        /// </summary>
        public bool BuildTreeFromFile
        {
            get { return m_buildTreeFromFile; }
        }

		/// <summary>
		/// Example: "Station {My.Class}"; "" when disposed.
		/// </summary>
		public override string ToString() 
		{
            if (m_disposed) { return ""; }
            return this.Name + " {" + this.ClassName + "}";
		}

        /// <summary>
        /// Drops everything up to and including the first dot: "A.B.C" gives "B.C", a name without
        /// a dot stays unchanged.
        /// </summary>
        private static string StripNamespace(string name)
        {
            string str;
            if (name.Contains("."))
            {
                int index = name.IndexOf(".") + 1;
                str = name.Substring(index, name.Length - index);
            }
            else
            {
                str = name;
            }

            return str;
        }

        /// <summary>
        /// Erstellt Instanzobjekte wie in der Konfiguration beschrieben.
        /// </summary>
        public void CreateConfiguredObjects()
        {
            // Depth first: this node's object is created before its children's, and the children
            // come from a snapshot. Only tree mode with a non-empty ClassName creates anything;
            // the type must resolve, be non-abstract and implement IConfigurationObject, otherwise
            // it is only logged and the recursion still goes on.
            if (m_disposed) { return; }
			bool exec;
			object[] param = null;
			object newObject = null;

			//WICHTIG: Classname wird nur ausgewertet im BuildTreeFromFile
            if (m_buildTreeFromFile && ClassName.Length > 0)
			{
                LogInstance.Operation.Trace("Create instance '{0}' with Name '{1}'.", ClassName, Name);

				Type type = AssemblyHelper.GetTypeFromString(ClassName);
				if ((type != null) && !type.IsAbstract && (type.GetInterface(typeof(IConfigurationObject).FullName) != null))
				{
                    param = new object[] { this };
                    exec = true;
				}
				else
				{
                    LogInstance.Operation.Debug("Do not Create instance '{0}' with Name '{1}'.", ClassName, Name);
					exec = false;
				}

				if (exec)
				{
					try
					{
						// The constructor receives this node as its only argument; critical
						// exceptions pass unchanged, all others are wrapped with the class name.
						newObject = AssemblyHelper.NewObject(ClassName, param);
					}
					catch (MelronoCriticalException)
					{
						throw;
					}
					catch(Exception exc)
					{
						throw new MelronoException(HelperMessageResource.Configuration_ErrCreatingObject + " '" + ClassName + "' .", exc);
					}

					// A created object needs a parent node; a root node with an instantiable
					// class, or a null result, throws.
					if (Parent != null && newObject != null)
					{
						Configuration parent = Parent;

						// OnNewObject wird aufgerufen, falls die ConfigurationClass eins anlegt. Die Anwendung selber kann ueber das Interface sich dafuer registrieren
						if (parent.OnNewObject != null)
						{
							parent.OnNewObject(newObject);
						}

						// Application spezifischer Aufruf. Anwendung kann sich im ... anmelden
						if (OnNewObject != null)
						{
							OnNewObject(newObject);
						}
					}
					else
					{
						throw new MelronoException(HelperMessageResource.Configuration_ErrNoParent, ClassName);
					}
				}
			}

            // Each child runs the same rules, so a failure in one child stops the children after
            // it.
            foreach (Configuration sub in GetSubConfigurations())
            {
                sub.CreateConfiguredObjects();
            }
        }


        /// <summary>
        /// Looks only at direct children whose class is assignable to type. Each class needs a
        /// constructor taking a Configuration and must implement IConfigurableObject, otherwise
        /// this throws and earlier objects are lost. No OnNewObject handlers are called here.
        /// </summary>
        public static IEnumerable<IConfigurableObject> CreateConfiguredObjects(Configuration cfg, Type type)
        {            
            IList<Configuration> configs = cfg.GetSubConfigurationsByClass(type);
            var configObjects = new List<IConfigurableObject>(configs.Count);

            foreach (var config in configs)
            {
                var obj = AssemblyHelper.NewObject(config.ClassName, new object[] { config }) as IConfigurableObject;
                if (obj != null)
                {
                    configObjects.Add(obj);
                }
                else
                {
                    throw new MelronoException("Error creating " + config.ClassName + " item named " + config.Name);
                }
            }

            return configObjects;
        }

		/// <summary>
		/// Does nothing unless logging is enabled; the prefix grows by four spaces per level.
		/// </summary>
		public void Trace(string prefix)
		{
            if (Logging.AnyLoggingEnabled)
            {
			    if (m_disposed) { return; }
			    LogInstance.Operation.Trace("{0}+--- {1}, Class = '{2}'", prefix, Name, ClassName);

                lock (this)
                {
				    foreach (ConfigItem item in this)
				    {
					    LogInstance.Operation.Trace("{0}       +.. {1}", prefix, item);
				    }

				    foreach (Configuration subCfg in m_subConfigurations)
				    {
					    subCfg.Trace((prefix + "    "));
				    }
			    }
            }
		}

        /// <summary>
        /// base.Dispose runs first, then under the lock once only: children are removed and, when
        /// disposing, disposed if they point here; then the list and links are dropped and the flag
        /// is set. A second call only reaches base.Dispose again.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            lock (this)
            {
                if (!m_disposed)
                {
                    RemoveAllSubConfigurations(disposing);
                    this.m_subConfigurations = null;

                    m_parent = null;
                    OnNewObject = null;

                    m_disposed = true;
                }
            }
        }

		public void CopyItems(IEnumerable<ConfigItem> items)
		{
			AddCopy(items);
		}

		/// <summary>
		/// Each non-disposed node is deep-copied and then added with merge-by-name, so a copy whose
		/// name already exists is merged into that child.
		/// </summary>
		public void CopySubConfigurations(IEnumerable<Configuration> subConfigs)
		{
			if (m_disposed) { return; }

			if (subConfigs != null)
			{
				foreach (Configuration cfg in subConfigs)
				{
					if (!cfg.IsDisposed)
					{
						this.AddSubConfiguration(new Configuration(cfg));
					}
				}
			}
		}

		/// <summary>
		/// Items first, then children; a null source is ignored.
		/// </summary>
		public void CopyAll(Configuration source)
		{
			if (m_disposed) { return; }

			if (source != null)
			{
				CopyItems(source);
				CopySubConfigurations(source.m_subConfigurations);
			}
		}

		/// <summary>
		/// Read mode follows m_buildTreeFromFile. An empty string throws; XmlException passes
		/// unwrapped; other errors are wrapped with the whole input in the message.
		/// </summary>
		public void FromString(string configString)
		{
			if (m_disposed) { return; }

			try
			{
				XmlDocument doc = new XmlDocument();
				XmlNode root = null;

				if (configString.Length > 0)
				{
					doc.LoadXml(configString);
					root = doc.DocumentElement;
					FillConfigurationItemsWithData(root, true);
				}
				else
				{
					throw new MelronoException(HelperMessageResource.Configuration_ErrFillNoData);
				}

				// Speicher wieder freigeben
				root.RemoveAll();
				root = null;
				doc.RemoveAll();
				doc = null;
			}
			catch (XmlException) { throw; }
			catch (Exception e)
			{
				throw new MelronoException(string.Format("Error reading configuration from '{0}'", configString), e);
			}
		}

		/// <summary>
		/// A null doc throws ArgumentNullException, and a document without root element throws.
		/// </summary>
		public void FromXMLDoc(XmlDocument doc)
		{
			if (m_disposed) { return; }

			if (doc == null) throw new ArgumentNullException("doc");
			XmlElement root = doc.DocumentElement;
			if (root != null)
			{
				FillConfigurationItemsWithData(root, true);
			}
			else
			{
				throw new MelronoException(HelperMessageResource.Configuration_ErrFillNoData);
			}
		}

		/// <summary> The method that is called before the version update. </summary>
		public delegate void UpdateFileVersionHandler(Configuration cfg);


		/// <summary>
		/// Compares the file version with latest, part by part, and runs the update handler when
		/// the file is older. Returns true only when the handler ran; an older file without a
		/// handler is only logged and gives false.
		/// </summary>
		public bool CheckAndUpdateVersion(string latest, UpdateFileVersionHandler updateFileVersionHandler, bool saveNewVersion)
		{
			string myVer = null;
			string myFile = FileName;
			// The file name, or the node name when there is none, is used only in log and error
			// texts.
			if (myFile.Length == 0)
			{
				myFile = Name;
			}

            myVer = GetVersionInfo();

			int compare = 0;
			string[] latestIdStr = latest.Split(".".ToCharArray());
			string[] actualIdStr = myVer.Split(".".ToCharArray());

			if (actualIdStr.Length < 4)
			{
				if (actualIdStr.Length == latestIdStr.Length)
				{
					compare = 0;
				}
				else
				{ 
					compare = -1; 
				}
			}
			else
			{
				for (int i = 0; i < latestIdStr.Length; i++)
				{
					// A latest version with more parts than the file's throws instead of treating
					// the extra parts as zero.
					if (i >= actualIdStr.Length) throw new MelronoException("Version format of file '" + myFile + "' is not supported!");
					int latestDigit = Int32.Parse(latestIdStr[i]);
					int actualDigit = Int32.Parse(actualIdStr[i]);

					compare = actualDigit - latestDigit;
					if (compare != 0)
						break;
				}
			}

			if (compare < 0)
			{ 
				LogInstance.Operation.Trace("The file '" + myFile + "' has the old version '" + myVer + "' try to update now.");

				if (updateFileVersionHandler != null)
				{
					updateFileVersionHandler(this);
					// Doppelcheck nachdem der updatehandler aufgerufen wurde
					CheckAndUpdateVersion(latest, updateFileVersionHandler, false);
					// The recheck above runs without saving; the tree is then saved once,
					// recursively, when requested.
					if (saveNewVersion)
					{
						SaveConfiguration(true);
					}
					return true;
				}
			}
			else if (compare == 0)
			{ 
				LogInstance.Operation.Trace("The file  '" + myFile + "' has the right version '" + myVer + "'.");
			}
			else if (compare > 0)
			{
				// A file newer than latest throws rather than being loaded.
				throw new MelronoException("The file  '" + myFile + "' has version '" + myVer + "' and is newer than expected by this software. Please update the software");
			}

			return false;

		}

        /// <summary>
        /// The Version attribute first, then the text of a "Version" item, else "".
        /// </summary>
        public string GetVersionInfo()
        {
            string myVer = Version;

            if (String.IsNullOrEmpty(myVer))
            {
                ConfigItem verItem = GetItemByName(CFG_ITEM_VERSION, false);
                if (verItem != null)
                {
                    myVer = verItem.ValueAsString;
                }
                else
                {
                    myVer = String.Empty;
                }
            }

            return myVer;
        }

		/// <summary>
		/// A deep, detached copy made by the copy constructor; null when disposed.
		/// </summary>
		public object Clone()
		{
			if (m_disposed) { return null; }
			return new Configuration(this);
		}

        /// <summary>
        /// Enumerates the live child list. A disposed node returns null instead of an enumerator,
        /// so callers of this interface must check.
        /// </summary>
        IEnumerator<Configuration> IEnumerable<Configuration>.GetEnumerator()
        {
            if (m_disposed)
            {
                return null;
            }

            return this.m_subConfigurations.GetEnumerator();
        }
    }
}
