/*
 * Gathers string constants in nested static classes: configuration class, name and item keys, file
 * extensions, file names, page and wizard titles, and dialog texts, plus the BitDepth enum. The
 * only fields that are not compile-time constants are the two public mode arrays. Every const
 * value is copied into each assembly that uses it when that assembly is compiled, so changing a
 * value here means rebuilding those callers. Several groups repeat the same text under different
 * constant names, and some constant names differ from their key text, so always go by the string
 * value.
 */
using System.ComponentModel;

namespace Helper
{
    /// <summary>
    /// Members are reached through the nested class path, for example
    /// def.BaseExperiment.FILE_EXT_EXPERIMENT or def.Export.DataExport.CFG_ITEM_EXPORT_STYLE.
    /// </summary>
    public static class def
    {
        public static class BaseExperiment
        {
            // File extensions
            public const string FILE_EXT_EXPERIMENT = ".xml";  // filename extension
            /// <summary>
            /// The zipped and wizard template extensions differ from the plain ".xml" experiment
            /// extension, so these three kinds can be told apart by extension alone.
            /// </summary>
            public const string FILE_EXT_ZIPPED_TEMPLATE = ".ztp";  // filename extension for zipped experiment (ztp)
            public const string FILE_EXT_WIZARD_TEMPLATE = ".wtp";  // filename extension for wizard template (wtp)
            public const string CFG_CLASS_EXPERIMENT = "Experiment";
            /// <summary>
            /// This is the same extension as FILE_EXT_EXPERIMENT, so a thumbnails file differs from
            /// an experiment file only by its base name; joining the two constants gives
            /// "Thumbnails.xml".
            /// </summary>
            public const string FILE_EXT_THUMBNAILS = ".xml";  // filename extension for thumbnails file
            public const string FILE_NAME_THUMBNAILS = "Thumbnails"; // BaseFilename for thumbnails file
                                                                      /// <summary>
                                                                      /// Configuration Items
                                                                      /// </summary>
            public const string CFG_ITEM_USER = "User";
            /// <summary>
            /// The constant name says NOTICE, but the key text is "Notes".
            /// </summary>
            public const string CFG_ITEM_NOTICE = "Notes";
            /// <summary>
            /// The autofocus item keys mix styles: "AF-Mode" has a hyphen, while the others use
            /// spaces. Each one must be copied exactly as written.
            /// </summary>
            public const string CFG_ITEM_ABSOLUTE_FOCUS_HEIGHT = "Absolute Focus Height";
            public const string CFG_ITEM_AF_MODE = "AF-Mode";
            public const string CFG_ITEM_AF_PATTERN_DISTANCE = "AF pattern distance";
            public const string CFG_ITEM_AF_ROI_OFFSET_X = "AF ROI offset X";
            public const string CFG_ITEM_AF_ROI_OFFSET_Y = "AF ROI offset Y";
            public const string CFG_ITEM_FOCUS_OFFSET_MAX = "Max Focus Offset";

            /// <summary>
            /// The class names of the measurement collection and of a single measurement differ
            /// only by the final "s".
            /// </summary>
            public const string CFG_CLASS_MEASUREMENTS = "Measurements";
            public const string CFG_CLASS_MEASUREMENT = "Measurement";
            public const string CFG_NAME_MEASUREMENTROIS = "User selected ROIs";
            /// <summary>
            /// Measurement_File uses an underscore, and SubExperiment and AutostartSubExperiment
            /// run their words together, unlike the space-separated keys around them.
            /// </summary>
            public const string CFG_ITEM_MEAS_FILE = "Measurement_File"; //filename path of measurement
            public const string CFG_ITEM_PHASE = "Phase";
            public const string CFG_ITEM_SUBEXPERIMENT = "SubExperiment";
            public const string CFG_ITEM_AUTOSTARTSUBEXPERIMENT = "AutostartSubExperiment";
            public const string CFG_ITEM_EXTEND_SUBROIS = "Extend Sub Rois";
            public const string CFG_ITEM_MEASURING_WITH_PLATEROIS = "Measuring With Plate Rois";
            public const string CFG_ITEM_BARCODE_OF_PLATE = "Barcode of Plate";
            public const string CFG_ITEM_GUID = "GUID";
            public const string CFG_ITEM_PROCESS_DURING_MEASUREMENT = "Process During Measurement";
            public const string CFG_ITEM_PROCESSING_OPTION = "Processing Option";
            /// <summary>
            /// This is the same text, "Auto Export", as Export.CFG_ITEM_AUTOEXPORT, so both
            /// constants name one key string.
            /// </summary>
            public const string CFG_ITEM_AUTOEXPORT = "Auto Export";
            public const string CFG_ITEM_AUTOSEQUENCE = "Auto Sequence";
            public const string CFG_ITEM_AF_LOG = "AF Log";
            /// <summary>
            /// The ramp mode keys come as an X and a Y pair, one per axis, like the AF ROI offset
            /// keys above.
            /// </summary>
            public const string CFG_ITEM_RAMP_MODE_X = "Ramp mode X";
            public const string CFG_ITEM_RAMP_MODE_Y = "Ramp mode Y";
            public const string CFG_ITEM_CAMERA_BITDEPTH = "Camera bitdepth";
            public const string CFG_ITEM_ANTI_BLUR_DELAY = "AntiBlurDelay";

            /// <summary>
            /// Specifies how ROI tool(s) are combined into (a) result ROI.
            /// </summary>
            public static class ROI_Modes
            {
                /// <summary>
                /// The mode texts are lower case with spaces. MERGE_BLOBS and KEEP_BLOBS read
                /// "merge result rois" and "use result rois", not words taken from their constant
                /// names.
                /// </summary>
                public const string SUB_ROI_MODE_COPY = "copy";
                public const string SUB_ROI_MODE_FULL_WELL = "full well";
                public const string SUB_ROI_MODE_MERGE_BLOBS = "merge result rois";
                public const string SUB_ROI_MODE_KEEP_BLOBS = "use result rois";
                public const string SUB_ROI_MODE_SINGLE_IMAGE = "single image";

                /// <summary>
                /// Lists the five modes in declaration order: copy, full well, merge result rois,
                /// use result rois, single image. The initializer fixes the size at 5, so adding a
                /// mode here means raising that size too, or the code will not compile.
                /// </summary>
                public static string[] SUB_ROI_MODES = new string[5] { SUB_ROI_MODE_COPY, SUB_ROI_MODE_FULL_WELL, SUB_ROI_MODE_MERGE_BLOBS, SUB_ROI_MODE_KEEP_BLOBS, SUB_ROI_MODE_SINGLE_IMAGE };
            }

            /// <summary>
            /// AF Modes
            /// </summary>
            public static class AF_Modes
            {
                // New AF modes
                public const string AF_MODE_EACH_IMAGE = "each image";
                /// <summary>
                /// AF_MODE_NONE is the literal text "none", not an empty or null value, so a check
                /// for no autofocus compares against that word.
                /// </summary>
                public const string AF_MODE_EACH_WELL = "each well";
                public const string AF_MODE_ONESHOT = "one shot";
                public const string AF_MODE_NONE = "none";

                // additional AF modes without curves needed
                public const string AF_MODE_PATTERN = "pattern";
                /// <summary>
                /// The three additional modes follow the same lower-case style with spaces, for
                /// example "roi offset" and "well offset".
                /// </summary>
                public const string AF_MODE_ROI_OFFSET = "roi offset";
                public const string AF_MODE_WELL_OFFSET = "well offset";

                /// <summary>
                /// Holds all seven modes: first the four new ones (each image, each well, one shot,
                /// none), then pattern, roi offset and well offset. As with SUB_ROI_MODES, the size
                /// 7 must match the element count.
                /// </summary>
                public static string[] AF_MODES = new string[7] { AF_MODE_EACH_IMAGE, AF_MODE_EACH_WELL, AF_MODE_ONESHOT, AF_MODE_NONE, AF_MODE_PATTERN, AF_MODE_ROI_OFFSET, AF_MODE_WELL_OFFSET };
            }
        }


        /// <summary>
        /// CURVETYP_RAW carries trailing spaces that pad "Raw" to eight characters, the same length
        /// as "Filtered". Any comparison with the raw tag must include those spaces.
        /// </summary>
        public static class Autofocus
        {
            // AF curve filter types
            public const string CURVETYP_RAW = "Raw     ";
            public const string CURVETYP_FILTERED = "Filtered";
        }

        public static class BatchProcessing
        {
            //File extensions
            public const string FILE_EXT_BATCH_FILE = ".synbtc";  // filename extension
            /// <summary>
            /// Batch files and folder-watch files each get their own extension.
            /// PROCESSING_SUBFOLDER is a bare folder name with no path separator.
            /// </summary>
            public const string FILE_EXT_FOLDERWATCH = ".melronoWatch";   // filename extension
            public const string PROCESSING_SUBFOLDER = "Processing";

            public static class ImageFolderBatch
            {
                /// <summary>
                /// In the image folder batch settings, the export style key is just "Style",
                /// shorter than the DataExport key "Export Style".
                /// </summary>
                public const string CFG_CLASS_IMAGE_FOLDER_SETTINGS = "ImageFolderBatch_Settings";
                public const string CFG_ITEM_EXPORT_IMAGES = "Export Images";
                public const string CFG_ITEM_SHOW_OBJECTS = "Show Objects";
                public const string CFG_ITEM_EXPORT_DATA_STYLE = "Style";
            }
        }

        /// <summary>
        /// Defines the bit-wide of the camera for images, LUTs and operator settings.
        /// </summary>
        [TypeConverter(typeof(EnumDescriptionTypeConverter))]
        public enum BitDepth
        {
            /// <summary>
            /// Members get the implicit values Unknown = 0, Bitdepth_8 = 1 and Bitdepth_16 = 2, so
            /// inserting a member shifts the numbers of every member after it.
            /// </summary>
            Unknown, // no specific bitdepth, e.g. settings for all bitdepth
            /// <summary>
            /// The Description texts give display names to the 8 and 16 bit members only; Unknown
            /// has no Description attribute.
            /// </summary>
            [Description("8 Bit")]
            Bitdepth_8,
            [Description("16 Bit")]
            Bitdepth_16
        };
        /// <summary>
        /// The serial number key "SerialNumber" here is the same text as
        /// FTDI.CFG_ITEM_NAME_SERIAL_NUMBER.
        /// </summary>
        public static class CameraUnit
        {
            /// <summary>
            /// Configuration class for cameraUnit
            /// </summary>
            public const string CFG_NAME_CAMERA = "Camera";
            public const string CFG_ITEM_SERIAL_NUMBER = "SerialNumber";


            public const string CFG_ITEM_EXPOSURE_TIME = "Exposure Time";
            public const string CFG_ITEM_GAIN = "Gain";
            public const string CFG_ITEM_LIVEVIEW_DELAY = "Live view delay";
            /// <summary>
            /// Binning, mirroring and pixel size come as X and Y key pairs, and the camera ROI as a
            /// start pair and a size pair.
            /// </summary>
            public const string CFG_ITEM_CAM_BINNING_X = "Binning X";
            public const string CFG_ITEM_CAM_BINNING_Y = "Binning Y";
            public const string CFG_ITEM_ROI_START_X = "ROI Start X";
            public const string CFG_ITEM_ROI_START_Y = "ROI Start Y";
            public const string CFG_ITEM_ROI_WIDTH = "ROI Width";
            public const string CFG_ITEM_ROI_HEIGHT = "ROI Height";
            public const string CFG_ITEM_MIRROR_X = "Mirror X";
            public const string CFG_ITEM_MIRROR_Y = "Mirror Y";
            public const string CFG_ITEM_PIXELSIZE_X = "Pixel size X";
            public const string CFG_ITEM_PIXELSIZE_Y = "Pixel size Y";
            /// <summary>
            /// The constant is named GAIN_OFFSET, but its key text is just "Offset".
            /// </summary>
            public const string CFG_ITEM_GAIN_OFFSET = "Offset";
            public const string CFG_ITEM_PACKET_SIZE = "Packet Size";
            public const string CFG_ITEM_RESULTING_FRAMERATE = "Resulting Framerate";
            public const string CFG_ITEM_READOUT_TIME = "Readout Time";
        }

        public static class Campaign
        {
            public const string FILE_EXT_CAMPAIGN = ".cpgn";
        }

        public static class Device
        {
            /// <summary>
            /// Configuration of optical device settings, described in .pcov files.
            /// </summary>
            public const string OPTICAL_SETTINGS_CONFIGURATION_CLASS = "Optical Settings";
            /// <summary>
            /// The unit names mix two styles: words joined by underscores, as in MatroxFG_Unit, and
            /// words run together, as in CoverOpenerUnit.
            /// </summary>
            public const string MATROX_FG_UNIT = "MatroxFG_Unit";
            public const string BASLER_CAM_UNIT = "BaslerCam_Unit";
            public const string QCAM_UNIT = "QCam_Unit";
            public const string DUMMYCAM_UNIT = "DummyCam_Unit";
            public const string COVER_OPENER_UNIT = "CoverOpenerUnit";
            public const string CLAMP_OPENER_UNIT = "ClampOpenerUnit";

            /// <summary>
            /// Together with Objective.CFG_ITEM_FOCAL_DISTANCE_OBJECTIVE, this key differs from the
            /// plain "Focal Distance" key only by its suffix word.
            /// </summary>
            public const string CFG_ITEM_FOCAL_DISTANCE_DEVICE = "Focal Distance Device";
        }

        /// <summary>
        /// The button captions are single words. All three question texts end with " ?", a space
        /// before the question mark, and that space is part of the value.
        /// </summary>
        public static class DialogService
        {
            #region dialog buttons
            public const string BUTTON_SAVE = "Save";
            #endregion

            #region input dialog box
            public const string BUTTON_ADD = "Add";

            public const string SAVE_SETTINGS_QUESTION = "Do you want to save changed settings ?";

            public const string AF_SETTINGS_HAVE_CHANGED = "Autofocus settings have changed";

            public const string PLATE_DEFINITION_PLATE_CHANGED = "Plate changed";

            public const string PLATE_DEFINITION_ADD_PLATE = "Do you want to add the new plate ?";

            public const string PLATE_DEFINITION_SAVE_CHANGES = "Do you want to save changes ?";
            #endregion
        }

        public static class EMU
        {
            /// <summary>
            /// The axis key ends in "axis", while the three collection names end in "Wheel", two of
            /// them in a word with a capital W.
            /// </summary>
            public const string CFG_NAME_DICHRO_AXIS = "Dichro filter wheel axis";
            public const string COMP_COLL_LED_wheel = "LED Wheel";
            public const string COMP_COLL_EMIfilter_wheel = "Filter Wheel";
            public const string COMP_COLL_Dichro_wheel = "Dichro Wheel";
        }

        public static class Export
        {
            /// <summary>
            /// Name and class share the text "Export Settings" but are separate constants, so one
            /// can change without the other.
            /// </summary>
            public const string CFG_NAME_EXPORTSETTINGS = "Export Settings";
            public const string CFG_CLASS_EXPORTSETTINGS = "Export Settings";
            public const string CFG_ITEM_EXPORT_ALL_MEASUREMENTS = "Export all measurements";
            public const string CFG_ITEM_EXPORT_SELECTED_WELLS_ONLY = "Export selected wells only";
            public const string CFG_ITEM_EXPORT_SINGLE_RESULTS_FILE = "Export to single results file";
            public const string CFG_ITEM_AUTOEXPORT = "Auto Export";



            public const string CFG_ITEM_SORTBYROW = "Sort by row";
            /// <summary>
            /// An item key is followed by a DESCRIPTION constant holding its text. For Sort by row,
            /// true sorts by plate row and false by column.
            /// </summary>
            public const string CFG_ITEM_SORTBYROW_DESCRIPTION = "true: sort results by plates row, false: sort by column.";

            public const string CFG_ITEM_EXPORT_PATH = "Export path";
            public const string CFG_ITEM_EXPORT_PATH_DESCRIPTION = "Path to folder were the export results and images will be written.";

            public static class DataExport
            {
                /// <summary>
                /// DataExport sets its class to the name constant itself, so editing
                /// CFG_NAME_DATA_EXPORT_SETTINGS changes the class as well.
                /// </summary>
                public const string CFG_NAME_DATA_EXPORT_SETTINGS = "Data Export";
                public const string CFG_CLASS_DATA_EXPORT_SETTINGS = CFG_NAME_DATA_EXPORT_SETTINGS;
                public const string CFG_ITEM_EXPORT_STYLE = "Export Style";
                public const string CFG_ITEM_EXPORT_EXPERIMENT_DATA = "Export Experiment Data";
                public const string CFG_ITEM_EXPORT_OPERATOR_PARAMETER = "Export Operator Parameter";
                public const string CFG_ITEM_EXPORT_WELL_RESULTS = "Export Well Results";
                public const string CFG_ITEM_EXPORT_OBJECT_DATA = "Export object data";
                public const string CFG_ITEM_EXPORT_HISTOGRAM = "Export histogram";
            }

            public static class ImageExport
            {
                public const string CFG_NAME_IMAGE_EXPORT_SETTINGS = "Image Export Settings";
                /// <summary>
                /// The class text is a dotted two-part identifier, unlike the spaced name "Image
                /// Export Settings".
                /// </summary>
                public const string CFG_CLASS_IMAGE_EXPORT_SETTINGS = "ResultsExporter.AdvancedResultsExporter";

                /// <summary>
                /// Image export flags come in plain variants and in "with Objects" or "with
                /// Coloring" variants, each a separate key.
                /// </summary>
                public const string CFG_ITEM_EXPORT_WELL_OVERLAY = "Export Well Overlay";
                public const string CFG_ITEM_EXPORT_WELL_OVERLAY_WITH_OBJECTS = "Export Well Overlay with Objects";
                public const string CFG_ITEM_EXPORT_WELL_CHANNELS = "Export Well Channels";
                public const string CFG_ITEM_EXPORT_WELL_CHANNELS_WITH_COLORING = "Export Well Channels with Coloring)";
                public const string CFG_ITEM_EXPORT_WELL_IMAGES = "Export Well Images";
                public const string CFG_ITEM_EXPORT_WELL_IMAGE_OFFSET = "Well Image Offset";
                public const string CFG_ITEM_EXPORT_PLATE_HEATMAP = "Export Plate Heatmap";
                public const string CFG_ITEM_EXPORT_PLATE_OVERVIEW_WITH_OBJECTS = "Export Plate Overview with Objects";
                public const string CFG_ITEM_EXPORT_PLATE_OVERVIEW = "Export Plate Overview";
                public const string CFG_ITEM_EXPORT_TO_SUBDIRS = "Export to Subdirectories";
                public const string CFG_ITEM_DESTINATION_WIDTH = "Destination Width";
                public const string CFG_ITEM_DESTINATION_HEIGHT = "Destination Height";
                public const string CFG_ITEM_DESTINATION_FORMAT = "Destination Format";
                /// <summary>
                /// Plate overview, well channels and well overlay each have their own plate type
                /// key.
                /// </summary>
                public const string CFG_ITEM_PLATE_OVERVIEW_PLATETYPE = "Plate Overview Plate Type";
                public const string CFG_ITEM_WELL_CHANNELS_PLATETYPE = "Well Channels Plate Type";
                public const string CFG_ITEM_WELL_OVERLAY_PLATETYPE = "Well Overlay Plate Type";
                public const string CFG_ITEM_EXPORT_GALLERY_ENABLED = "Export Gallery";
            }
        }

        public static class FTDI
        {
            /// <summary>
            /// The RS232 line settings keys all start with "RS232" except SerialNumber.
            /// Transfersize and Latency add "FTDI" after it, while Pipe Retry Count does not.
            /// </summary>
            public const string CFG_NAME_FTDI = "FTDI_Master";
            public const string CFG_ITEM_NAME_BAUDRATE = "RS232 Baudrate";
            public const string CFG_ITEM_NAME_DATA_BITS = "RS232 Data Bits";
            public const string CFG_ITEM_NAME_STOP_BITS = "RS232 Stop Bits";
            public const string CFG_ITEM_NAME_PARITY = "RS232 Parity";
            public const string CFG_ITEM_NAME_FLOW_CONTROL = "RS232 Flow Control";
            public const string CFG_ITEM_NAME_TRANSFER_SIZE = "RS232 FTDI Transfersize";
            public const string CFG_ITEM_NAME_LATENCY = "RS232 FTDI Latency";
            public const string CFG_ITEM_NAME_PIPE_RETRY_COUNT = "RS232 Pipe Retry Count";
            public const string CFG_ITEM_NAME_SERIAL_NUMBER = "SerialNumber";
        }

        public static class FilterComponent
        {
            /// <summary>
            /// FilterComponent and LightSourceComponent both use the key text "Wavelength".
            /// </summary>
            public const string CFG_ITEM_WAVELENGTH = "Wavelength";
            public const string CFG_ITEM_WHEELPOSITION = "Wheelposition";
        }

        public static class GeneralSettings
        {
            /// <summary>
            /// As in DataExport, the class constant is the name constant, here "General Settings".
            /// </summary>
            public const string CFG_NAME_GENERALSETTINGS = "General Settings";
            public const string CFG_CLASS_GENERALSETTINGS = CFG_NAME_GENERALSETTINGS;

            public static class HistogramControl
            {
                /// <summary>
                /// Histograms and Histogram Settings set class equal to name. The attribute class
                /// "Histogram" is a separate, singular string.
                /// </summary>
                public const string CFG_NAME_HISTOGRAMS = "Histograms";
                public const string CFG_CLASS_HISTOGRAMS = CFG_NAME_HISTOGRAMS;
                public const string CFG_CLASS_ATTRIB_HISTOGRAM = "Histogram";
                public const string CFG_NAME_HISTOGRAM_SETTINGS = "Histogram Settings";
                public const string CFG_CLASS_HISTOGRAM_SETTINGS = CFG_NAME_HISTOGRAM_SETTINGS;
                /// <summary>
                /// Two bin count keys have different texts: "BinCount" for the result and "Selected
                /// object bin count" for the setting.
                /// </summary>
                public const string CFG_ITEM_RESULT_BINCOUNT = "BinCount";
                public const string CFG_ITEM_SETTING_OBJECT_CLASS = "Selected object type";
                public const string CFG_ITEM_SETTING_OBJECT_ATTRIBUTE = "Selected object attribute";
                public const string CFG_ITEM_SETTING_HISTOGRAM_PERCENTAGEMODE = "Export histogram percentage mode";
                public const string CFG_ITEM_SETTING_XRANGE = "Selected object X range";
                public const string CFG_ITEM_SETTING_BINCOUNT = "Selected object bin count";
            }
        }

        public static class IOP_Base
        {
            /// <summary>
            /// All three postfixes start with an underscore and are upper case.
            /// </summary>
            public const string PARAM_DEFAULT_POSTFIX = "_DEFAULT";
            public const string PARAM_IN_POSTFIX = "_IN";
            public const string PARAM_OUT_POSTFIX = "_OUT";

            /// <summary>
            /// The parameter classes repeat the _IN and _OUT postfixes inside their own text,
            /// giving "IOP_Param_IN" and "IOP_Param_OUT".
            /// </summary>
            public const string CFG_CLASS_IOP_IN = "IOP_Param_IN";
            public const string CFG_CLASS_IOP_OUT = "IOP_Param_OUT";
            public const string CFG_NAME_CHANNEL_IMAGE_MAP = "Channel Image Map";
            public const string CFG_CLASS_CHANNEL_IMAGE_MAP = CFG_NAME_CHANNEL_IMAGE_MAP;
            public const string CFG_NAME_OBJECT_TYPE_SETTINGS = "Object Type Settings";
            public const string CFG_CLASS_OBJECT_TYPE_SETTINGS = CFG_NAME_OBJECT_TYPE_SETTINGS;

            /// <summary>
            /// The prefix ends with a space, so text appended to it reads as a separate word.
            /// </summary>
            public const string MERGED_RES_DESCRIPTION_PREFIX = "Merged results of ";

            //File extensions
            public const string FILE_EXT_OPERATOR_SETTINGS = ".ops";  // filename extension

            /// <summary>
            /// The class and description texts of exported operator settings are separate strings;
            /// only the description is in lower case after its first word.
            /// </summary>
            public const string CFG_CLASS_EXPORT_OPERATOR_SETTINGS = "Export Operator Settings";
            public const string CFG_DESCRIPTION_EXPORT_OPERATOR_SETTINGS = "Exported operator settings";

        }

        public static class LightSourceComponent
        {
            /// <summary>
            /// Intensity, wavelength and position are the light source keys; "Wavelength" matches
            /// FilterComponent's key text.
            /// </summary>
            public const string CFG_ITEM_INTENSITY = "Intensity";
            public const string CFG_ITEM_WAVELENGTH = "Wavelength";
            public const string CFG_ITEM_POSITION = "Position";
        }

        public static class MultiChannelMeasurement
        {
            /// <summary>
            /// ProcessingResults is the only class key in this group; the rest are file extensions
            /// and base file names.
            /// </summary>
            public const string CFG_CLASS_PROCESSINGRESULTS = "ProcessingResults";

            /// <summary>
            /// All five extensions are ".xml", so these files can be told apart only by the base
            /// names below.
            /// </summary>
            public const string MEASUREMENT_FILE_EXTENSION = ".xml";
            public const string ROIs_FILE_EXTENSION = ".xml";
            public const string IMAGES_FILE_EXTENSION = ".xml";
            public const string RESULTS_FILE_EXTENSION = ".xml";
            public const string TRACKEDOBJ_FILE_EXTENSION = ".xml";

            public const string MEASUREMENT_FILE_NAME = "Measurement";
            public const string MEASUREMENT_ROIS_FILENAME = "ROIs";
            public const string MEASUREMENT_IMAGES_FILENAME = "Images";
            public const string MEASUREMENT_RESULTS_FILE_NAME = "Results";
            /// <summary>
            /// ResultsReference has no extension constant of its own, unlike the other five base
            /// names.
            /// </summary>
            public const string MEASUREMENT_RESULTS_REFERENCE_FILE_NAME = "ResultsReference";
            public const string MEASUREMENT_TRACKEDOBJ_FILENAME = "TrackedObjects";
        }

        public static class Objective
        {
            /// <summary>
            /// Configuration class for Microscope.Objective that contains informations about the environment, that is needed in order to obtain correct XY stage coordinates
            /// </summary>
            public const string CFG_METADATA_CLASS = "Optical Metadata";

            /// <summary>
            /// Configuration class for class HAL.Objective
            /// </summary>
            public const string CFG_OBJECTIVE_CLASS = "HAL.ObjectiveComponent";

            /// <summary>
            /// Configuration item FocalDistance
            /// </summary>
            public const string CFG_ITEM_FOCAL_DISTANCE = "Focal Distance";
            /// <summary>
            /// "Focal Distance Objective" is distinct from CFG_ITEM_FOCAL_DISTANCE and from the
            /// device key "Focal Distance Device".
            /// </summary>
            public const string CFG_ITEM_FOCAL_DISTANCE_OBJECTIVE = "Focal Distance Objective";
        }

        /// <summary>
        /// Page titles.
        /// </summary>
        public static class Pages
        {
            // Page titles
            public const string PAGE_TITLE_SETUP = "Setup";
            /// <summary>
            /// "Measurement" is also the text of BaseExperiment.CFG_CLASS_MEASUREMENT and of the
            /// ResultFilters measurement key, so only the constant tells these uses apart.
            /// </summary>
            public const string PAGE_TITLE_PREPARE = "Prepare";
            public const string PAGE_TITLE_MEASUREMENT = "Measurement";
            public const string PAGE_TITLE_EVAL = "Evaluation";
            public const string PAGE_TITLE_PLATE_DEF = "Plate Definition";
            public const string PAGE_TITLE_PLATE_BOTTOM = "Plate Bottom";

            /// <summary>
            /// The constant names of these four titles end in ADJUST, but their texts do not
            /// contain that word.
            /// </summary>
            public const string PAGE_TITLE_PLATE_WELL_ADJUST = "Well Adjustment";
            public const string PAGE_TITLE_AUTOFOCUS_ADJUST = "Autofocus";
            public const string PAGE_TITLE_STITCHING_ADJUST = "Stitching";
            public const string PAGE_TITLE_RAMPMODE_ADJUST = "Ramp Modes";
        }

        public static class Plate
        {
            // XML config analogous-names ('CFG_ITEM')

            /// <summary>
            /// X lenght in mm
            /// </summary>
            public const string Dimension_X = "X Dimension";
            /// <summary>
            /// Y length in mm
            /// </summary>
            public const string Dimension_Y = "Y Dimension";
            /// <summary>
            /// Plate_Thickness ("Thickness") and Bottom_Thickness ("Bottom Thickness") are two
            /// different keys.
            /// </summary>
            public const string Plate_Thickness = "Thickness";
            /// <summary>
            /// In the well count keys the axis comes first, as in "X Num of wells", matching the
            /// other X/Y keys of this class.
            /// </summary>
            public const string NumOfWells_X = "X Num of wells";
            public const string NumOfWells_Y = "Y Num of wells";
            /// <summary>
            /// X Position of well A1 in mm
            /// </summary>
            public const string A1_X = "A1 X Position";
            /// <summary>
            /// Y Position of well A1 in mm
            /// </summary>
            public const string A1_Y = "A1 Y Position";
            /// <summary>
            /// Length of a well along X direction in mm
            /// </summary>
            public const string WellSize_X = "X Well Size";
            /// <summary>
            /// Length of a well along Y direction in mm
            /// </summary>
            public const string WellSize_Y = "Y Well Size";
            /// <summary>
            /// distance between wells along X direction in mm
            /// </summary>
            public const string WellDistance_X = "X Well Distance";
            /// <summary>
            /// distance between wells along Y direction in mm
            /// </summary>
            public const string WellDistance_Y = "Y Well Distance";
            /// <summary>
            /// Location of well bottom in Z direction .
            /// </summary>
            public const string Bottom_Height = "Bottom Height";
            /// <summary>
            /// Thickness of well bottom.
            /// </summary>
            public const string Bottom_Thickness = "Bottom Thickness";
            /// <summary>
            /// Border widths and colors of wells and plate, and the control background color, are
            /// each a separate key.
            /// </summary>
            public const string WellBorderWidth = "Well border width";
            public const string PlateBorderWidth = "Plate border width";
            public const string ControlBackgroundColor = "Control background color";
            public const string PlateBorderColor = "Plate border color";
            public const string PlateBackgroundColor = "Plate background color";
            public const string WellBorderColor = "Well border color";
            /// <summary>
            /// WellType is a key, while Plate_CircleWells and Plate_RectangleWells hold the plain
            /// texts "Circle" and "Rectangle".
            /// </summary>
            public const string WellType = "Well Type";
            public const string Plate_CircleWells = "Circle";
            public const string Plate_RectangleWells = "Rectangle";
            /// <summary>
            /// The constant is named Path, but its key text is "Plate Image". The A1 positions in
            /// the plate image that follow are separate keys from A1_X and A1_Y.
            /// </summary>
            public const string Path = "Plate Image";
            public const string A1_X_Image = "A1 X Position in plate image";
            public const string A1_Y_Image = "A1 Y Position in plate image";
        }

        public static class Plates
        {
            /// <summary>
            /// Unlike the other base file names in def, this one includes its ".xml" extension.
            /// </summary>
            public const string DEFAULT_PLATES_FILENAME = "Default_Plates.xml";
        }

        public static class ResultFilters
        {
            /// <summary>
            /// The filter keys come as NAME and DESCR pairs for the measurement and for the range.
            /// </summary>
            public const string CFG_CLASS_RESULT_FILTERS = "ResultFilters";
            public const string CFG_CLASS_RESULT_FILTER = "ResultFilter";
            public const string CFG_CLASS_BLOB_DETAILS_FILTERS = "BlobDetailsFilters";
            public const string CFG_ITEM_MEASUREMENT_NAME = "Measurement";
            public const string CFG_ITEM_MEASUREMENT_DESCR = "Selected measurement as string";
            public const string CFG_ITEM_RANGE_NAME = "Range";
            public const string CFG_ITEM_RANGE_DESCR = "Range for filtering";
        }

        public static class Sybot
        {
            //File extensions
            public const string FILE_EXT_CONFIG = ".syb";  // filename extension
        }

        public static class Timeline
        {
            public const string CFG_ITEM_TRIGGER_MEASINDEX = "Measurement Index";
            public const string CFG_ITEM_SINGLE_TRIGGER = "Single trigger";
        }

        /// <summary>
        /// Configuration of visual settings, can be saved as '.pcov' files (Pure Configuration Of Visuals).
        /// </summary>
        public static class Visual
        {
            // visual settings configuration class
            public const string VISUAL_SETTINGS_CONFIGURATION_CLASS = "Visual Settings";

            /// <summary>
            /// Configuration item names
            /// </summary>
            public const string CFG_ITEM_BRIGHTNESS = "Brightness";
            /// <summary>
            /// The visual keys are single words with no spaces. "Enabled" is the same text as
            /// WellSettings.CFG_ITEM_WELL_ENABLED_NAME.
            /// </summary>
            public const string CFG_ITEM_TRANSPARENCY = "Transparency";
            public const string CFG_ITEM_COLOR = "Color";
            public const string CFG_ITEM_CONTRAST = "Contrast";
            public const string CFG_ITEM_NORMALIZATION = "Normalization";
            public const string CFG_ITEM_ENABLED = "Enabled";
            public const string CFG_ITEM_FILLED = "Filled";
            public const string CFG_ITEM_LINEWIDTH = "LineWidth";
        }

        public static class WellSettings
        {
            /// <summary>
            /// The well enabled key has its description text as a separate constant; the well name
            /// key is just "Well".
            /// </summary>
            public const string CFG_CLASS_WELL_SETTINGS = "WellSettings";
            public const string CFG_WELL_NAME = "Well";
            public const string CFG_ITEM_WELL_ENABLED_NAME = "Enabled";
            public const string CFG_ITEM_WELL_ENABLED_DESC = "Well enabled or disabled";
        }

        public static class Wizards
        {
            /// <summary>
            /// The plate adjust wizard has both a title, "Plate Adjustment", and a short title,
            /// "Plates".
            /// </summary>
            public const string WIZARD_TITLE_MICROSCOPE = "Microscope";
            public const string WIZARD_TITLE_PLATE_ADJUST = "Plate Adjustment";
            public const string WIZARD_SHORT_TITLE_PLATE_ADJUST = "Plates";
            public const string WIZARD_SHORT_TITLE_DEVICE_ADJUST = "Adjustment";
            public const string WIZARD_TITLE_CAMPAIGN = "Campaign";

            /// <summary>
            /// Configuration items
            /// </summary>
            public const string CFG_ITEM_LAST_EXPERIMENTS_ROOT = "LastExperimentPath";
            /// <summary>
            /// The last experiment key reads "LastExperimentPath", not the ROOT wording of its
            /// constant; both keys run their words together.
            /// </summary>
            public const string CFG_ITEM_LASTPLATENAME = "LastPlateName";
        }
    }
}
