/*
 * Shows a grid of the newest products from one product class and the classes beneath it, in a
 * DataList, for the current site language. On each load, Page_Load first reads the configured
 * money unit and then calls Bind. Bind fills the list from a cached DataTable, or on a cache miss
 * queries the database and caches the result. String properties parse attribute text into typed
 * fields and keep the old value when parsing fails. RowNum and ColumnsNum together cap how many
 * products are read, and ColumnsNum also sets the DataList's column count.
 */
#pragma warning disable 1591

namespace ASP {
    
    
    /// <summary>
    ///Controls_ProductModule 的类
    ///</summary>
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class Controls_ProductModule : global::System.Web.UI.UserControl {
        
        /// <summary>
        ///ProductList 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段。
        ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        ///</remarks>
        protected global::System.Web.UI.WebControls.DataList ProductList;
        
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
        /// The defaults give a 5 by 3 grid, so Bind reads at most 15 products.
        /// </summary>
        protected int _rowNum = 5;
        
        protected int _columnsNum = 3;
        
        protected int _titleLength = 15;
        
        protected int _shortContentLength = 15;
        
        protected string _width = "100";
        
        protected string _height = "100";
        
        protected bool _showShortContent = true;
        
        protected bool _showProductNumber = true;
        
        protected bool _showPrice = true;
        
        /// <summary>
        /// This currency sign is used only when the configured lookup in Page_Load fails.
        /// </summary>
        protected string _moneyUnit = "￥";
        
        protected void Page_Load(object sender, System.EventArgs e) {
            try {
                // The unit is read on every load and is not cached with the product table. If the
                // lookup throws, the empty catch keeps the previous value. It is set before Bind,
                // so it is already in place when DataBind runs.
                _moneyUnit = PelsaVio.Web.Website.GetMenuConfigHtmlValue("MoneyUnit");
            }
            catch {
            }
            Bind();
        }
        
        protected void Bind() {
            System.Data.DataTable productTable;
            // As in the picture list, the key leaves out the row count and column count,
            // so those changes do not show until the entry expires.
            string cacheKey = string.Concat("ProductModule", _classId, this.ID, PelsaVio.Web.Website.GetLanguage());
            if (System.Web.HttpContext.Current.Cache[cacheKey] == null) {
                // This is applied only on a cache miss. On a hit, the columns come from the
                // ColumnsNum setter or from the DataList's existing value.
                ProductList.RepeatColumns = _columnsNum;
                PelsaVio.Data.DbFactory factory = new PelsaVio.Data.DbFactory();
                PelsaVio.Data.IDb db = factory.DriverDb();
                db.Open();
                try {
                    // The whole ProductClass table is read and passed to ChildIdList with the id
                    // column, the parent column and _classId as the start id. Its output is placed
                    // inside IN (...), so it must be a comma-separated id list.
                    System.Data.DataTable classTable = db.DataTable("OrderId,ClassName,FileName,ParentId,ProductClassId", "ProductClass", "", "OrderId ASC");
                    string childIds = PelsaVio.Web.Function.ChildIdList(classTable, "ProductClassId", "ParentId", _classId.ToString(), true);
                    // RowNum 2 and ColumnsNum 4 give TOP 8. ProductNumber and Price are read here,
                    // which the picture list does not select.
                    string fields = string.Format("TOP {0} ClassName,ProductId,ProductName,ProductNumber,Price,PicPathSmall,ProductShortContent,FileName", _rowNum * _columnsNum);
                    string where = string.Format("SiteLanguage={0}  AND ProductClassId IN ({1})", PelsaVio.Web.Website.GetLanguage(), childIds);
                    // Products are sorted by newest AddTime first, then lowest OrderId, then
                    // highest ProductId to break ties.
                    productTable = db.DataTable(fields, "ProductList", where, "AddTime DESC,OrderId ASC,ProductId DESC");
                }
                finally {
                    // The connection is released even if a query throws; the exception then
                    // propagates and the cache stays empty for this key.
                    db.Close();
                }
                // There is no absolute expiry, only a 10-minute sliding one. A price changed in
                // the database can stay stale in this list for as long as the entry keeps being
                // read within each 10-minute window.
                System.Web.HttpContext.Current.Cache.Insert(cacheKey, productTable, null, System.DateTime.MaxValue, System.TimeSpan.FromMinutes(10));
            }
            else {
                productTable = (System.Data.DataTable)System.Web.HttpContext.Current.Cache[cacheKey];
            }
            ProductList.DataSource = productTable;
            ProductList.DataBind();
        }
        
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
        
        /// <summary>
        /// Convert.ToBoolean takes True or False in any case and turns a null string into false.
        /// Other text throws, which the catch ignores, so the flag keeps its previous value.
        /// </summary>
        public string ShowProductNumber {
            get {
                return _showProductNumber.ToString();
            }
            set {
                try {
                    _showProductNumber = System.Convert.ToBoolean(value);
                }
                catch {
                }
            }
        }
        
        public string ShowPrice {
            get {
                return _showPrice.ToString();
            }
            set {
                try {
                    _showPrice = System.Convert.ToBoolean(value);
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
        /// Convert.ToInt32 maps a null string to 0 and throws on non-numeric or out-of-range text,
        /// which leaves the old value. A value of 0 yields TOP 0 and an empty list.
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
                    // _columnsNum is assigned first, so if this line throws, the new count is
                    // still kept for Bind's next cache miss.
                    ProductList.RepeatColumns = _columnsNum;
                }
                catch {
                }
            }
        }
        
        /// <summary>
        /// A null string gives 0, which then becomes the start id for ChildIdList.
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
        
        /// <summary>
        /// This passes straight through to the DataList, so ProductList must exist when it is read
        /// or set.
        /// </summary>
        public string CssClass {
            get {
                return ProductList.CssClass;
            }
            set {
                ProductList.CssClass = value;
            }
        }
    }
}

#pragma warning restore 1591
