/*
 * Keeps a set of numeric and boolean settings as plain get/set properties over private fields that
 * start with fixed defaults, and persists the whole object to and from an XML file. Save writes
 * the object with an XmlSerializer built for its runtime type. Load reads a separate instance from
 * the file and passes it to the inherited Assign, so this object is filled in place instead of
 * being replaced. Each property carries localized name, description and category keys plus a type
 * converter, so it can be edited in a property grid. The class-level converter is an empty
 * subclass of NamedObjectConverter.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Drawing.Design;
using System.Xml.Serialization;
using System.IO;

namespace DraleDex.Well.Path.Approach
{
	/// <summary>
	/// Exposed to COM and described to designers through ApproachOptionsConverter. The public
	/// properties below implement IApproachOptions.
	/// </summary>
	[ComVisible(true)]
	[TypeConverter(typeof(ApproachOptionsConverter))]
	public class ApproachOptions : DraleDex.Basis.FDObject, IApproachOptions
	{
		#region IApproachOptions Members

		/// <summary>
		/// FileMode.Create creates the file or truncates an existing one before anything is
		/// written. If Serialize throws, the finally block still closes the stream, but the file is
		/// left truncated or partly written.
		/// </summary>
		public void Save(string fileName)
		{
			// The serializer is built from GetType() rather than the declared class, so a derived
			// instance is written with its own type's members. Load builds its serializer the same
			// way, so the files it reads match what Save wrote.
			XmlSerializer x = new XmlSerializer(this.GetType());
			Stream file = File.Open(fileName,FileMode.Create);
			try
			{
				x.Serialize(file,this);
			}
			finally
			{
				file.Close();
			}
		}

		/// <summary>
		/// FileMode.Open throws if the file does not exist, and this happens before any state is
		/// touched. A malformed or mismatched document makes Deserialize throw. The stream is still
		/// closed, and this instance keeps its previous values because Assign is never reached.
		/// </summary>
		public void Load(string fileName)
		{
			XmlSerializer x = new XmlSerializer(this.GetType());
			Stream file = File.Open(fileName,FileMode.Open);
			try
			{
				// Deserialize constructs a new object, so its field initializers run first. Any
				// setting missing from the file therefore comes back with its default value, not
				// with this instance's current one. The cast cannot fail for documents this
				// serializer accepts, because the serializer was built for this type or a subclass
				// of it.
				ApproachOptions so = (ApproachOptions)x.Deserialize(file);
				Assign (so);
			}
			finally
			{
				file.Close();
			}
		}

		/// <summary>
		/// The setter stores any value without a check. Nothing in this class keeps MinimalStep
		/// &lt;= Step &lt;= MaximalStep, although the defaults 1, 10 and 200 follow that order.
		/// </summary>
		[DraleDex.LocalizableAttributes.LocalizableDescription(typeof(AttributeValues),"ApproachOptions_step_Description")]
		[DraleDex.LocalizableAttributes.LocalizableDisplayName(typeof(AttributeValues),"ApproachOptions_step_DisplayName")]
		[DraleDex.LocalizableAttributes.LocalizableCategory(typeof(AttributeValues),"ApproachOptionsCategory")]
		[TypeConverter(typeof(DraleDex.LocalizableAttributes.FormattedFloatConverter))]
		public double Step { get { return _step; } set { _step = value; } }

		[TypeConverter(typeof(DraleDex.LocalizableAttributes.FormattedFloatConverter))]
		[DraleDex.LocalizableAttributes.LocalizableDisplayName(typeof(AttributeValues),"ApproachOptions_minimalSstep_DisplayName")]
		[DraleDex.LocalizableAttributes.LocalizableDescription(typeof(AttributeValues),"ApproachOptions_minimalSstep_Description")]
		[DraleDex.LocalizableAttributes.LocalizableCategory(typeof(AttributeValues),"ApproachOptionsCategory")]
		public double MinimalStep { get { return _minStep; } set { _minStep = value; } }

		[DraleDex.LocalizableAttributes.LocalizableDisplayName(typeof(AttributeValues),"ApproachOptions_maximalStep_DisplayName")]
		[TypeConverter(typeof(DraleDex.LocalizableAttributes.FormattedFloatConverter))]
		[DraleDex.LocalizableAttributes.LocalizableCategory(typeof(AttributeValues),"ApproachOptionsCategory")]
		[DraleDex.LocalizableAttributes.LocalizableDescription(typeof(AttributeValues),"ApproachOptions_maximalStep_Description")]
		public double MaximalStep { get { return _maxStep; } set { _maxStep = value; } }

		/// <summary>
		/// Shown through LocalizableBooleanConverter, so the grid displays localized text for true
		/// and false instead of the raw words. The double properties use FormattedFloatConverter.
		/// </summary>
		[DraleDex.LocalizableAttributes.LocalizableDisplayName(typeof(AttributeValues),"ApproachOptions_autoStep_DisplayName")]
		[DraleDex.LocalizableAttributes.LocalizableCategory(typeof(AttributeValues),"ApproachOptionsCategory")]
		[DraleDex.LocalizableAttributes.LocalizableDescription(typeof(AttributeValues),"ApproachOptions_autoStep_Description")]
		[TypeConverter(typeof(DraleDex.LocalizableAttributes.LocalizableBooleanConverter))]
		public bool AutoStep { get { return _autoStep; } set { _autoStep = value; } }

		/// <summary>
		/// Backed by _startDepth, which has no initializer, so a new instance starts at 0.
		/// </summary>
		[DraleDex.LocalizableAttributes.LocalizableDisplayName(typeof(AttributeValues),"ApproachOptions_startDepth_DisplayName")]
		[DraleDex.LocalizableAttributes.LocalizableCategory(typeof(AttributeValues),"ApproachOptionsCategory")]
		[DraleDex.LocalizableAttributes.LocalizableDescription(typeof(AttributeValues),"ApproachOptions_startDepth_Description")]
		[TypeConverter(typeof(DraleDex.LocalizableAttributes.FormattedFloatConverter))]
		public double StartDepth { get { return _startDepth; } set { _startDepth = value; } }

		[DraleDex.LocalizableAttributes.LocalizableDisplayName(typeof(AttributeValues),"ApproachOptions_useEllipsoid_DisplayName")]
		[DraleDex.LocalizableAttributes.LocalizableDescription(typeof(AttributeValues),"ApproachOptions_useEllipsoid_Description")]
		[DraleDex.LocalizableAttributes.LocalizableCategory(typeof(AttributeValues),"ApproachOptionsCategory")]
		[TypeConverter(typeof(DraleDex.LocalizableAttributes.LocalizableBooleanConverter))]
		public bool UseEllipsoid { get { return _useEllipsoid; } set { _useEllipsoid = value; } }

		[DraleDex.LocalizableAttributes.LocalizableDisplayName(typeof(AttributeValues),"ApproachOptions_searchRanges_DisplayName")]
		[DraleDex.LocalizableAttributes.LocalizableDescription(typeof(AttributeValues),"ApproachOptions_searchRanges_Description")]
		[DraleDex.LocalizableAttributes.LocalizableCategory(typeof(AttributeValues),"ApproachOptionsCategory")]
		[TypeConverter(typeof(DraleDex.LocalizableAttributes.LocalizableBooleanConverter))]
		public bool SearchRanges { get { return _searchRanges; } set { _searchRanges = value; } }

		[DraleDex.LocalizableAttributes.LocalizableDisplayName(typeof(AttributeValues),"ApproachOptions_searchCriticalRanges_DisplayName")]
		[DraleDex.LocalizableAttributes.LocalizableCategory(typeof(AttributeValues),"ApproachOptionsCategory")]
		[DraleDex.LocalizableAttributes.LocalizableDescription(typeof(AttributeValues),"ApproachOptions_searchCriticalRanges_Description")]
		[TypeConverter(typeof(DraleDex.LocalizableAttributes.LocalizableBooleanConverter))]
		public bool SearchCriticalRanges { get { return _searchCriticalRanges; } set { _searchCriticalRanges = value; } }

		/// <summary>
		/// Reads and writes _criticalDistance. CriticalDistanceE is a separate value with its own
		/// default: 20 here against 5 there.
		/// </summary>
		[DraleDex.LocalizableAttributes.LocalizableDisplayName(typeof(AttributeValues),"ApproachOptions_criticalDistance_DisplayName")]
		[DraleDex.LocalizableAttributes.LocalizableDescription(typeof(AttributeValues),"ApproachOptions_criticalDistance_Description")]
		[DraleDex.LocalizableAttributes.LocalizableCategory(typeof(AttributeValues),"ApproachOptionsCategory")]
		[TypeConverter(typeof(DraleDex.LocalizableAttributes.FormattedFloatConverter))]
		public double CriticalDistanceA { get { return _criticalDistance; } set { _criticalDistance = value; } }

		[DraleDex.LocalizableAttributes.LocalizableDisplayName(typeof(AttributeValues),"ApproachOptions_criticalDistanceE_DisplayName")]
		[DraleDex.LocalizableAttributes.LocalizableCategory(typeof(AttributeValues),"ApproachOptionsCategory")]
		[DraleDex.LocalizableAttributes.LocalizableDescription(typeof(AttributeValues),"ApproachOptions_criticalDistanceE_Description")]
		[TypeConverter(typeof(DraleDex.LocalizableAttributes.FormattedFloatConverter))]
		public double CriticalDistanceE { get { return _criticalDistanceE; } set { _criticalDistanceE = value; } }

		[DraleDex.LocalizableAttributes.LocalizableDisplayName(typeof(AttributeValues),"ApproachOptions_rangePrecision_DisplayName")]
		[DraleDex.LocalizableAttributes.LocalizableCategory(typeof(AttributeValues),"ApproachOptionsCategory")]
		[DraleDex.LocalizableAttributes.LocalizableDescription(typeof(AttributeValues),"ApproachOptions_rangePrecision_Description")]
		[TypeConverter(typeof(DraleDex.LocalizableAttributes.FormattedFloatConverter))]
		public double RangePrecision { get { return _rangePrecision; } set { _rangePrecision = value; } }

		/// <summary>
		/// Accepts any value, including zero or a negative number. No check exists here to stop a
		/// zero divisor from reaching code that uses it.
		/// </summary>
		[TypeConverter(typeof(DraleDex.LocalizableAttributes.FormattedFloatConverter))]
		[DraleDex.LocalizableAttributes.LocalizableDescription(typeof(AttributeValues),"ApproachOptions_autoStepDivisor_Description")]
		[DraleDex.LocalizableAttributes.LocalizableDisplayName(typeof(AttributeValues),"ApproachOptions_autoStepDivisor_DisplayName")]
		[DraleDex.LocalizableAttributes.LocalizableCategory(typeof(AttributeValues),"ApproachOptionsCategory")]
		public double AutoStepDivisor { get { return _autoStepDivisor; } set { _autoStepDivisor = value; } }

		/// <summary>
		/// Defaults to false, unlike the other boolean switches, which all start as true.
		/// </summary>
		[DraleDex.LocalizableAttributes.LocalizableDisplayName(typeof(AttributeValues),"ApproachOptions_SkipNonCritical_DisplayName")]
		[DraleDex.LocalizableAttributes.LocalizableCategory(typeof(AttributeValues),"ApproachOptionsCategory")]
		[DraleDex.LocalizableAttributes.LocalizableDescription(typeof(AttributeValues),"ApproachOptions_SkipNonCritical_Description")]
		[TypeConverter(typeof(DraleDex.LocalizableAttributes.LocalizableBooleanConverter))]
		public bool SkipNonCritical { get { return _skipNonCritical; } set { _skipNonCritical = value; } }
		#endregion 
		/// <summary>
		/// These initializers are the only place where defaults are set. They apply both to new
		/// instances and to members absent from a file read by Load.
		/// </summary>
		[XmlAttribute("Step")]
		double _step = 10;
		[XmlAttribute("MinStep")]
		double _minStep = 1;
		[XmlAttribute("MaxStep")]
		double _maxStep = 200;
		[XmlAttribute("VariableStepFactor")]
		double _autoStepDivisor = 1.5;
		[XmlAttribute("VariableStep")]
		bool _autoStep = true;
		[XmlAttribute("UseEllipsoid")]
		bool _useEllipsoid = true;
		[XmlAttribute("SearchRanges")]
		bool _searchRanges = true;
		[XmlAttribute("SearchCriticalRanges")]
		bool _searchCriticalRanges = true;
		[XmlAttribute("CriticalDistanceA")]
		double _criticalDistance=20;
		[XmlAttribute("CriticalDistanceForEllipsoids")]
		double _criticalDistanceE=5;
		[XmlAttribute("RangesPrecision")]
		double _rangePrecision = 1;
		[XmlAttribute("SkipNonCritical")]
		bool _skipNonCritical=false;
		[XmlAttribute("StartDepth")]
		double _startDepth;
	}

	/// <summary>
	/// Adds no behaviour of its own; all conversion and property listing comes from
	/// NamedObjectConverter.
	/// </summary>
	public class ApproachOptionsConverter : DraleDex.Basis.NamedObjectConverter
	{
	}
}
