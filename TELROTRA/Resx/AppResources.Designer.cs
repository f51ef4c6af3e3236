namespace TELROTRA.Resx {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class AppResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AppResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TELROTRA.Resx.AppResources", typeof(AppResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string A_LOTNO {
            get {
                return ResourceManager.GetString("A_LOTNO", resourceCulture);
            }
        }
        
        public static string AF_MEAS {
            get {
                return ResourceManager.GetString("AF_MEAS", resourceCulture);
            }
        }
        
        public static string Auto {
            get {
                return ResourceManager.GetString("Auto", resourceCulture);
            }
        }
        
        public static string B_LOTNO {
            get {
                return ResourceManager.GetString("B_LOTNO", resourceCulture);
            }
        }
        
        public static string BCD {
            get {
                return ResourceManager.GetString("BCD", resourceCulture);
            }
        }
        
        public static string BCD_QTY {
            get {
                return ResourceManager.GetString("BCD_QTY", resourceCulture);
            }
        }
        
        public static string BOX_QTY {
            get {
                return ResourceManager.GetString("BOX_QTY", resourceCulture);
            }
        }
        
        public static string CAR_TYPE {
            get {
                return ResourceManager.GetString("CAR_TYPE", resourceCulture);
            }
        }
        
        public static string CHCEK {
            get {
                return ResourceManager.GetString("CHCEK", resourceCulture);
            }
        }
        
        public static string CHECK_DIV {
            get {
                return ResourceManager.GetString("CHECK_DIV", resourceCulture);
            }
        }
        
        public static string CHECK_IP {
            get {
                return ResourceManager.GetString("CHECK_IP", resourceCulture);
            }
        }
        
        public static string CHK_AF {
            get {
                return ResourceManager.GetString("CHK_AF", resourceCulture);
            }
        }
        
        public static string CHK_BF {
            get {
                return ResourceManager.GetString("CHK_BF", resourceCulture);
            }
        }
        
        public static string CHK_DATE {
            get {
                return ResourceManager.GetString("CHK_DATE", resourceCulture);
            }
        }
        
        public static string CHK_DIV {
            get {
                return ResourceManager.GetString("CHK_DIV", resourceCulture);
            }
        }
        
        public static string CHK_DIV_CODE {
            get {
                return ResourceManager.GetString("CHK_DIV_CODE", resourceCulture);
            }
        }
        
        public static string CHK_ITEM {
            get {
                return ResourceManager.GetString("CHK_ITEM", resourceCulture);
            }
        }
        
        public static string CHK_SEQ {
            get {
                return ResourceManager.GetString("CHK_SEQ", resourceCulture);
            }
        }
        
        public static string CLASSIFY {
            get {
                return ResourceManager.GetString("CLASSIFY", resourceCulture);
            }
        }
        
        public static string CLEAR {
            get {
                return ResourceManager.GetString("CLEAR", resourceCulture);
            }
        }
        
        public static string COCD_Label {
            get {
                return ResourceManager.GetString("COCD_Label", resourceCulture);
            }
        }
        
        public static string COCD_Place {
            get {
                return ResourceManager.GetString("COCD_Place", resourceCulture);
            }
        }
        
        public static string CONFIRM {
            get {
                return ResourceManager.GetString("CONFIRM", resourceCulture);
            }
        }
        
        public static string CONFIRM_QTY {
            get {
                return ResourceManager.GetString("CONFIRM_QTY", resourceCulture);
            }
        }
        
        public static string COUNT {
            get {
                return ResourceManager.GetString("COUNT", resourceCulture);
            }
        }
        
        public static string CREATE_BCD {
            get {
                return ResourceManager.GetString("CREATE_BCD", resourceCulture);
            }
        }
        
        public static string CUST {
            get {
                return ResourceManager.GetString("CUST", resourceCulture);
            }
        }
        
        public static string CUST_ITEM {
            get {
                return ResourceManager.GetString("CUST_ITEM", resourceCulture);
            }
        }
        
        public static string CUSTOMER {
            get {
                return ResourceManager.GetString("CUSTOMER", resourceCulture);
            }
        }
        
        public static string DATE {
            get {
                return ResourceManager.GetString("DATE", resourceCulture);
            }
        }
        
        public static string DEF_TYPE {
            get {
                return ResourceManager.GetString("DEF_TYPE", resourceCulture);
            }
        }
        
        public static string DELETE {
            get {
                return ResourceManager.GetString("DELETE", resourceCulture);
            }
        }
        
        public static string DOCNO {
            get {
                return ResourceManager.GetString("DOCNO", resourceCulture);
            }
        }
        
        public static string DONO {
            get {
                return ResourceManager.GetString("DONO", resourceCulture);
            }
        }
        
        public static string DWTMCD {
            get {
                return ResourceManager.GetString("DWTMCD", resourceCulture);
            }
        }
        
        public static string E_DATE {
            get {
                return ResourceManager.GetString("E_DATE", resourceCulture);
            }
        }
        
        public static string END {
            get {
                return ResourceManager.GetString("END", resourceCulture);
            }
        }
        
        public static string EQUIP_NAME {
            get {
                return ResourceManager.GetString("EQUIP_NAME", resourceCulture);
            }
        }
        
        public static string EXIT {
            get {
                return ResourceManager.GetString("EXIT", resourceCulture);
            }
        }
        
        public static string EXIT_MESG {
            get {
                return ResourceManager.GetString("EXIT_MESG", resourceCulture);
            }
        }
        
        public static string FACTORY_REQ {
            get {
                return ResourceManager.GetString("FACTORY_REQ", resourceCulture);
            }
        }
        
        public static string FIFO {
            get {
                return ResourceManager.GetString("FIFO", resourceCulture);
            }
        }
        
        public static string FROM {
            get {
                return ResourceManager.GetString("FROM", resourceCulture);
            }
        }
        
        public static string ID_Label {
            get {
                return ResourceManager.GetString("ID_Label", resourceCulture);
            }
        }
        
        public static string ID_Place {
            get {
                return ResourceManager.GetString("ID_Place", resourceCulture);
            }
        }
        
        public static string INIT {
            get {
                return ResourceManager.GetString("INIT", resourceCulture);
            }
        }
        
        public static string INP_TYPE {
            get {
                return ResourceManager.GetString("INP_TYPE", resourceCulture);
            }
        }
        
        public static string INQTY {
            get {
                return ResourceManager.GetString("INQTY", resourceCulture);
            }
        }
        
        public static string INQUIRY {
            get {
                return ResourceManager.GetString("INQUIRY", resourceCulture);
            }
        }
        
        public static string INTERFACE {
            get {
                return ResourceManager.GetString("INTERFACE", resourceCulture);
            }
        }
        
        public static string IP_Label {
            get {
                return ResourceManager.GetString("IP_Label", resourceCulture);
            }
        }
        
        public static string IP_Place {
            get {
                return ResourceManager.GetString("IP_Place", resourceCulture);
            }
        }
        
        public static string ITEM_CLICK {
            get {
                return ResourceManager.GetString("ITEM_CLICK", resourceCulture);
            }
        }
        
        public static string ITEMCD {
            get {
                return ResourceManager.GetString("ITEMCD", resourceCulture);
            }
        }
        
        public static string ITEMCD2 {
            get {
                return ResourceManager.GetString("ITEMCD2", resourceCulture);
            }
        }
        
        public static string ITEMCD3 {
            get {
                return ResourceManager.GetString("ITEMCD3", resourceCulture);
            }
        }
        
        public static string ITEMNAME {
            get {
                return ResourceManager.GetString("ITEMNAME", resourceCulture);
            }
        }
        
        public static string ITEMNAME2 {
            get {
                return ResourceManager.GetString("ITEMNAME2", resourceCulture);
            }
        }
        
        public static string ITEMNAME3 {
            get {
                return ResourceManager.GetString("ITEMNAME3", resourceCulture);
            }
        }
        
        public static string JOB_TYPE {
            get {
                return ResourceManager.GetString("JOB_TYPE", resourceCulture);
            }
        }
        
        public static string JUDGMENT {
            get {
                return ResourceManager.GetString("JUDGMENT", resourceCulture);
            }
        }
        
        public static string KANBAN {
            get {
                return ResourceManager.GetString("KANBAN", resourceCulture);
            }
        }
        
        public static string L_TEXT {
            get {
                return ResourceManager.GetString("L_TEXT", resourceCulture);
            }
        }
        
        public static string LangLabel {
            get {
                return ResourceManager.GetString("LangLabel", resourceCulture);
            }
        }
        
        public static string LangPlac {
            get {
                return ResourceManager.GetString("LangPlac", resourceCulture);
            }
        }
        
        public static string LARGE {
            get {
                return ResourceManager.GetString("LARGE", resourceCulture);
            }
        }
        
        public static string LINE_CD {
            get {
                return ResourceManager.GetString("LINE_CD", resourceCulture);
            }
        }
        
        public static string LINE_NAME {
            get {
                return ResourceManager.GetString("LINE_NAME", resourceCulture);
            }
        }
        
        public static string LINE_WH {
            get {
                return ResourceManager.GetString("LINE_WH", resourceCulture);
            }
        }
        
        public static string LIST {
            get {
                return ResourceManager.GetString("LIST", resourceCulture);
            }
        }
        
        public static string LOC_Label {
            get {
                return ResourceManager.GetString("LOC_Label", resourceCulture);
            }
        }
        
        public static string LOC_NM {
            get {
                return ResourceManager.GetString("LOC_NM", resourceCulture);
            }
        }
        
        public static string LOCATION {
            get {
                return ResourceManager.GetString("LOCATION", resourceCulture);
            }
        }
        
        public static string LOT {
            get {
                return ResourceManager.GetString("LOT", resourceCulture);
            }
        }
        
        public static string LOTNO {
            get {
                return ResourceManager.GetString("LOTNO", resourceCulture);
            }
        }
        
        public static string LOTNO_SEQ {
            get {
                return ResourceManager.GetString("LOTNO_SEQ", resourceCulture);
            }
        }
        
        public static string M_LOC_CD {
            get {
                return ResourceManager.GetString("M_LOC_CD", resourceCulture);
            }
        }
        
        public static string M_WH_CD {
            get {
                return ResourceManager.GetString("M_WH_CD", resourceCulture);
            }
        }
        
        public static string MAIN_MENU {
            get {
                return ResourceManager.GetString("MAIN_MENU", resourceCulture);
            }
        }
        
        public static string MAKE_DATE {
            get {
                return ResourceManager.GetString("MAKE_DATE", resourceCulture);
            }
        }
        
        public static string MARK_NO {
            get {
                return ResourceManager.GetString("MARK_NO", resourceCulture);
            }
        }
        
        public static string MAX_SHOT {
            get {
                return ResourceManager.GetString("MAX_SHOT", resourceCulture);
            }
        }
        
        public static string MEAS_DETAIL {
            get {
                return ResourceManager.GetString("MEAS_DETAIL", resourceCulture);
            }
        }
        
        public static string MIDDLE {
            get {
                return ResourceManager.GetString("MIDDLE", resourceCulture);
            }
        }
        
        public static string MOLD_CD {
            get {
                return ResourceManager.GetString("MOLD_CD", resourceCulture);
            }
        }
        
        public static string MOLD_NM {
            get {
                return ResourceManager.GetString("MOLD_NM", resourceCulture);
            }
        }
        
        public static string MOLD_NO {
            get {
                return ResourceManager.GetString("MOLD_NO", resourceCulture);
            }
        }
        
        public static string MOVE_TYPE {
            get {
                return ResourceManager.GetString("MOVE_TYPE", resourceCulture);
            }
        }
        
        public static string NEED_QTY {
            get {
                return ResourceManager.GetString("NEED_QTY", resourceCulture);
            }
        }
        
        public static string NG {
            get {
                return ResourceManager.GetString("NG", resourceCulture);
            }
        }
        
        public static string NO {
            get {
                return ResourceManager.GetString("NO", resourceCulture);
            }
        }
        
        public static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        public static string ORD_DATE {
            get {
                return ResourceManager.GetString("ORD_DATE", resourceCulture);
            }
        }
        
        public static string ORD_QTY {
            get {
                return ResourceManager.GetString("ORD_QTY", resourceCulture);
            }
        }
        
        public static string ORD_SEQ {
            get {
                return ResourceManager.GetString("ORD_SEQ", resourceCulture);
            }
        }
        
        public static string ORDER {
            get {
                return ResourceManager.GetString("ORDER", resourceCulture);
            }
        }
        
        public static string ORDERNO {
            get {
                return ResourceManager.GetString("ORDERNO", resourceCulture);
            }
        }
        
        public static string OUT_PLACE {
            get {
                return ResourceManager.GetString("OUT_PLACE", resourceCulture);
            }
        }
        
        public static string OUT_SEQ {
            get {
                return ResourceManager.GetString("OUT_SEQ", resourceCulture);
            }
        }
        
        public static string OUT_TYPE {
            get {
                return ResourceManager.GetString("OUT_TYPE", resourceCulture);
            }
        }
        
        public static string OUTQTY {
            get {
                return ResourceManager.GetString("OUTQTY", resourceCulture);
            }
        }
        
        public static string PACK {
            get {
                return ResourceManager.GetString("PACK", resourceCulture);
            }
        }
        
        public static string PALLETNO {
            get {
                return ResourceManager.GetString("PALLETNO", resourceCulture);
            }
        }
        
        public static string PARTNAME {
            get {
                return ResourceManager.GetString("PARTNAME", resourceCulture);
            }
        }
        
        public static string PARTNO {
            get {
                return ResourceManager.GetString("PARTNO", resourceCulture);
            }
        }
        
        public static string PKG_QTY {
            get {
                return ResourceManager.GetString("PKG_QTY", resourceCulture);
            }
        }
        
        public static string PLAN_DATE {
            get {
                return ResourceManager.GetString("PLAN_DATE", resourceCulture);
            }
        }
        
        public static string PLANT_Label {
            get {
                return ResourceManager.GetString("PLANT_Label", resourceCulture);
            }
        }
        
        public static string PLANT_Place {
            get {
                return ResourceManager.GetString("PLANT_Place", resourceCulture);
            }
        }
        
        public static string PRINT_DATE {
            get {
                return ResourceManager.GetString("PRINT_DATE", resourceCulture);
            }
        }
        
        public static string PROC_DATE {
            get {
                return ResourceManager.GetString("PROC_DATE", resourceCulture);
            }
        }
        
        public static string PROC_QTY {
            get {
                return ResourceManager.GetString("PROC_QTY", resourceCulture);
            }
        }
        
        public static string PRODDATE {
            get {
                return ResourceManager.GetString("PRODDATE", resourceCulture);
            }
        }
        
        public static string PW_Label {
            get {
                return ResourceManager.GetString("PW_Label", resourceCulture);
            }
        }
        
        public static string PW_Place {
            get {
                return ResourceManager.GetString("PW_Place", resourceCulture);
            }
        }
        
        public static string QTY {
            get {
                return ResourceManager.GetString("QTY", resourceCulture);
            }
        }
        
        public static string RECEIVE_CD {
            get {
                return ResourceManager.GetString("RECEIVE_CD", resourceCulture);
            }
        }
        
        public static string RECQTY {
            get {
                return ResourceManager.GetString("RECQTY", resourceCulture);
            }
        }
        
        public static string RELEASE_ID {
            get {
                return ResourceManager.GetString("RELEASE_ID", resourceCulture);
            }
        }
        
        public static string REQ_NO {
            get {
                return ResourceManager.GetString("REQ_NO", resourceCulture);
            }
        }
        
        public static string REQ_USER {
            get {
                return ResourceManager.GetString("REQ_USER", resourceCulture);
            }
        }
        
        public static string RETURN {
            get {
                return ResourceManager.GetString("RETURN", resourceCulture);
            }
        }
        
        public static string RETURN_MATERIAL {
            get {
                return ResourceManager.GetString("RETURN_MATERIAL", resourceCulture);
            }
        }
        
        public static string RETURN_QTY {
            get {
                return ResourceManager.GetString("RETURN_QTY", resourceCulture);
            }
        }
        
        public static string RST_QTY {
            get {
                return ResourceManager.GetString("RST_QTY", resourceCulture);
            }
        }
        
        public static string S_DATE {
            get {
                return ResourceManager.GetString("S_DATE", resourceCulture);
            }
        }
        
        public static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        public static string SCAN {
            get {
                return ResourceManager.GetString("SCAN", resourceCulture);
            }
        }
        
        public static string SEARCH {
            get {
                return ResourceManager.GetString("SEARCH", resourceCulture);
            }
        }
        
        public static string SEQ {
            get {
                return ResourceManager.GetString("SEQ", resourceCulture);
            }
        }
        
        public static string SPEC {
            get {
                return ResourceManager.GetString("SPEC", resourceCulture);
            }
        }
        
        public static string START {
            get {
                return ResourceManager.GetString("START", resourceCulture);
            }
        }
        
        public static string STOCK {
            get {
                return ResourceManager.GetString("STOCK", resourceCulture);
            }
        }
        
        public static string STOCK_QTY {
            get {
                return ResourceManager.GetString("STOCK_QTY", resourceCulture);
            }
        }
        
        public static string SUBMIT {
            get {
                return ResourceManager.GetString("SUBMIT", resourceCulture);
            }
        }
        
        public static string TO {
            get {
                return ResourceManager.GetString("TO", resourceCulture);
            }
        }
        
        public static string TOT_QTY {
            get {
                return ResourceManager.GetString("TOT_QTY", resourceCulture);
            }
        }
        
        public static string TOTAL {
            get {
                return ResourceManager.GetString("TOTAL", resourceCulture);
            }
        }
        
        public static string TOTAL_SHOT {
            get {
                return ResourceManager.GetString("TOTAL_SHOT", resourceCulture);
            }
        }
        
        public static string UNIT_QTY {
            get {
                return ResourceManager.GetString("UNIT_QTY", resourceCulture);
            }
        }
        
        public static string USEQTY {
            get {
                return ResourceManager.GetString("USEQTY", resourceCulture);
            }
        }
        
        public static string VEND_LOTNO {
            get {
                return ResourceManager.GetString("VEND_LOTNO", resourceCulture);
            }
        }
        
        public static string VEND_NAME {
            get {
                return ResourceManager.GetString("VEND_NAME", resourceCulture);
            }
        }
        
        public static string VENDCD {
            get {
                return ResourceManager.GetString("VENDCD", resourceCulture);
            }
        }
        
        public static string VENDER {
            get {
                return ResourceManager.GetString("VENDER", resourceCulture);
            }
        }
        
        public static string VERSION {
            get {
                return ResourceManager.GetString("VERSION", resourceCulture);
            }
        }
        
        public static string VINCD {
            get {
                return ResourceManager.GetString("VINCD", resourceCulture);
            }
        }
        
        public static string WaitSearch {
            get {
                return ResourceManager.GetString("WaitSearch", resourceCulture);
            }
        }
        
        public static string WH_Label {
            get {
                return ResourceManager.GetString("WH_Label", resourceCulture);
            }
        }
        
        public static string WH_NAME {
            get {
                return ResourceManager.GetString("WH_NAME", resourceCulture);
            }
        }
        
        public static string WH_Place {
            get {
                return ResourceManager.GetString("WH_Place", resourceCulture);
            }
        }
        
        public static string WORKDIV {
            get {
                return ResourceManager.GetString("WORKDIV", resourceCulture);
            }
        }
        
        public static string WORKER {
            get {
                return ResourceManager.GetString("WORKER", resourceCulture);
            }
        }
        
        public static string YES {
            get {
                return ResourceManager.GetString("YES", resourceCulture);
            }
        }
    }
}
