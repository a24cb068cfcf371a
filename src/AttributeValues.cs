/*
 * Serves localized text strings for the path library from a compiled resource set, with one
 * read-only static property per resource key. Every property calls GetString on a single
 * ResourceManager, which is built on first use and kept in a static field, and passes it the
 * culture held in Culture. Setting Culture therefore changes the language of every later lookup at
 * once. A null culture leaves the choice to the resource manager, which then uses the current
 * thread's UI culture. The keys form groups by topic, mostly Description and DisplayName pairs
 * plus Category strings.
 */
#pragma warning disable 1591

namespace DraleDex.Well.Path {
    
    
    /// <summary>
    /// The debugger treats these accessors as non-user code and steps over them. The class is
    /// marked as produced by the strongly typed resource builder, so its texts are changed in the
    /// resource file it is built from.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class AttributeValues {
        
        /// <summary>
        /// Cached manager; stays null until the ResourceManager getter first runs, then every
        /// string property reuses it.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Culture passed to each GetString call. It stays null unless Culture is set, and null
        /// makes the manager fall back to the current UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// The constructor does nothing: all members are static, so no instance is needed to read a
        /// string. The suppression stops the analysis rule from reporting it as uncalled.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AttributeValues() {
        }
        
        /// <summary>
        /// Hidden from ordinary editor completion lists; exposes the shared manager so callers can
        /// look up keys that have no property here.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name is the namespace plus the class name, and it must match the
                    // name of the embedded resource in the assembly that defines this class. A
                    // mismatch shows up only at the first GetString, as a missing-resource
                    // exception.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DraleDex.Well.Path.AttributeValues", typeof(AttributeValues).Assembly);
                    // Kept in the static field so that later reads skip construction entirely.
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        /// Also hidden from editor listings. The setter affects every property below, because each
        /// one passes this static value rather than a per-call culture.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                // Takes effect on the next lookup; strings already read keep the language they
                // were read in.
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Each property below fetches its key on every read; nothing is cached here beyond what
        /// the resource manager caches itself. If the key is absent from the resources, GetString
        /// returns null rather than throwing.
        /// </summary>
        internal static string ApproachCanceledDescription {
            get {
                return ResourceManager.GetString("ApproachCanceledDescription", resourceCulture);
            }
        }
        
        /// <summary>
        /// DisplayName and Description keys come in pairs that share one prefix. The pairing exists
        /// only in the key names, so renaming one side of a pair in the resource file means
        /// renaming the other too.
        /// </summary>
        internal static string ApproachCanceledDisplayName {
            get {
                return ResourceManager.GetString("ApproachCanceledDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        /// Category keys name a group heading rather than a single item; ApproachCategory and
        /// ApproachesCategory are separate keys with separate text.
        /// </summary>
        internal static string ApproachCategory {
            get {
                return ResourceManager.GetString("ApproachCategory", resourceCulture);
            }
        }
        
        /// <summary>
        /// The ApproachCriticalRanges keys are separate from the ApproachRanges keys further down;
        /// each has its own text even though the names overlap.
        /// </summary>
        internal static string ApproachCriticalRangesDescription {
            get {
                return ResourceManager.GetString("ApproachCriticalRangesDescription", resourceCulture);
            }
        }
        
        internal static string ApproachCriticalRangesDisplayName {
            get {
                return ResourceManager.GetString("ApproachCriticalRangesDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        /// The property name and the key string are the same text, but only the string picks the
        /// resource. Renaming the property leaves the lookup unchanged, while editing the string
        /// breaks it unless the resource entry changes too.
        /// </summary>
        internal static string ApproachDistanceBetweenMouthsDescription {
            get {
                return ResourceManager.GetString("ApproachDistanceBetweenMouthsDescription", resourceCulture);
            }
        }
        
        internal static string ApproachDistanceBetweenMouthsDisplayName {
            get {
                return ResourceManager.GetString("ApproachDistanceBetweenMouthsDisplayName", resourceCulture);
            }
        }
        
        internal static string ApproachDistancesDescription {
            get {
                return ResourceManager.GetString("ApproachDistancesDescription", resourceCulture);
            }
        }
        
        internal static string ApproachDistancesDisplayName {
            get {
                return ResourceManager.GetString("ApproachDistancesDisplayName", resourceCulture);
            }
        }
        
        internal static string ApproachDoneDescription {
            get {
                return ResourceManager.GetString("ApproachDoneDescription", resourceCulture);
            }
        }
        
        internal static string ApproachDoneDisplayName {
            get {
                return ResourceManager.GetString("ApproachDoneDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        /// Category strings are returned as stored, with no trimming or formatting, and each call
        /// does a fresh lookup in the current culture.
        /// </summary>
        internal static string ApproachesCategory {
            get {
                return ResourceManager.GetString("ApproachesCategory", resourceCulture);
            }
        }
        
        internal static string ApproachesPathsDescription {
            get {
                return ResourceManager.GetString("ApproachesPathsDescription", resourceCulture);
            }
        }
        
        internal static string ApproachesPathsDisplayName {
            get {
                return ResourceManager.GetString("ApproachesPathsDisplayName", resourceCulture);
            }
        }
        
        internal static string ApproachesResultsDescription {
            get {
                return ResourceManager.GetString("ApproachesResultsDescription", resourceCulture);
            }
        }
        
        internal static string ApproachesResultsDisplayName {
            get {
                return ResourceManager.GetString("ApproachesResultsDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        /// First and Second pairs appear under both the Approach and the Distance prefixes. They
        /// are distinct keys, so their texts can differ.
        /// </summary>
        internal static string ApproachFirstDescription {
            get {
                return ResourceManager.GetString("ApproachFirstDescription", resourceCulture);
            }
        }
        
        internal static string ApproachFirstDisplayName {
            get {
                return ResourceManager.GetString("ApproachFirstDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        /// ApproachMinDistanceA and ApproachMinDistance are separate keys; the trailing A is part
        /// of the key string.
        /// </summary>
        internal static string ApproachMinDistanceADescription {
            get {
                return ResourceManager.GetString("ApproachMinDistanceADescription", resourceCulture);
            }
        }
        
        internal static string ApproachMinDistanceADisplayName {
            get {
                return ResourceManager.GetString("ApproachMinDistanceADisplayName", resourceCulture);
            }
        }
        
        internal static string ApproachMinDistanceDescription {
            get {
                return ResourceManager.GetString("ApproachMinDistanceDescription", resourceCulture);
            }
        }
        
        internal static string ApproachMinDistanceDisplayName {
            get {
                return ResourceManager.GetString("ApproachMinDistanceDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        /// From here the option keys follow a Type_member_Suffix pattern and keep each member
        /// part's case as written, as in autoStep or SkipNonCritical.
        /// </summary>
        internal static string ApproachOptions_autoStep_Description {
            get {
                return ResourceManager.GetString("ApproachOptions_autoStep_Description", resourceCulture);
            }
        }
        
        internal static string ApproachOptions_autoStep_DisplayName {
            get {
                return ResourceManager.GetString("ApproachOptions_autoStep_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        /// The autoStepDivisor pair has its own keys and shares no text with the autoStep pair
        /// above.
        /// </summary>
        internal static string ApproachOptions_autoStepDivisor_Description {
            get {
                return ResourceManager.GetString("ApproachOptions_autoStepDivisor_Description", resourceCulture);
            }
        }
        
        internal static string ApproachOptions_autoStepDivisor_DisplayName {
            get {
                return ResourceManager.GetString("ApproachOptions_autoStepDivisor_DisplayName", resourceCulture);
            }
        }
        
        internal static string ApproachOptions_criticalDistance_Description {
            get {
                return ResourceManager.GetString("ApproachOptions_criticalDistance_Description", resourceCulture);
            }
        }
        
        internal static string ApproachOptions_criticalDistance_DisplayName {
            get {
                return ResourceManager.GetString("ApproachOptions_criticalDistance_DisplayName", resourceCulture);
            }
        }
        
        internal static string ApproachOptions_criticalDistanceE_Description {
            get {
                return ResourceManager.GetString("ApproachOptions_criticalDistanceE_Description", resourceCulture);
            }
        }
        
        internal static string ApproachOptions_criticalDistanceE_DisplayName {
            get {
                return ResourceManager.GetString("ApproachOptions_criticalDistanceE_DisplayName", resourceCulture);
            }
        }
        
        internal static string ApproachOptions_maximalStep_Description {
            get {
                return ResourceManager.GetString("ApproachOptions_maximalStep_Description", resourceCulture);
            }
        }
        
        internal static string ApproachOptions_maximalStep_DisplayName {
            get {
                return ResourceManager.GetString("ApproachOptions_maximalStep_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key string matches the property name letter for letter. Lookups are by exact name
        /// and are case-sensitive unless IgnoreCase is set on the manager, so the resource entry
        /// must carry the same spelling.
        /// </summary>
        internal static string ApproachOptions_minimalSstep_Description {
            get {
                return ResourceManager.GetString("ApproachOptions_minimalSstep_Description", resourceCulture);
            }
        }
        
        internal static string ApproachOptions_minimalSstep_DisplayName {
            get {
                return ResourceManager.GetString("ApproachOptions_minimalSstep_DisplayName", resourceCulture);
            }
        }
        
        internal static string ApproachOptions_rangePrecision_Description {
            get {
                return ResourceManager.GetString("ApproachOptions_rangePrecision_Description", resourceCulture);
            }
        }
        
        internal static string ApproachOptions_rangePrecision_DisplayName {
            get {
                return ResourceManager.GetString("ApproachOptions_rangePrecision_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        /// searchCriticalRanges and searchRanges are separate option keys, each with its own
        /// description and display name.
        /// </summary>
        internal static string ApproachOptions_searchCriticalRanges_Description {
            get {
                return ResourceManager.GetString("ApproachOptions_searchCriticalRanges_Description", resourceCulture);
            }
        }
        
        internal static string ApproachOptions_searchCriticalRanges_DisplayName {
            get {
                return ResourceManager.GetString("ApproachOptions_searchCriticalRanges_DisplayName", resourceCulture);
            }
        }
        
        internal static string ApproachOptions_searchRanges_Description {
            get {
                return ResourceManager.GetString("ApproachOptions_searchRanges_Description", resourceCulture);
            }
        }
        
        internal static string ApproachOptions_searchRanges_DisplayName {
            get {
                return ResourceManager.GetString("ApproachOptions_searchRanges_DisplayName", resourceCulture);
            }
        }
        
        internal static string ApproachOptions_SkipNonCritical_Description {
            get {
                return ResourceManager.GetString("ApproachOptions_SkipNonCritical_Description", resourceCulture);
            }
        }
        
        internal static string ApproachOptions_SkipNonCritical_DisplayName {
            get {
                return ResourceManager.GetString("ApproachOptions_SkipNonCritical_DisplayName", resourceCulture);
            }
        }
        
        internal static string ApproachOptions_startDepth_Description {
            get {
                return ResourceManager.GetString("ApproachOptions_startDepth_Description", resourceCulture);
            }
        }
        
        internal static string ApproachOptions_startDepth_DisplayName {
            get {
                return ResourceManager.GetString("ApproachOptions_startDepth_DisplayName", resourceCulture);
            }
        }
        
        internal static string ApproachOptions_step_Description {
            get {
                return ResourceManager.GetString("ApproachOptions_step_Description", resourceCulture);
            }
        }
        
        internal static string ApproachOptions_step_DisplayName {
            get {
                return ResourceManager.GetString("ApproachOptions_step_DisplayName", resourceCulture);
            }
        }
        
        internal static string ApproachOptions_useEllipsoid_Description {
            get {
                return ResourceManager.GetString("ApproachOptions_useEllipsoid_Description", resourceCulture);
            }
        }
        
        internal static string ApproachOptions_useEllipsoid_DisplayName {
            get {
                return ResourceManager.GetString("ApproachOptions_useEllipsoid_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        /// ApproachOptionsCategory, ApproachOptionsDescription and ApproachOptionsDisplayName form
        /// a set for the options object as a whole, apart from the per-member keys above.
        /// </summary>
        internal static string ApproachOptionsCategory {
            get {
                return ResourceManager.GetString("ApproachOptionsCategory", resourceCulture);
            }
        }
        
        internal static string ApproachOptionsDescription {
            get {
                return ResourceManager.GetString("ApproachOptionsDescription", resourceCulture);
            }
        }
        
        internal static string ApproachOptionsDisplayName {
            get {
                return ResourceManager.GetString("ApproachOptionsDisplayName", resourceCulture);
            }
        }
        
        internal static string ApproachRangesDescription {
            get {
                return ResourceManager.GetString("ApproachRangesDescription", resourceCulture);
            }
        }
        
        internal static string ApproachRangesDisplayName {
            get {
                return ResourceManager.GetString("ApproachRangesDisplayName", resourceCulture);
            }
        }
        
        internal static string ApproachSecondDescription {
            get {
                return ResourceManager.GetString("ApproachSecondDescription", resourceCulture);
            }
        }
        
        internal static string ApproachSecondDisplayName {
            get {
                return ResourceManager.GetString("ApproachSecondDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Distance keys are a category plus Distance, DistanceA, First and Second pairs, built
        /// the same way as the approach keys.
        /// </summary>
        internal static string DistanceCategory {
            get {
                return ResourceManager.GetString("DistanceCategory", resourceCulture);
            }
        }
        
        internal static string DistanceDistanceADescription {
            get {
                return ResourceManager.GetString("DistanceDistanceADescription", resourceCulture);
            }
        }
        
        internal static string DistanceDistanceADisplayName {
            get {
                return ResourceManager.GetString("DistanceDistanceADisplayName", resourceCulture);
            }
        }
        
        internal static string DistanceDistanceDescription {
            get {
                return ResourceManager.GetString("DistanceDistanceDescription", resourceCulture);
            }
        }
        
        internal static string DistanceDistanceDisplayName {
            get {
                return ResourceManager.GetString("DistanceDistanceDisplayName", resourceCulture);
            }
        }
        
        internal static string DistanceFirstDescription {
            get {
                return ResourceManager.GetString("DistanceFirstDescription", resourceCulture);
            }
        }
        
        internal static string DistanceFirstDisplayName {
            get {
                return ResourceManager.GetString("DistanceFirstDisplayName", resourceCulture);
            }
        }
        
        internal static string DistanceSecondDescription {
            get {
                return ResourceManager.GetString("DistanceSecondDescription", resourceCulture);
            }
        }
        
        internal static string DistanceSecondDisplayName {
            get {
                return ResourceManager.GetString("DistanceSecondDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        /// GeneralCategory has no matching Description or DisplayName; it is a lone heading string.
        /// </summary>
        internal static string GeneralCategory {
            get {
                return ResourceManager.GetString("GeneralCategory", resourceCulture);
            }
        }
        
        /// <summary>
        /// PathPoint keys use lowercase member parts (azim, depth, ex, ey, ez, zenith). The
        /// category key is PathPoint_Category, with an underscore before Category, unlike
        /// DistanceCategory or RangeCategory.
        /// </summary>
        internal static string PathPoint_azim_Description {
            get {
                return ResourceManager.GetString("PathPoint_azim_Description", resourceCulture);
            }
        }
        
        internal static string PathPoint_azim_DisplayName {
            get {
                return ResourceManager.GetString("PathPoint_azim_DisplayName", resourceCulture);
            }
        }
        
        internal static string PathPoint_Category {
            get {
                return ResourceManager.GetString("PathPoint_Category", resourceCulture);
            }
        }
        
        internal static string PathPoint_depth_Description {
            get {
                return ResourceManager.GetString("PathPoint_depth_Description", resourceCulture);
            }
        }
        
        internal static string PathPoint_depth_DisplayName {
            get {
                return ResourceManager.GetString("PathPoint_depth_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        /// The ex, ey and ez entries share names with the EX, EY and EZ values that the ellipsoid
        /// calculators in this library fill.
        /// </summary>
        internal static string PathPoint_ex_Description {
            get {
                return ResourceManager.GetString("PathPoint_ex_Description", resourceCulture);
            }
        }
        
        internal static string PathPoint_ex_DisplayName {
            get {
                return ResourceManager.GetString("PathPoint_ex_DisplayName", resourceCulture);
            }
        }
        
        internal static string PathPoint_ey_Description {
            get {
                return ResourceManager.GetString("PathPoint_ey_Description", resourceCulture);
            }
        }
        
        internal static string PathPoint_ey_DisplayName {
            get {
                return ResourceManager.GetString("PathPoint_ey_DisplayName", resourceCulture);
            }
        }
        
        internal static string PathPoint_ez_Description {
            get {
                return ResourceManager.GetString("PathPoint_ez_Description", resourceCulture);
            }
        }
        
        internal static string PathPoint_ez_DisplayName {
            get {
                return ResourceManager.GetString("PathPoint_ez_DisplayName", resourceCulture);
            }
        }
        
        internal static string PathPoint_zenith_Description {
            get {
                return ResourceManager.GetString("PathPoint_zenith_Description", resourceCulture);
            }
        }
        
        internal static string PathPoint_zenith_DisplayName {
            get {
                return ResourceManager.GetString("PathPoint_zenith_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        /// PointInfo keys cover rate, rateAzim and rateZen, matching the Rate, AzimuthRate and
        /// ZenithRate values that Line.GetPointInfo sets.
        /// </summary>
        internal static string PointInfo_Category {
            get {
                return ResourceManager.GetString("PointInfo_Category", resourceCulture);
            }
        }
        
        internal static string PointInfo_rate_Description {
            get {
                return ResourceManager.GetString("PointInfo_rate_Description", resourceCulture);
            }
        }
        
        internal static string PointInfo_rate_DisplayName {
            get {
                return ResourceManager.GetString("PointInfo_rate_DisplayName", resourceCulture);
            }
        }
        
        internal static string PointInfo_rateAzim_Description {
            get {
                return ResourceManager.GetString("PointInfo_rateAzim_Description", resourceCulture);
            }
        }
        
        internal static string PointInfo_rateAzim_DisplayName {
            get {
                return ResourceManager.GetString("PointInfo_rateAzim_DisplayName", resourceCulture);
            }
        }
        
        internal static string PointInfo_rateZen_Description {
            get {
                return ResourceManager.GetString("PointInfo_rateZen_Description", resourceCulture);
            }
        }
        
        internal static string PointInfo_rateZen_DisplayName {
            get {
                return ResourceManager.GetString("PointInfo_rateZen_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Range keys are a category plus Start, Finish and Min pairs.
        /// </summary>
        internal static string RangeCategory {
            get {
                return ResourceManager.GetString("RangeCategory", resourceCulture);
            }
        }
        
        internal static string RangeFinishDescription {
            get {
                return ResourceManager.GetString("RangeFinishDescription", resourceCulture);
            }
        }
        
        internal static string RangeFinishDisplayName {
            get {
                return ResourceManager.GetString("RangeFinishDisplayName", resourceCulture);
            }
        }
        
        internal static string RangeMinDescription {
            get {
                return ResourceManager.GetString("RangeMinDescription", resourceCulture);
            }
        }
        
        internal static string RangeMinDisplayName {
            get {
                return ResourceManager.GetString("RangeMinDisplayName", resourceCulture);
            }
        }
        
        internal static string RangeStartDescription {
            get {
                return ResourceManager.GetString("RangeStartDescription", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like every property here, this returns null if the key is missing from both the chosen
        /// culture and the neutral resources. Callers that concatenate or measure the text should
        /// allow for that.
        /// </summary>
        internal static string RangeStartDisplayName {
            get {
                return ResourceManager.GetString("RangeStartDisplayName", resourceCulture);
            }
        }
    }
}

#pragma warning restore 1591
