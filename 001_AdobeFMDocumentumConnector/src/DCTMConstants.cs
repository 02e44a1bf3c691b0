/*
 * Gathers the names and values the connector uses with a Documentum repository: object type tags
 * and type names, attribute names, relation names, format and extension strings, registry and ini
 * keys, and limits. Several arrays and one list are built from fields declared above them. C# runs
 * static field initializers in textual order, so moving one of those above a field it copies would
 * leave a null in it. All fields are public static and not readonly, so a value changed anywhere
 * is seen by every caller. Custom attribute names found at run time go into one shared list with
 * add and clear helpers.
 */
using System;
using System.Collections.Generic;

namespace Adobe.FM.Documentum.Connector
{
    internal class DCTMConstants
    {
        // docbase constants
        public static String FOLDER_TYPE_ID = "0b";
        /// <summary>
        /// A Documentum object id starts with a two-character tag that gives its type; these are
        /// the folder, cabinet and document tags, kept as strings like the id itself.
        /// </summary>
        public static String CABINET_TYPE_ID = "0c";
        public static String DOCUMENT_TYPE_ID = "09";

        //Documentum setting
        public static int QUERY_MAX_RESULT = 500;

        // document mapping constants
        public static String ATTR_ID = "r_object_id";
        /// <summary>
        /// Each ATTR_ value is the repository attribute name, and the C# name gives the connector's
        /// meaning for it, which can differ from the attribute's spelling: ATTR_FORMAT reads
        /// a_content_type and ATTR_USER_COMMENT reads log_entry.
        /// </summary>
        public static String ATTR_NAME = "object_name";
        public static String ATTR_TITLE = "title";
        public static String ATTR_SUBJECT = "subject";
        public static String ATTR_KEYWORDS = "keywords";
        public static String ATTR_AUTHORS = "authors";
        public static String ATTR_FORMAT = "a_content_type";
        public static String ATTR_TYPE = "r_object_type";
        public static String ATTR_USER_COMMENT = "log_entry";
        public static String ATTR_IS_HIDDEN = "a_is_hidden";
        public static String ATTR_IS_PRIVATE = "is_private";
        public static String ATTR_OWNER_NAME = "owner_name";
        public static String ATTR_CREATION_DATE = "r_creation_date";
        public static String ATTR_CHECKED_OUT_BY = "r_lock_owner";
        public static String ATTR_CHECKED_OUT_DATE = "r_lock_date";
        public static String ATTR_CHECKED_OUT_MACHINE = "r_lock_machine";
        public static String ATTR_VERSION_LABEL = "r_version_label";
        public static String ATTR_VERSION_ROOT_ID = "i_chronicle_id";
        public static String ATTR_VERSION_IS_LATEST = "i_latest_flag";
        public static String ATTR_VERSION_BRANCH_COUNT = "i_branch_cnt";
        /// <summary>
        /// ATTR_VERSION_IS_CURRENT is backed by the i_has_folder attribute, not by the CURRENT
        /// label held in CURRENT_VERSION_LABEL below.
        /// </summary>
        public static String ATTR_VERSION_IS_CURRENT = "i_has_folder";
        public static String ATTR_VERSION_IS_FROZEN = "r_frozen_flag";
        public static String ATTR_VERSION_IS_IMMUTABLE = "r_immutable_flag";
        public static String ATTR_APPLICATION_NAME = "a_category";
        public static String ATTR_IS_VIRTUAL_DOC = "r_is_virtual_doc";
        public static String ATTR_LINK_COUNT = "r_link_cnt";
        public static String ATTR_RELATION_PARENT_ID = "parent_id";
        public static String ATTR_RELATION_CHILD_ID = "child_id";
        public static String ATTR_RELATION_PEER_LINK_LABEL = "child_label";
        public static String ATTR_RELATION_CHILD_LINK_LABEL = "version_label";
        public static String ATTR_RELATION_COMPONENT_ID = "component_id";
        public static String ATTR_RELATION_CONTAIN_TYPE = "a_contain_type";
        public static String ATTR_RELATION_NAME = "relation_name";
        /// <summary>
        /// These two are values of the a_contain_type attribute rather than attribute names, and
        /// they are written in upper case.
        /// </summary>
        public static String ATTR_RELATION_CONTAIN_TYPE_CHILD_LINK = "CHILD_LINK";
        public static String ATTR_RELATION_CONTAIN_TYPE_ENTITY = "ENTITY";
        /// <summary>
        /// A value stored in r_version_label, not an attribute name; r_version_label is a repeating
        /// attribute, so an object can carry this label alongside a numeric one.
        /// </summary>
        public static String CURRENT_VERSION_LABEL = "CURRENT";

        //peer link
        public static String PEER_LINK_RELATION_TYPE = "dm_relation";
        public static String CHILD_LINK_RELATION_TYPE = "dmr_containment";
        public static String PEER_LINK_RELATION_TYPE_NAME = "peer";
        /// <summary>
        /// Attribute names are scoped to their object type, so the same text, such as description
        /// here and in ATTR_FORMAT_DESCRIPTION, names attributes of different types.
        /// </summary>
        public static String ATTR_PEER_RELATION_DESCRIPTION = "description";
        public static String ATTR_VIRTUAL_DOCUMENT_RELATION_ORDER_NO = "order_no";
        public static String ATTR_VIRTUAL_DOCUMENT_RELATION_DESCRIPTION = "a_contain_desc";

        public static String FM_ATTR = "~FRAMEMAKER~";
        /// <summary>
        /// These three fields must stay above BASE_TYPES, whose initializer copies their values.
        /// </summary>
        public static String FOLDER_TYPE_NAME = "dm_folder";
        public static String CABINET_TYPE_NAME = "dm_cabinet";
        public static String DOCUMENT_TYPE_NAME = "dm_document";

        /// <summary>
        /// Filled from the three type-name fields during initialization; later changes to those
        /// fields do not reach this array.
        /// </summary>
        public static String[] BASE_TYPES = { DOCUMENT_TYPE_NAME, FOLDER_TYPE_NAME, CABINET_TYPE_NAME };
        public static bool SEARCH_SUB_TYPES = true;
        /// <summary>
        /// Refers to the same array object as BASE_TYPES, not a copy, so writing an element through
        /// either name changes both.
        /// </summary>
        public static String[] SEARCHABLE_TYPES = BASE_TYPES; 

        public static String ATTR_FORMAT_NAME = "name";
        public static String ATTR_FORMAT_CLASS = "format_class";
        public static String ATTR_FORMAT_DESCRIPTION = "description";

        public static String ATTR_USER_NAME = "user_name";
        public static String ATTR_USER_LOGIN_NAME = "user_login_name";
        public static String FILE_NAME_VALUE = "FileName";

        // UCF Constants
        public static String UCF_VIEWED_REGISTRY_KEY = @"Software\Documentum\Common\ViewFiles";
        /// <summary>
        /// Registry subkey paths with no hive; the verbatim strings keep each backslash as one
        /// literal character.
        /// </summary>
        public static String UCF_CHECK_OUT_REGISTRY_KEY = @"Software\Documentum\Common\WorkingFiles";
        public static String DRL_PROTOCOL_ID = "dctm://";
        public static String DRL_OBJECT_SPEC = "DMS_OBJECT_SPEC";
        public static String DRL_OBJECT_ID = "OBJECT_ID";
        public static String DRL_RELATION_ID = "RELATION_ID";
        public static String DRL_CHRONICLE_ID = "CHRONICLE_ID";
        public static String DRL_DMS_VNUM = "DMS_VNUM";
        public static String DRL_DMS_VLAB = "DMS_VLAB";
        public static String DRL_DMS_ANCHOR = "DMS_ANCHOR";
        public static String UNKNOWN_FORMAT = "unknown";

        //Format Constants
        public static String FM_DOC_FORMAT = "fm_doc_format";
        public static String FM_MIF_FORMAT = "fm_mif_format";
        public static String FM_BOOK_FORMAT = "fm_book_format";
        public static String FM_BOOK_MIF_FORMAT = "fm_book_mif_format";

        //peer link no format mapping
        public static System.String[] extensionListNoMappingArray = new System.String[] { "aif", "aiff", "asf", "au", "avi",
																"bmp", "cgm", "dib", "dxf", "emf",
																"eps", "flv", "fmg", "fmv", "gem", "gif",
																"hgl", "ico", "igs", "ivf", "kar", "m1v",
																"m3u", "mid", "mp2", "mp3", "mpe", "mpg", "vsd",
																"pcx", "pdf", "png", "qt", "svg", "swf", "wmf", "wmv"};

        /// <summary>
        /// A List copy of the array above, made once during initialization. Contains on it compares
        /// strings exactly, so a lookup must pass a lowercase extension with no dot: pdf matches,
        /// but PDF or .pdf does not.
        /// </summary>
        public static List<String> extensionListNoMapping = new List<String>(extensionListNoMappingArray);

         

        //Format Constants
        public static String FM_FORMAT = "fm";
        public static String BOOK_FORMAT = "book";
        public static String MIF_FORMAT = "mif";
        public static String XML_FORMAT = "xml";
        public static String JPG_FORMAT = "jpg";
        public static String JEPG_FORMAT = "jpeg";
        public static String JPX_FORMAT = "jpx";
        public static String JPF_FORMAT = "jpf";
        public static String JPC_FORMAT = "jpc";
        public static String J2K_FORMAT = "j2k";
        public static String J2C_FORMAT = "j2c";
        public static String JEPG2000_FORMAT = "jp2";
        public static String AI_FORMAT = "ai";
        public static String PSD_FORMAT = "psd";
        public static String MSDOC_FORMAT = "doc";
        public static String MSXDOC_FORMAT = "docx";
        public static String PICT_FORMAT = "pct";
        public static String TIF_FORMAT = "tif";
        public static String TIFF_FORMAT = "tiff";
        public static String mp4_FORMAT = "mp4";
        public static String mpeg_FORMAT = "mpeg";
        public static String mpg_FORMAT = "mpg";
        public static String mpa_FORMAT = "mpa";
        public static String aifc_FORMAT = "aifc";
        public static String DRW_FORMAT = "drw";
        public static String MOV_FORMAT = "mov";
        public static String WAV_FORMAT = "wav";
        public static String PPTXFORMAT = "pptx";
        
        //Type constants
        public static String DCTM_FM_TYPE_NAME = "adobe_fm_document";
        /// <summary>
        /// Custom repository type names for the four FrameMaker file kinds; all four are gathered
        /// in DCTM_FRAME_TYPE_NAMES below.
        /// </summary>
        public static String DCTM_MIF_TYPE_NAME = "adobe_fm_mif_document";
        public static String DCTM_BOOK_TYPE_NAME = "adobe_fm_book_document";
        public static String DCTM_BOOK_MIF_TYPE_NAME = "adobe_fm_book_mif_document";

        /// <summary>
        /// Repository format names, which often differ from the extension strings above: the jpeg
        /// format sits beside the jpg and jpeg extensions, and tiff beside tif and tiff.
        /// </summary>
        public static String DCTM_FM_TYPE_NAME_DOC = "maker";
        public static String DCTM_BOOK_TYPE_NAME_DOC = "mbook";
        public static String DCTM_BOOK_TYPE_NAME_DITA = "dita";
        public static String DCTM_BOOK_TYPE_NAME_DITAMAP = "ditamap";
        public static String DCTM_BOOK_TYPE_NAME_JPG = "jpeg";
        public static String DCTM_BOOK_TYPE_NAME_AI = "illustrator";
        public static String DCTM_BOOK_TYPE_NAME_PSD = "photoshop8";
        public static String DCTM_BOOK_TYPE_NAME_DOCMSW = "msw";
        public static String DCTM_BOOK_TYPE_NAME_DOCMSWX = "msw12";
        public static String DCTM_BOOK_TYPE_NAME_JPG2000 = "jpeg2000";
        public static String DCTM_BOOK_TYPE_NAME_PICT = "pict";
        public static String DCTM_BOOK_TYPE_NAME_TIFF = "tiff";
        public static String DCTM_BOOK_TYPE_NAME_mp4 = "mpeg-4a";
        public static String DCTM_BOOK_TYPE_NAME_aifc = "aiff-c";
        public static String DCTM_BOOK_TYPE_NAME_DRW = "ptcdrw";
        public static String DCTM_BOOK_TYPE_NAME_QT = "quicktime";
        public static String DCTM_BOOK_TYPE_NAME_MPEG = "mpeg";
        public static String DCTM_BOOK_TYPE_NAME_WAVE = "wave";
        public static String DCTM_BOOK_TYPE_NAME_PPT12 = "ppt12"; // ppt and pptx combined.
        
        /// <summary>
        /// Copies the four type names during initialization, so it must stay below them.
        /// </summary>
        public static String[] DCTM_FRAME_TYPE_NAMES = { DCTM_FM_TYPE_NAME , DCTM_MIF_TYPE_NAME, DCTM_BOOK_TYPE_NAME, DCTM_BOOK_MIF_TYPE_NAME };

        /// <summary>
        /// The seven attributes that hold boolean values, such as a_is_hidden and i_latest_flag.
        /// </summary>
        public static String[] BOOLEAN_ATTRIBUTE_LIST = 
            {    ATTR_IS_HIDDEN, 
                ATTR_IS_PRIVATE, 
                ATTR_VERSION_IS_LATEST, 
                ATTR_VERSION_IS_CURRENT,
                ATTR_VERSION_IS_FROZEN,
                ATTR_VERSION_IS_IMMUTABLE, 
                ATTR_IS_VIRTUAL_DOC
            };

        /// <summary>
        /// Twenty-five attributes. It includes a_is_hidden but not is_private, so is_private is the
        /// one member of BOOLEAN_ATTRIBUTE_LIST missing here.
        /// </summary>
        public static String[] COMPLETE_OBJECT_ATTRIBUTE_LIST = 
            {   ATTR_ID,
                ATTR_NAME, 
                ATTR_TITLE, 
                ATTR_SUBJECT, 
                ATTR_KEYWORDS, 
                ATTR_AUTHORS, 
                ATTR_FORMAT, 
                ATTR_TYPE, 
                ATTR_USER_COMMENT, 
                ATTR_IS_HIDDEN, 
                ATTR_OWNER_NAME, 
                ATTR_CREATION_DATE, 
                ATTR_CHECKED_OUT_BY, 
                ATTR_CHECKED_OUT_DATE, 
                ATTR_CHECKED_OUT_MACHINE, 
                ATTR_VERSION_LABEL, 
                ATTR_VERSION_ROOT_ID, 
                ATTR_VERSION_IS_LATEST, 
                ATTR_VERSION_BRANCH_COUNT, 
                ATTR_VERSION_IS_CURRENT, 
                ATTR_VERSION_IS_FROZEN, 
                ATTR_VERSION_IS_IMMUTABLE,
                ATTR_IS_VIRTUAL_DOC,
                ATTR_LINK_COUNT,
                ATTR_APPLICATION_NAME
            };

        /// <summary>
        /// Nine attributes, led by r_object_id, covering the lock fields, log_entry and the version
        /// fields.
        /// </summary>
        public static String[] ATTRIBUTE_LIST_TO_UPDATE_POST_CHECK_IN =
            {
                ATTR_ID,
                ATTR_CHECKED_OUT_BY,
                ATTR_CHECKED_OUT_DATE,
                ATTR_CHECKED_OUT_MACHINE, 
                ATTR_USER_COMMENT,
                ATTR_VERSION_LABEL,
                ATTR_VERSION_IS_LATEST,
                ATTR_VERSION_BRANCH_COUNT,
                ATTR_VERSION_IS_CURRENT 
            };

        public static String[] ATTRIBUTE_LIST_TO_UPDATE_POST_CHECK_OUT =
            {
                ATTR_CHECKED_OUT_BY,
                ATTR_CHECKED_OUT_DATE,
                ATTR_CHECKED_OUT_MACHINE
            };

        /// <summary>
        /// Holds the same three lock attributes as the check-out list but is a separate array, so
        /// changing an element in one leaves the other as it is.
        /// </summary>
        public static String[] ATTRIBUTE_LIST_TO_UPDATE_POST_CANCEL_CHECK_OUT =
            {
                ATTR_CHECKED_OUT_BY,
                ATTR_CHECKED_OUT_DATE,
                ATTR_CHECKED_OUT_MACHINE
            }; 

        public static int MAX_SEARCH_RESULT_SET = 10000;

        /// <summary>
        /// DCTMINIFILE begins with a backslash and the two ini keys end with one, so plain
        /// concatenation on those sides already supplies the separator.
        /// </summary>
        public static String DCTMINIFILE = @"\Documentum\documentum.ini";
        public static String DCTM_CHKDOUT_INI_KEY = @"Documentum\Common\WorkingFiles\";
        public static String DCTM_VIEWED_INI_KEY = @"Documentum\Common\ViewFiles\";
        public static int MAX_FILEPATH_LEN = 1024;

        /// <summary>
        /// Static, so one value is shared by every caller in the process; the property only reads
        /// and writes the field below.
        /// </summary>
        public static String contentTypetoSet { get { return m_contentTypetoSet; } set { m_contentTypetoSet = value; } }
        private static String m_contentTypetoSet = "";

        /// <summary>
        /// Shared list of custom attribute names that lasts for the whole process until
        /// ClearCustomAttributeDict empties it.
        /// </summary>
        public static List<String> CustAttributeList = new List<String>();

        public static void AddtoCustomAttributeDict(String attrName)
        {
            // Contains compares exactly and with case, so names stay unique in insertion order:
            // adding title twice keeps one entry, but Title and title are both kept.
            if (!CustAttributeList.Contains(attrName))
            CustAttributeList.Add(attrName); 
        }

        public static void ClearCustomAttributeDict()
        {
            // Empties the list in place, so any code holding a reference to CustAttributeList sees
            // it empty too.
            CustAttributeList.Clear();
        }
    }
}
