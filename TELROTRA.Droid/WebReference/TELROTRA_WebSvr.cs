namespace TELROTRA.Droid.WebReference {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    using System.Data;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="TELROTRA_WebSvrSoap", Namespace="TELROTRA_WebSvr")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(object[]))]
    public class TELROTRA_WebSvr : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback HelloWorldOperationCompleted;
        
        private System.Threading.SendOrPostCallback OpenWebserviceOperationCompleted;
        
        private System.Threading.SendOrPostCallback CloseWebSvrOperationCompleted;
        
        private System.Threading.SendOrPostCallback CloseWebServiceAllOperationCompleted;
        
        private System.Threading.SendOrPostCallback HExecuteWebServiceOperationCompleted;
        
        private System.Threading.SendOrPostCallback HExecuteDBWebServiceOperationCompleted;
        
        private System.Threading.SendOrPostCallback HExecuteDBWebServiceTimeOutOperationCompleted;
        
        private System.Threading.SendOrPostCallback HExecuteDBWebServiceOpenOperationCompleted;
        
        private System.Threading.SendOrPostCallback HExecuteUploadImageOperationCompleted;
        
        private System.Threading.SendOrPostCallback HExecuteDBUploadImageOperationCompleted;
        
        private System.Threading.SendOrPostCallback HExecuteSqlOperationCompleted;
        
        private System.Threading.SendOrPostCallback HExecuteDBSqlOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExecuteWebService_PDAOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExecuteDBWebService_PDAOperationCompleted;
        
        private System.Threading.SendOrPostCallback CloseWebServiceOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExecuteWebServiceOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExecuteDBWebServiceOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExecuteDBWebServiceTimeOutOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExecuteUploadImageOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExecuteDBUploadImageOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExecuteSqlOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExecuteDBSqlOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        public TELROTRA_WebSvr() {
            this.Url = "http://203.0.113.10:9292/GUI/TELROTRA_WebSvr.asmx";
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public event HelloWorldCompletedEventHandler HelloWorldCompleted;
        
        public event OpenWebserviceCompletedEventHandler OpenWebserviceCompleted;
        
        public event CloseWebSvrCompletedEventHandler CloseWebSvrCompleted;
        
        public event CloseWebServiceAllCompletedEventHandler CloseWebServiceAllCompleted;
        
        public event HExecuteWebServiceCompletedEventHandler HExecuteWebServiceCompleted;
        
        public event HExecuteDBWebServiceCompletedEventHandler HExecuteDBWebServiceCompleted;
        
        public event HExecuteDBWebServiceTimeOutCompletedEventHandler HExecuteDBWebServiceTimeOutCompleted;
        
        public event HExecuteDBWebServiceOpenCompletedEventHandler HExecuteDBWebServiceOpenCompleted;
        
        public event HExecuteUploadImageCompletedEventHandler HExecuteUploadImageCompleted;
        
        public event HExecuteDBUploadImageCompletedEventHandler HExecuteDBUploadImageCompleted;
        
        public event HExecuteSqlCompletedEventHandler HExecuteSqlCompleted;
        
        public event HExecuteDBSqlCompletedEventHandler HExecuteDBSqlCompleted;
        
        public event ExecuteWebService_PDACompletedEventHandler ExecuteWebService_PDACompleted;
        
        public event ExecuteDBWebService_PDACompletedEventHandler ExecuteDBWebService_PDACompleted;
        
        public event CloseWebServiceCompletedEventHandler CloseWebServiceCompleted;
        
        public event ExecuteWebServiceCompletedEventHandler ExecuteWebServiceCompleted;
        
        public event ExecuteDBWebServiceCompletedEventHandler ExecuteDBWebServiceCompleted;
        
        public event ExecuteDBWebServiceTimeOutCompletedEventHandler ExecuteDBWebServiceTimeOutCompleted;
        
        public event ExecuteUploadImageCompletedEventHandler ExecuteUploadImageCompleted;
        
        public event ExecuteDBUploadImageCompletedEventHandler ExecuteDBUploadImageCompleted;
        
        public event ExecuteSqlCompletedEventHandler ExecuteSqlCompleted;
        
        public event ExecuteDBSqlCompletedEventHandler ExecuteDBSqlCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("TELROTRA_WebSvr/HelloWorld", RequestNamespace="TELROTRA_WebSvr", ResponseNamespace="TELROTRA_WebSvr", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string HelloWorld() {
            object[] results = this.Invoke("HelloWorld", new object[0]);
            return ((string)(results[0]));
        }
        
        public void HelloWorldAsync() {
            this.HelloWorldAsync(null);
        }
        
        public void HelloWorldAsync(object userState) {
            if ((this.HelloWorldOperationCompleted == null)) {
                this.HelloWorldOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHelloWorldOperationCompleted);
            }
            this.InvokeAsync("HelloWorld", new object[0], this.HelloWorldOperationCompleted, userState);
        }
        
        private void OnHelloWorldOperationCompleted(object arg) {
            if ((this.HelloWorldCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HelloWorldCompleted(this, new HelloWorldCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("TELROTRA_WebSvr/OpenWebservice", RequestNamespace="TELROTRA_WebSvr", ResponseNamespace="TELROTRA_WebSvr", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int OpenWebservice(string macaddr) {
            object[] results = this.Invoke("OpenWebservice", new object[] {
                        macaddr});
            return ((int)(results[0]));
        }
        
        public void OpenWebserviceAsync(string macaddr) {
            this.OpenWebserviceAsync(macaddr, null);
        }
        
        public void OpenWebserviceAsync(string macaddr, object userState) {
            if ((this.OpenWebserviceOperationCompleted == null)) {
                this.OpenWebserviceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnOpenWebserviceOperationCompleted);
            }
            this.InvokeAsync("OpenWebservice", new object[] {
                        macaddr}, this.OpenWebserviceOperationCompleted, userState);
        }
        
        private void OnOpenWebserviceOperationCompleted(object arg) {
            if ((this.OpenWebserviceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.OpenWebserviceCompleted(this, new OpenWebserviceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("TELROTRA_WebSvr/CloseWebSvr", RequestNamespace="TELROTRA_WebSvr", ResponseNamespace="TELROTRA_WebSvr", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int CloseWebSvr(string macaddr) {
            object[] results = this.Invoke("CloseWebSvr", new object[] {
                        macaddr});
            return ((int)(results[0]));
        }
        
        public void CloseWebSvrAsync(string macaddr) {
            this.CloseWebSvrAsync(macaddr, null);
        }
        
        public void CloseWebSvrAsync(string macaddr, object userState) {
            if ((this.CloseWebSvrOperationCompleted == null)) {
                this.CloseWebSvrOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCloseWebSvrOperationCompleted);
            }
            this.InvokeAsync("CloseWebSvr", new object[] {
                        macaddr}, this.CloseWebSvrOperationCompleted, userState);
        }
        
        private void OnCloseWebSvrOperationCompleted(object arg) {
            if ((this.CloseWebSvrCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CloseWebSvrCompleted(this, new CloseWebSvrCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("TELROTRA_WebSvr/CloseWebServiceAll", RequestNamespace="TELROTRA_WebSvr", ResponseNamespace="TELROTRA_WebSvr", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int CloseWebServiceAll() {
            object[] results = this.Invoke("CloseWebServiceAll", new object[0]);
            return ((int)(results[0]));
        }
        
        public void CloseWebServiceAllAsync() {
            this.CloseWebServiceAllAsync(null);
        }
        
        public void CloseWebServiceAllAsync(object userState) {
            if ((this.CloseWebServiceAllOperationCompleted == null)) {
                this.CloseWebServiceAllOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCloseWebServiceAllOperationCompleted);
            }
            this.InvokeAsync("CloseWebServiceAll", new object[0], this.CloseWebServiceAllOperationCompleted, userState);
        }
        
        private void OnCloseWebServiceAllOperationCompleted(object arg) {
            if ((this.CloseWebServiceAllCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CloseWebServiceAllCompleted(this, new CloseWebServiceAllCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("TELROTRA_WebSvr/HExecuteWebService", RequestNamespace="TELROTRA_WebSvr", ResponseNamespace="TELROTRA_WebSvr", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet HExecuteWebService(string macaddr, string procName, string[] paramName, object[] paramValue, string[] outCursor) {
            object[] results = this.Invoke("HExecuteWebService", new object[] {
                        macaddr,
                        procName,
                        paramName,
                        paramValue,
                        outCursor});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void HExecuteWebServiceAsync(string macaddr, string procName, string[] paramName, object[] paramValue, string[] outCursor) {
            this.HExecuteWebServiceAsync(macaddr, procName, paramName, paramValue, outCursor, null);
        }
        
        public void HExecuteWebServiceAsync(string macaddr, string procName, string[] paramName, object[] paramValue, string[] outCursor, object userState) {
            if ((this.HExecuteWebServiceOperationCompleted == null)) {
                this.HExecuteWebServiceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHExecuteWebServiceOperationCompleted);
            }
            this.InvokeAsync("HExecuteWebService", new object[] {
                        macaddr,
                        procName,
                        paramName,
                        paramValue,
                        outCursor}, this.HExecuteWebServiceOperationCompleted, userState);
        }
        
        private void OnHExecuteWebServiceOperationCompleted(object arg) {
            if ((this.HExecuteWebServiceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HExecuteWebServiceCompleted(this, new HExecuteWebServiceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("TELROTRA_WebSvr/HExecuteDBWebService", RequestNamespace="TELROTRA_WebSvr", ResponseNamespace="TELROTRA_WebSvr", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet HExecuteDBWebService(string macaddr, string DBIP, string DBNAME, string USERID, string USERPW, string procName, string[] paramName, object[] paramValue, string[] outCursor) {
            object[] results = this.Invoke("HExecuteDBWebService", new object[] {
                        macaddr,
                        DBIP,
                        DBNAME,
                        USERID,
                        USERPW,
                        procName,
                        paramName,
                        paramValue,
                        outCursor});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void HExecuteDBWebServiceAsync(string macaddr, string DBIP, string DBNAME, string USERID, string USERPW, string procName, string[] paramName, object[] paramValue, string[] outCursor) {
            this.HExecuteDBWebServiceAsync(macaddr, DBIP, DBNAME, USERID, USERPW, procName, paramName, paramValue, outCursor, null);
        }
        
        public void HExecuteDBWebServiceAsync(string macaddr, string DBIP, string DBNAME, string USERID, string USERPW, string procName, string[] paramName, object[] paramValue, string[] outCursor, object userState) {
            if ((this.HExecuteDBWebServiceOperationCompleted == null)) {
                this.HExecuteDBWebServiceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHExecuteDBWebServiceOperationCompleted);
            }
            this.InvokeAsync("HExecuteDBWebService", new object[] {
                        macaddr,
                        DBIP,
                        DBNAME,
                        USERID,
                        USERPW,
                        procName,
                        paramName,
                        paramValue,
                        outCursor}, this.HExecuteDBWebServiceOperationCompleted, userState);
        }
        
        private void OnHExecuteDBWebServiceOperationCompleted(object arg) {
            if ((this.HExecuteDBWebServiceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HExecuteDBWebServiceCompleted(this, new HExecuteDBWebServiceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("TELROTRA_WebSvr/HExecuteDBWebServiceTimeOut", RequestNamespace="TELROTRA_WebSvr", ResponseNamespace="TELROTRA_WebSvr", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet HExecuteDBWebServiceTimeOut(string macaddr, int TimeOut, string DBIP, string DBNAME, string USERID, string USERPW, string procName, string[] paramName, object[] paramValue, string[] outCursor) {
            object[] results = this.Invoke("HExecuteDBWebServiceTimeOut", new object[] {
                        macaddr,
                        TimeOut,
                        DBIP,
                        DBNAME,
                        USERID,
                        USERPW,
                        procName,
                        paramName,
                        paramValue,
                        outCursor});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void HExecuteDBWebServiceTimeOutAsync(string macaddr, int TimeOut, string DBIP, string DBNAME, string USERID, string USERPW, string procName, string[] paramName, object[] paramValue, string[] outCursor) {
            this.HExecuteDBWebServiceTimeOutAsync(macaddr, TimeOut, DBIP, DBNAME, USERID, USERPW, procName, paramName, paramValue, outCursor, null);
        }
        
        public void HExecuteDBWebServiceTimeOutAsync(string macaddr, int TimeOut, string DBIP, string DBNAME, string USERID, string USERPW, string procName, string[] paramName, object[] paramValue, string[] outCursor, object userState) {
            if ((this.HExecuteDBWebServiceTimeOutOperationCompleted == null)) {
                this.HExecuteDBWebServiceTimeOutOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHExecuteDBWebServiceTimeOutOperationCompleted);
            }
            this.InvokeAsync("HExecuteDBWebServiceTimeOut", new object[] {
                        macaddr,
                        TimeOut,
                        DBIP,
                        DBNAME,
                        USERID,
                        USERPW,
                        procName,
                        paramName,
                        paramValue,
                        outCursor}, this.HExecuteDBWebServiceTimeOutOperationCompleted, userState);
        }
        
        private void OnHExecuteDBWebServiceTimeOutOperationCompleted(object arg) {
            if ((this.HExecuteDBWebServiceTimeOutCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HExecuteDBWebServiceTimeOutCompleted(this, new HExecuteDBWebServiceTimeOutCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("TELROTRA_WebSvr/HExecuteDBWebServiceOpen", RequestNamespace="TELROTRA_WebSvr", ResponseNamespace="TELROTRA_WebSvr", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet HExecuteDBWebServiceOpen(string macaddr, string DBIP, string DBNAME, string USERID, string USERPW, string procName, string[] paramName, object[] paramValue, string[] outCursor) {
            object[] results = this.Invoke("HExecuteDBWebServiceOpen", new object[] {
                        macaddr,
                        DBIP,
                        DBNAME,
                        USERID,
                        USERPW,
                        procName,
                        paramName,
                        paramValue,
                        outCursor});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void HExecuteDBWebServiceOpenAsync(string macaddr, string DBIP, string DBNAME, string USERID, string USERPW, string procName, string[] paramName, object[] paramValue, string[] outCursor) {
            this.HExecuteDBWebServiceOpenAsync(macaddr, DBIP, DBNAME, USERID, USERPW, procName, paramName, paramValue, outCursor, null);
        }
        
        public void HExecuteDBWebServiceOpenAsync(string macaddr, string DBIP, string DBNAME, string USERID, string USERPW, string procName, string[] paramName, object[] paramValue, string[] outCursor, object userState) {
            if ((this.HExecuteDBWebServiceOpenOperationCompleted == null)) {
                this.HExecuteDBWebServiceOpenOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHExecuteDBWebServiceOpenOperationCompleted);
            }
            this.InvokeAsync("HExecuteDBWebServiceOpen", new object[] {
                        macaddr,
                        DBIP,
                        DBNAME,
                        USERID,
                        USERPW,
                        procName,
                        paramName,
                        paramValue,
                        outCursor}, this.HExecuteDBWebServiceOpenOperationCompleted, userState);
        }
        
        private void OnHExecuteDBWebServiceOpenOperationCompleted(object arg) {
            if ((this.HExecuteDBWebServiceOpenCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HExecuteDBWebServiceOpenCompleted(this, new HExecuteDBWebServiceOpenCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("TELROTRA_WebSvr/HExecuteUploadImage", RequestNamespace="TELROTRA_WebSvr", ResponseNamespace="TELROTRA_WebSvr", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet HExecuteUploadImage(string macaddr, string Sql, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] paramValue, int FileLength) {
            object[] results = this.Invoke("HExecuteUploadImage", new object[] {
                        macaddr,
                        Sql,
                        paramValue,
                        FileLength});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void HExecuteUploadImageAsync(string macaddr, string Sql, byte[] paramValue, int FileLength) {
            this.HExecuteUploadImageAsync(macaddr, Sql, paramValue, FileLength, null);
        }
        
        public void HExecuteUploadImageAsync(string macaddr, string Sql, byte[] paramValue, int FileLength, object userState) {
            if ((this.HExecuteUploadImageOperationCompleted == null)) {
                this.HExecuteUploadImageOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHExecuteUploadImageOperationCompleted);
            }
            this.InvokeAsync("HExecuteUploadImage", new object[] {
                        macaddr,
                        Sql,
                        paramValue,
                        FileLength}, this.HExecuteUploadImageOperationCompleted, userState);
        }
        
        private void OnHExecuteUploadImageOperationCompleted(object arg) {
            if ((this.HExecuteUploadImageCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HExecuteUploadImageCompleted(this, new HExecuteUploadImageCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("TELROTRA_WebSvr/HExecuteDBUploadImage", RequestNamespace="TELROTRA_WebSvr", ResponseNamespace="TELROTRA_WebSvr", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet HExecuteDBUploadImage(string macaddr, string DBIP, string DBNAME, string USERID, string USERPW, string Sql, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] paramValue, int FileLength) {
            object[] results = this.Invoke("HExecuteDBUploadImage", new object[] {
                        macaddr,
                        DBIP,
                        DBNAME,
                        USERID,
                        USERPW,
                        Sql,
                        paramValue,
                        FileLength});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void HExecuteDBUploadImageAsync(string macaddr, string DBIP, string DBNAME, string USERID, string USERPW, string Sql, byte[] paramValue, int FileLength) {
            this.HExecuteDBUploadImageAsync(macaddr, DBIP, DBNAME, USERID, USERPW, Sql, paramValue, FileLength, null);
        }
        
        public void HExecuteDBUploadImageAsync(string macaddr, string DBIP, string DBNAME, string USERID, string USERPW, string Sql, byte[] paramValue, int FileLength, object userState) {
            if ((this.HExecuteDBUploadImageOperationCompleted == null)) {
                this.HExecuteDBUploadImageOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHExecuteDBUploadImageOperationCompleted);
            }
            this.InvokeAsync("HExecuteDBUploadImage", new object[] {
                        macaddr,
                        DBIP,
                        DBNAME,
                        USERID,
                        USERPW,
                        Sql,
                        paramValue,
                        FileLength}, this.HExecuteDBUploadImageOperationCompleted, userState);
        }
        
        private void OnHExecuteDBUploadImageOperationCompleted(object arg) {
            if ((this.HExecuteDBUploadImageCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HExecuteDBUploadImageCompleted(this, new HExecuteDBUploadImageCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("TELROTRA_WebSvr/HExecuteSql", RequestNamespace="TELROTRA_WebSvr", ResponseNamespace="TELROTRA_WebSvr", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet HExecuteSql(string macaddr, string sql) {
            object[] results = this.Invoke("HExecuteSql", new object[] {
                        macaddr,
                        sql});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void HExecuteSqlAsync(string macaddr, string sql) {
            this.HExecuteSqlAsync(macaddr, sql, null);
        }
        
        public void HExecuteSqlAsync(string macaddr, string sql, object userState) {
            if ((this.HExecuteSqlOperationCompleted == null)) {
                this.HExecuteSqlOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHExecuteSqlOperationCompleted);
            }
            this.InvokeAsync("HExecuteSql", new object[] {
                        macaddr,
                        sql}, this.HExecuteSqlOperationCompleted, userState);
        }
        
        private void OnHExecuteSqlOperationCompleted(object arg) {
            if ((this.HExecuteSqlCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HExecuteSqlCompleted(this, new HExecuteSqlCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("TELROTRA_WebSvr/HExecuteDBSql", RequestNamespace="TELROTRA_WebSvr", ResponseNamespace="TELROTRA_WebSvr", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet HExecuteDBSql(string macaddr, string DBIP, string DBNAME, string USERID, string USERPW, string sql) {
            object[] results = this.Invoke("HExecuteDBSql", new object[] {
                        macaddr,
                        DBIP,
                        DBNAME,
                        USERID,
                        USERPW,
                        sql});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void HExecuteDBSqlAsync(string macaddr, string DBIP, string DBNAME, string USERID, string USERPW, string sql) {
            this.HExecuteDBSqlAsync(macaddr, DBIP, DBNAME, USERID, USERPW, sql, null);
        }
        
        public void HExecuteDBSqlAsync(string macaddr, string DBIP, string DBNAME, string USERID, string USERPW, string sql, object userState) {
            if ((this.HExecuteDBSqlOperationCompleted == null)) {
                this.HExecuteDBSqlOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHExecuteDBSqlOperationCompleted);
            }
            this.InvokeAsync("HExecuteDBSql", new object[] {
                        macaddr,
                        DBIP,
                        DBNAME,
                        USERID,
                        USERPW,
                        sql}, this.HExecuteDBSqlOperationCompleted, userState);
        }
        
        private void OnHExecuteDBSqlOperationCompleted(object arg) {
            if ((this.HExecuteDBSqlCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HExecuteDBSqlCompleted(this, new HExecuteDBSqlCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("TELROTRA_WebSvr/ExecuteWebService_PDA", RequestNamespace="TELROTRA_WebSvr", ResponseNamespace="TELROTRA_WebSvr", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet ExecuteWebService_PDA(string procName, string[] paramName, object[] paramValue, string[] outCursor) {
            object[] results = this.Invoke("ExecuteWebService_PDA", new object[] {
                        procName,
                        paramName,
                        paramValue,
                        outCursor});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void ExecuteWebService_PDAAsync(string procName, string[] paramName, object[] paramValue, string[] outCursor) {
            this.ExecuteWebService_PDAAsync(procName, paramName, paramValue, outCursor, null);
        }
        
        public void ExecuteWebService_PDAAsync(string procName, string[] paramName, object[] paramValue, string[] outCursor, object userState) {
            if ((this.ExecuteWebService_PDAOperationCompleted == null)) {
                this.ExecuteWebService_PDAOperationCompleted = new System.Threading.SendOrPostCallback(this.OnExecuteWebService_PDAOperationCompleted);
            }
            this.InvokeAsync("ExecuteWebService_PDA", new object[] {
                        procName,
                        paramName,
                        paramValue,
                        outCursor}, this.ExecuteWebService_PDAOperationCompleted, userState);
        }
        
        private void OnExecuteWebService_PDAOperationCompleted(object arg) {
            if ((this.ExecuteWebService_PDACompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ExecuteWebService_PDACompleted(this, new ExecuteWebService_PDACompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("TELROTRA_WebSvr/ExecuteDBWebService_PDA", RequestNamespace="TELROTRA_WebSvr", ResponseNamespace="TELROTRA_WebSvr", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet ExecuteDBWebService_PDA(string DBIP, string DBNAME, string USERID, string USERPW, string procName, string[] paramName, object[] paramValue, string[] outCursor) {
            object[] results = this.Invoke("ExecuteDBWebService_PDA", new object[] {
                        DBIP,
                        DBNAME,
                        USERID,
                        USERPW,
                        procName,
                        paramName,
                        paramValue,
                        outCursor});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void ExecuteDBWebService_PDAAsync(string DBIP, string DBNAME, string USERID, string USERPW, string procName, string[] paramName, object[] paramValue, string[] outCursor) {
            this.ExecuteDBWebService_PDAAsync(DBIP, DBNAME, USERID, USERPW, procName, paramName, paramValue, outCursor, null);
        }
        
        public void ExecuteDBWebService_PDAAsync(string DBIP, string DBNAME, string USERID, string USERPW, string procName, string[] paramName, object[] paramValue, string[] outCursor, object userState) {
            if ((this.ExecuteDBWebService_PDAOperationCompleted == null)) {
                this.ExecuteDBWebService_PDAOperationCompleted = new System.Threading.SendOrPostCallback(this.OnExecuteDBWebService_PDAOperationCompleted);
            }
            this.InvokeAsync("ExecuteDBWebService_PDA", new object[] {
                        DBIP,
                        DBNAME,
                        USERID,
                        USERPW,
                        procName,
                        paramName,
                        paramValue,
                        outCursor}, this.ExecuteDBWebService_PDAOperationCompleted, userState);
        }
        
        private void OnExecuteDBWebService_PDAOperationCompleted(object arg) {
            if ((this.ExecuteDBWebService_PDACompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ExecuteDBWebService_PDACompleted(this, new ExecuteDBWebService_PDACompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("TELROTRA_WebSvr/CloseWebService", RequestNamespace="TELROTRA_WebSvr", ResponseNamespace="TELROTRA_WebSvr", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int CloseWebService(int uID) {
            object[] results = this.Invoke("CloseWebService", new object[] {
                        uID});
            return ((int)(results[0]));
        }
        
        public void CloseWebServiceAsync(int uID) {
            this.CloseWebServiceAsync(uID, null);
        }
        
        public void CloseWebServiceAsync(int uID, object userState) {
            if ((this.CloseWebServiceOperationCompleted == null)) {
                this.CloseWebServiceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCloseWebServiceOperationCompleted);
            }
            this.InvokeAsync("CloseWebService", new object[] {
                        uID}, this.CloseWebServiceOperationCompleted, userState);
        }
        
        private void OnCloseWebServiceOperationCompleted(object arg) {
            if ((this.CloseWebServiceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CloseWebServiceCompleted(this, new CloseWebServiceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("TELROTRA_WebSvr/ExecuteWebService", RequestNamespace="TELROTRA_WebSvr", ResponseNamespace="TELROTRA_WebSvr", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet ExecuteWebService(int uid, string procName, string[] paramName, object[] paramValue, string[] outCursor) {
            object[] results = this.Invoke("ExecuteWebService", new object[] {
                        uid,
                        procName,
                        paramName,
                        paramValue,
                        outCursor});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void ExecuteWebServiceAsync(int uid, string procName, string[] paramName, object[] paramValue, string[] outCursor) {
            this.ExecuteWebServiceAsync(uid, procName, paramName, paramValue, outCursor, null);
        }
        
        public void ExecuteWebServiceAsync(int uid, string procName, string[] paramName, object[] paramValue, string[] outCursor, object userState) {
            if ((this.ExecuteWebServiceOperationCompleted == null)) {
                this.ExecuteWebServiceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnExecuteWebServiceOperationCompleted);
            }
            this.InvokeAsync("ExecuteWebService", new object[] {
                        uid,
                        procName,
                        paramName,
                        paramValue,
                        outCursor}, this.ExecuteWebServiceOperationCompleted, userState);
        }
        
        private void OnExecuteWebServiceOperationCompleted(object arg) {
            if ((this.ExecuteWebServiceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ExecuteWebServiceCompleted(this, new ExecuteWebServiceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("TELROTRA_WebSvr/ExecuteDBWebService", RequestNamespace="TELROTRA_WebSvr", ResponseNamespace="TELROTRA_WebSvr", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet ExecuteDBWebService(int uid, string DBIP, string DBNAME, string USERID, string USERPW, string procName, string[] paramName, object[] paramValue, string[] outCursor) {
            object[] results = this.Invoke("ExecuteDBWebService", new object[] {
                        uid,
                        DBIP,
                        DBNAME,
                        USERID,
                        USERPW,
                        procName,
                        paramName,
                        paramValue,
                        outCursor});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void ExecuteDBWebServiceAsync(int uid, string DBIP, string DBNAME, string USERID, string USERPW, string procName, string[] paramName, object[] paramValue, string[] outCursor) {
            this.ExecuteDBWebServiceAsync(uid, DBIP, DBNAME, USERID, USERPW, procName, paramName, paramValue, outCursor, null);
        }
        
        public void ExecuteDBWebServiceAsync(int uid, string DBIP, string DBNAME, string USERID, string USERPW, string procName, string[] paramName, object[] paramValue, string[] outCursor, object userState) {
            if ((this.ExecuteDBWebServiceOperationCompleted == null)) {
                this.ExecuteDBWebServiceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnExecuteDBWebServiceOperationCompleted);
            }
            this.InvokeAsync("ExecuteDBWebService", new object[] {
                        uid,
                        DBIP,
                        DBNAME,
                        USERID,
                        USERPW,
                        procName,
                        paramName,
                        paramValue,
                        outCursor}, this.ExecuteDBWebServiceOperationCompleted, userState);
        }
        
        private void OnExecuteDBWebServiceOperationCompleted(object arg) {
            if ((this.ExecuteDBWebServiceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ExecuteDBWebServiceCompleted(this, new ExecuteDBWebServiceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("TELROTRA_WebSvr/ExecuteDBWebServiceTimeOut", RequestNamespace="TELROTRA_WebSvr", ResponseNamespace="TELROTRA_WebSvr", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet ExecuteDBWebServiceTimeOut(int uid, int TimeOut, string DBIP, string DBNAME, string USERID, string USERPW, string procName, string[] paramName, object[] paramValue, string[] outCursor) {
            object[] results = this.Invoke("ExecuteDBWebServiceTimeOut", new object[] {
                        uid,
                        TimeOut,
                        DBIP,
                        DBNAME,
                        USERID,
                        USERPW,
                        procName,
                        paramName,
                        paramValue,
                        outCursor});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void ExecuteDBWebServiceTimeOutAsync(int uid, int TimeOut, string DBIP, string DBNAME, string USERID, string USERPW, string procName, string[] paramName, object[] paramValue, string[] outCursor) {
            this.ExecuteDBWebServiceTimeOutAsync(uid, TimeOut, DBIP, DBNAME, USERID, USERPW, procName, paramName, paramValue, outCursor, null);
        }
        
        public void ExecuteDBWebServiceTimeOutAsync(int uid, int TimeOut, string DBIP, string DBNAME, string USERID, string USERPW, string procName, string[] paramName, object[] paramValue, string[] outCursor, object userState) {
            if ((this.ExecuteDBWebServiceTimeOutOperationCompleted == null)) {
                this.ExecuteDBWebServiceTimeOutOperationCompleted = new System.Threading.SendOrPostCallback(this.OnExecuteDBWebServiceTimeOutOperationCompleted);
            }
            this.InvokeAsync("ExecuteDBWebServiceTimeOut", new object[] {
                        uid,
                        TimeOut,
                        DBIP,
                        DBNAME,
                        USERID,
                        USERPW,
                        procName,
                        paramName,
                        paramValue,
                        outCursor}, this.ExecuteDBWebServiceTimeOutOperationCompleted, userState);
        }
        
        private void OnExecuteDBWebServiceTimeOutOperationCompleted(object arg) {
            if ((this.ExecuteDBWebServiceTimeOutCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ExecuteDBWebServiceTimeOutCompleted(this, new ExecuteDBWebServiceTimeOutCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("TELROTRA_WebSvr/ExecuteUploadImage", RequestNamespace="TELROTRA_WebSvr", ResponseNamespace="TELROTRA_WebSvr", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet ExecuteUploadImage(int uid, string Sql, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] paramValue, int FileLength) {
            object[] results = this.Invoke("ExecuteUploadImage", new object[] {
                        uid,
                        Sql,
                        paramValue,
                        FileLength});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void ExecuteUploadImageAsync(int uid, string Sql, byte[] paramValue, int FileLength) {
            this.ExecuteUploadImageAsync(uid, Sql, paramValue, FileLength, null);
        }
        
        public void ExecuteUploadImageAsync(int uid, string Sql, byte[] paramValue, int FileLength, object userState) {
            if ((this.ExecuteUploadImageOperationCompleted == null)) {
                this.ExecuteUploadImageOperationCompleted = new System.Threading.SendOrPostCallback(this.OnExecuteUploadImageOperationCompleted);
            }
            this.InvokeAsync("ExecuteUploadImage", new object[] {
                        uid,
                        Sql,
                        paramValue,
                        FileLength}, this.ExecuteUploadImageOperationCompleted, userState);
        }
        
        private void OnExecuteUploadImageOperationCompleted(object arg) {
            if ((this.ExecuteUploadImageCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ExecuteUploadImageCompleted(this, new ExecuteUploadImageCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("TELROTRA_WebSvr/ExecuteDBUploadImage", RequestNamespace="TELROTRA_WebSvr", ResponseNamespace="TELROTRA_WebSvr", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet ExecuteDBUploadImage(int uid, string DBIP, string DBNAME, string USERID, string USERPW, string Sql, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] paramValue, int FileLength) {
            object[] results = this.Invoke("ExecuteDBUploadImage", new object[] {
                        uid,
                        DBIP,
                        DBNAME,
                        USERID,
                        USERPW,
                        Sql,
                        paramValue,
                        FileLength});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void ExecuteDBUploadImageAsync(int uid, string DBIP, string DBNAME, string USERID, string USERPW, string Sql, byte[] paramValue, int FileLength) {
            this.ExecuteDBUploadImageAsync(uid, DBIP, DBNAME, USERID, USERPW, Sql, paramValue, FileLength, null);
        }
        
        public void ExecuteDBUploadImageAsync(int uid, string DBIP, string DBNAME, string USERID, string USERPW, string Sql, byte[] paramValue, int FileLength, object userState) {
            if ((this.ExecuteDBUploadImageOperationCompleted == null)) {
                this.ExecuteDBUploadImageOperationCompleted = new System.Threading.SendOrPostCallback(this.OnExecuteDBUploadImageOperationCompleted);
            }
            this.InvokeAsync("ExecuteDBUploadImage", new object[] {
                        uid,
                        DBIP,
                        DBNAME,
                        USERID,
                        USERPW,
                        Sql,
                        paramValue,
                        FileLength}, this.ExecuteDBUploadImageOperationCompleted, userState);
        }
        
        private void OnExecuteDBUploadImageOperationCompleted(object arg) {
            if ((this.ExecuteDBUploadImageCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ExecuteDBUploadImageCompleted(this, new ExecuteDBUploadImageCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("TELROTRA_WebSvr/ExecuteSql", RequestNamespace="TELROTRA_WebSvr", ResponseNamespace="TELROTRA_WebSvr", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet ExecuteSql(int uid, string sql) {
            object[] results = this.Invoke("ExecuteSql", new object[] {
                        uid,
                        sql});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void ExecuteSqlAsync(int uid, string sql) {
            this.ExecuteSqlAsync(uid, sql, null);
        }
        
        public void ExecuteSqlAsync(int uid, string sql, object userState) {
            if ((this.ExecuteSqlOperationCompleted == null)) {
                this.ExecuteSqlOperationCompleted = new System.Threading.SendOrPostCallback(this.OnExecuteSqlOperationCompleted);
            }
            this.InvokeAsync("ExecuteSql", new object[] {
                        uid,
                        sql}, this.ExecuteSqlOperationCompleted, userState);
        }
        
        private void OnExecuteSqlOperationCompleted(object arg) {
            if ((this.ExecuteSqlCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ExecuteSqlCompleted(this, new ExecuteSqlCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("TELROTRA_WebSvr/ExecuteDBSql", RequestNamespace="TELROTRA_WebSvr", ResponseNamespace="TELROTRA_WebSvr", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet ExecuteDBSql(int uid, string DBIP, string DBNAME, string USERID, string USERPW, string sql) {
            object[] results = this.Invoke("ExecuteDBSql", new object[] {
                        uid,
                        DBIP,
                        DBNAME,
                        USERID,
                        USERPW,
                        sql});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void ExecuteDBSqlAsync(int uid, string DBIP, string DBNAME, string USERID, string USERPW, string sql) {
            this.ExecuteDBSqlAsync(uid, DBIP, DBNAME, USERID, USERPW, sql, null);
        }
        
        public void ExecuteDBSqlAsync(int uid, string DBIP, string DBNAME, string USERID, string USERPW, string sql, object userState) {
            if ((this.ExecuteDBSqlOperationCompleted == null)) {
                this.ExecuteDBSqlOperationCompleted = new System.Threading.SendOrPostCallback(this.OnExecuteDBSqlOperationCompleted);
            }
            this.InvokeAsync("ExecuteDBSql", new object[] {
                        uid,
                        DBIP,
                        DBNAME,
                        USERID,
                        USERPW,
                        sql}, this.ExecuteDBSqlOperationCompleted, userState);
        }
        
        private void OnExecuteDBSqlOperationCompleted(object arg) {
            if ((this.ExecuteDBSqlCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ExecuteDBSqlCompleted(this, new ExecuteDBSqlCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
}
