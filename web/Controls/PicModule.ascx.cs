/*
 * Shows a grid of recent pictures from one picture class and the classes beneath it, in a
 * DataList, for the current site language. Page_Load calls Bind on every request. Bind reads the
 * class table and picture rows from the database only when the cache has no table for this class
 * id, control ID and language; otherwise it reuses the cached DataTable. The string properties
 * parse text from tag attributes or code into the typed fields and keep the old value when parsing
 * fails. RowNum and ColumnsNum together cap how many pictures are read.
 */
#pragma warning disable 1591

namespace ASP {
    
    
    /// <summary>
    ///Controls_PicModule 的类
    ///</summary>
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class Controls_PicModule : global::System.Web.UI.UserControl {
        
        /// <summary>
        ///PicList 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段。
        ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        ///</remarks>
        protected global::System.Web.UI.WebControls.DataList PicList;
        
        /// <summary>
        ///_classId 字段。
        ///</summary>
        protected int _classId;
        
        /// <summary>
        ///_showClassName 字段。
        ///</summary>
        protected bool _showClassName;
        
        /// <summary>
        ///Profile 属性。
        ///</summary>
        /// <remarks>
        ///自动生成的属性。
        ///</remarks>
        protected new System.Web.Profile.DefaultProfile Profile {
            // Casts the request's profile to DefaultProfile; the new modifier hides the base
            // member of the same name.
            get {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        /// <summary>
        ///ApplicationInstance 属性。
        ///</summary>
        /// <remarks>
        ///自动生成的属性。
        ///</remarks>
        protected new global::ASP.global_asax ApplicationInstance {
            get {
                return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        /// <summary>
        /// The defaults give a 5 by 3 grid, so Bind asks for TOP 15 rows unless RowNum or
        /// ColumnsNum change it.
        /// </summary>
        protected int _rowNum = 5;
        
        protected int _columnsNum = 3;
        
        protected int _titleLength = 15;
        
        protected int _shortContentLength = 15;
        
        protected string _width = "100";
        
        protected string _height = "100";
        
        protected bool _showShortContent = true;
        
        protected void Page_Load(object sender, System.EventArgs e) {
            Bind();
        }
        
        protected void Bind() {
            System.Data.DataTable picTable;
            // The cache key holds the class id, control ID and site language but not the row count
            // or column count, so those changes do not show until the entry expires.
            string cacheKey = string.Concat("PicModule", _classId, this.ID, PelsaVio.Web.Website.GetLanguage());
            if (System.Web.HttpContext.Current.Cache[cacheKey] == null) {
                // This runs only on a cache miss. On a hit, the column count comes from the
                // ColumnsNum setter or from the value the DataList already has.
                PicList.RepeatColumns = _columnsNum;
                PelsaVio.Data.DbFactory factory = new PelsaVio.Data.DbFactory();
                PelsaVio.Data.IDb db = factory.DriverDb();
                db.Open();
                try {
                    // The whole class table is loaded and passed to ChildIdList with the id
                    // column, the parent column and _classId as the start id. Its result goes
                    // inside SQL IN (...), so it must be a comma-separated id list.
                    System.Data.DataTable classTable = db.DataTable("OrderId,ClassName,FileName,ParentId,PicClassId", "PicClass", "", "OrderId ASC");
                    string childIds = PelsaVio.Web.Function.ChildIdList(classTable, "PicClassId", "ParentId", _classId.ToString(), true);
                    // The row cap is rows times columns: RowNum 4 and ColumnsNum 3 give TOP 12.
                    string fields = string.Format("TOP {0} ClassName,PicId,Title,PicPathSmall,PicShortContent,FileName", _rowNum * _columnsNum);
                    string where = string.Format("SiteLanguage={0}  AND PicClassId IN ({1})", PelsaVio.Web.Website.GetLanguage(), childIds);
                    picTable = db.DataTable(fields, "PicList", where, "AddTime DESC,OrderId ASC ,PicId DESC");
                }
                finally {
                    // The connection is closed even if a query throws; the exception still
                    // propagates and nothing is cached.
                    db.Close();
                }
                // DateTime.MaxValue means no absolute expiry, and the 10-minute sliding expiry
                // keeps the entry alive while it is read at least once every 10 minutes. New
                // pictures may not show until the list goes unread that long or the cache drops
                // the entry.
                System.Web.HttpContext.Current.Cache.Insert(cacheKey, picTable, null, System.DateTime.MaxValue, System.TimeSpan.FromMinutes(10));
            }
            else {
                picTable = (System.Data.DataTable)System.Web.HttpContext.Current.Cache[cacheKey];
            }
            PicList.DataSource = picTable;
            PicList.DataBind();
        }
        
        /// <summary>
        /// Convert.ToBoolean accepts True or False in any case and turns a null string into false.
        /// Any other text throws, the empty catch swallows the error, and the field keeps its
        /// previous value.
        /// </summary>
        public string ShowClassName {
            get {
                return _showClassName.ToString();
            }
            set {
                try {
                    _showClassName = System.Convert.ToBoolean(value);
                }
                catch {
                }
            }
        }
        
        public string ShowShortContent {
            get {
                return _showShortContent.ToString();
            }
            set {
                try {
                    _showShortContent = System.Convert.ToBoolean(value);
                }
                catch {
                }
            }
        }
        
        public string TitleLength {
            get {
                return _titleLength.ToString();
            }
            set {
                try {
                    _titleLength = System.Convert.ToInt32(value);
                }
                catch {
                }
            }
        }
        
        public string ShortContentLength {
            get {
                return _shortContentLength.ToString();
            }
            set {
                try {
                    _shortContentLength = System.Convert.ToInt32(value);
                }
                catch {
                }
            }
        }
        
        /// <summary>
        /// Convert.ToInt32 turns a null string into 0 and throws on non-numeric or out-of-range
        /// text, which leaves the old value in place. A value of 0 makes Bind request TOP 0, so no
        /// pictures are shown.
        /// </summary>
        public string RowNum {
            get {
                return _rowNum.ToString();
            }
            set {
                try {
                    _rowNum = System.Convert.ToInt32(value);
                }
                catch {
                }
            }
        }
        
        public string ColumnsNum {
            get {
                return _columnsNum.ToString();
            }
            set {
                try {
                    _columnsNum = System.Convert.ToInt32(value);
                    // _columnsNum is stored before this line, so if this assignment throws, the
                    // catch still keeps the new count for the next cache miss.
                    PicList.RepeatColumns = _columnsNum;
                }
                catch {
                }
            }
        }
        
        /// <summary>
        /// A null string gives class 0, which becomes the start id passed to ChildIdList.
        /// </summary>
        public string ClassId {
            get {
                return _classId.ToString();
            }
            set {
                try {
                    _classId = System.Convert.ToInt32(value);
                }
                catch {
                }
            }
        }
        
        public string Width {
            get {
                return _width;
            }
            set {
                _width = value;
            }
        }
        
        public string Height {
            get {
                return _height;
            }
            set {
                _height = value;
            }
        }
        
        public string CssClass {
            get {
                return PicList.CssClass;
            }
            set {
                PicList.CssClass = value;
            }
        }
    }
}

#pragma warning restore 1591
