#pragma warning disable 1591

using System.Diagnostics;
using System.Web.Services;
using System.ComponentModel;
using System.Web.Services.Protocols;
using System;
using System.Xml.Serialization;


/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Web.Services.WebServiceBindingAttribute(Name="ecoSmsSoapBinding", Namespace="http://www.ecosms.fr")]
public class ecoSms : System.Web.Services.Protocols.SoapHttpClientProtocol {
    
    private System.Threading.SendOrPostCallback smsSendOperationCompleted;
    
    private System.Threading.SendOrPostCallback smsSendMultipleOperationCompleted;
    
    private System.Threading.SendOrPostCallback smsStatusOperationCompleted;
    
    private System.Threading.SendOrPostCallback smsStatusQueueOperationCompleted;
    
    private System.Threading.SendOrPostCallback mobilesCheckOperationCompleted;
    
    /// <remarks/>
    public ecoSms() {
        string urlSetting = System.Configuration.ConfigurationManager.AppSettings["ecoSms"];
        if ((urlSetting != null)) {
            this.Url = urlSetting;
        }
        else {
            this.Url = "https://www.ecosms.fr/ecosms/index.php";
        }
    }
    
    /// <remarks/>
    public event smsSendCompletedEventHandler smsSendCompleted;
    
    /// <remarks/>
    public event smsSendMultipleCompletedEventHandler smsSendMultipleCompleted;
    
    /// <remarks/>
    public event smsStatusCompletedEventHandler smsStatusCompleted;
    
    /// <remarks/>
    public event smsStatusQueueCompletedEventHandler smsStatusQueueCompleted;
    
    /// <remarks/>
    public event mobilesCheckCompletedEventHandler mobilesCheckCompleted;
    
    /// <remarks/>
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("ecoSmsService#smsSend", RequestNamespace="http://www.ecosms.fr", ResponseNamespace="http://www.ecosms.fr", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
    [return: System.Xml.Serialization.XmlElementAttribute("smsStatusResponse")]
    public smsStatusResponseType smsSend(smsSendRequestType smsSendRequest) {
        object[] results = this.Invoke("smsSend", new object[] {
                    smsSendRequest});
        return ((smsStatusResponseType)(results[0]));
    }
    
    /// <remarks/>
    public System.IAsyncResult BeginsmsSend(smsSendRequestType smsSendRequest, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("smsSend", new object[] {
                    smsSendRequest}, callback, asyncState);
    }
    
    /// <remarks/>
    public smsStatusResponseType EndsmsSend(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((smsStatusResponseType)(results[0]));
    }
    
    /// <remarks/>
    public void smsSendAsync(smsSendRequestType smsSendRequest) {
        this.smsSendAsync(smsSendRequest, null);
    }
    
    /// <remarks/>
    public void smsSendAsync(smsSendRequestType smsSendRequest, object userState) {
        if ((this.smsSendOperationCompleted == null)) {
            this.smsSendOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsmsSendOperationCompleted);
        }
        this.InvokeAsync("smsSend", new object[] {
                    smsSendRequest}, this.smsSendOperationCompleted, userState);
    }
    
    private void OnsmsSendOperationCompleted(object arg) {
        if ((this.smsSendCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.smsSendCompleted(this, new smsSendCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    /// <remarks/>
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("ecoSmsService#smsSendMultiple", RequestNamespace="http://www.ecosms.fr", ResponseNamespace="http://www.ecosms.fr", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
    [return: System.Xml.Serialization.XmlElementAttribute("smsStatusResponse")]
    public smsStatusResponseType smsSendMultiple(smsSendMultipleRequestType smsSendMultipleRequest) {
        object[] results = this.Invoke("smsSendMultiple", new object[] {
                    smsSendMultipleRequest});
        return ((smsStatusResponseType)(results[0]));
    }
    
    /// <remarks/>
    public System.IAsyncResult BeginsmsSendMultiple(smsSendMultipleRequestType smsSendMultipleRequest, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("smsSendMultiple", new object[] {
                    smsSendMultipleRequest}, callback, asyncState);
    }
    
    /// <remarks/>
    public smsStatusResponseType EndsmsSendMultiple(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((smsStatusResponseType)(results[0]));
    }
    
    /// <remarks/>
    public void smsSendMultipleAsync(smsSendMultipleRequestType smsSendMultipleRequest) {
        this.smsSendMultipleAsync(smsSendMultipleRequest, null);
    }
    
    /// <remarks/>
    public void smsSendMultipleAsync(smsSendMultipleRequestType smsSendMultipleRequest, object userState) {
        if ((this.smsSendMultipleOperationCompleted == null)) {
            this.smsSendMultipleOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsmsSendMultipleOperationCompleted);
        }
        this.InvokeAsync("smsSendMultiple", new object[] {
                    smsSendMultipleRequest}, this.smsSendMultipleOperationCompleted, userState);
    }
    
    private void OnsmsSendMultipleOperationCompleted(object arg) {
        if ((this.smsSendMultipleCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.smsSendMultipleCompleted(this, new smsSendMultipleCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    /// <remarks/>
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("ecoSmsService#smsStatus", RequestNamespace="http://www.ecosms.fr", ResponseNamespace="http://www.ecosms.fr", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
    [return: System.Xml.Serialization.XmlElementAttribute("smsStatusResponse")]
    public smsStatusResponseType smsStatus(smsStatusRequestType smsStatusRequest) {
        object[] results = this.Invoke("smsStatus", new object[] {
                    smsStatusRequest});
        return ((smsStatusResponseType)(results[0]));
    }
    
    /// <remarks/>
    public System.IAsyncResult BeginsmsStatus(smsStatusRequestType smsStatusRequest, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("smsStatus", new object[] {
                    smsStatusRequest}, callback, asyncState);
    }
    
    /// <remarks/>
    public smsStatusResponseType EndsmsStatus(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((smsStatusResponseType)(results[0]));
    }
    
    /// <remarks/>
    public void smsStatusAsync(smsStatusRequestType smsStatusRequest) {
        this.smsStatusAsync(smsStatusRequest, null);
    }
    
    /// <remarks/>
    public void smsStatusAsync(smsStatusRequestType smsStatusRequest, object userState) {
        if ((this.smsStatusOperationCompleted == null)) {
            this.smsStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsmsStatusOperationCompleted);
        }
        this.InvokeAsync("smsStatus", new object[] {
                    smsStatusRequest}, this.smsStatusOperationCompleted, userState);
    }
    
    private void OnsmsStatusOperationCompleted(object arg) {
        if ((this.smsStatusCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.smsStatusCompleted(this, new smsStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    /// <remarks/>
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("ecoSmsService#smsStatusQueue", RequestNamespace="http://www.ecosms.fr", ResponseNamespace="http://www.ecosms.fr", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
    [return: System.Xml.Serialization.XmlElementAttribute("smsStatusResponse")]
    public smsStatusResponseType smsStatusQueue(smsStatusQueueRequestType smsStatusQueueRequest) {
        object[] results = this.Invoke("smsStatusQueue", new object[] {
                    smsStatusQueueRequest});
        return ((smsStatusResponseType)(results[0]));
    }
    
    /// <remarks/>
    public System.IAsyncResult BeginsmsStatusQueue(smsStatusQueueRequestType smsStatusQueueRequest, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("smsStatusQueue", new object[] {
                    smsStatusQueueRequest}, callback, asyncState);
    }
    
    /// <remarks/>
    public smsStatusResponseType EndsmsStatusQueue(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((smsStatusResponseType)(results[0]));
    }
    
    /// <remarks/>
    public void smsStatusQueueAsync(smsStatusQueueRequestType smsStatusQueueRequest) {
        this.smsStatusQueueAsync(smsStatusQueueRequest, null);
    }
    
    /// <remarks/>
    public void smsStatusQueueAsync(smsStatusQueueRequestType smsStatusQueueRequest, object userState) {
        if ((this.smsStatusQueueOperationCompleted == null)) {
            this.smsStatusQueueOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsmsStatusQueueOperationCompleted);
        }
        this.InvokeAsync("smsStatusQueue", new object[] {
                    smsStatusQueueRequest}, this.smsStatusQueueOperationCompleted, userState);
    }
    
    private void OnsmsStatusQueueOperationCompleted(object arg) {
        if ((this.smsStatusQueueCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.smsStatusQueueCompleted(this, new smsStatusQueueCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    /// <remarks/>
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("ecoSmsService#mobilesCheck", RequestNamespace="http://www.ecosms.fr", ResponseNamespace="http://www.ecosms.fr", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
    [return: System.Xml.Serialization.XmlArrayAttribute("mobilesCheckResponse")]
    [return: System.Xml.Serialization.XmlArrayItemAttribute("mobile", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
    public mobilesCheckType[] mobilesCheck(mobilesCheckRequestType mobilesCheckRequest) {
        object[] results = this.Invoke("mobilesCheck", new object[] {
                    mobilesCheckRequest});
        return ((mobilesCheckType[])(results[0]));
    }
    
    /// <remarks/>
    public System.IAsyncResult BeginmobilesCheck(mobilesCheckRequestType mobilesCheckRequest, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("mobilesCheck", new object[] {
                    mobilesCheckRequest}, callback, asyncState);
    }
    
    /// <remarks/>
    public mobilesCheckType[] EndmobilesCheck(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((mobilesCheckType[])(results[0]));
    }
    
    /// <remarks/>
    public void mobilesCheckAsync(mobilesCheckRequestType mobilesCheckRequest) {
        this.mobilesCheckAsync(mobilesCheckRequest, null);
    }
    
    /// <remarks/>
    public void mobilesCheckAsync(mobilesCheckRequestType mobilesCheckRequest, object userState) {
        if ((this.mobilesCheckOperationCompleted == null)) {
            this.mobilesCheckOperationCompleted = new System.Threading.SendOrPostCallback(this.OnmobilesCheckOperationCompleted);
        }
        this.InvokeAsync("mobilesCheck", new object[] {
                    mobilesCheckRequest}, this.mobilesCheckOperationCompleted, userState);
    }
    
    private void OnmobilesCheckOperationCompleted(object arg) {
        if ((this.mobilesCheckCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.mobilesCheckCompleted(this, new mobilesCheckCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    /// <remarks/>
    public new void CancelAsync(object userState) {
        base.CancelAsync(userState);
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ecosms.fr")]
public class smsSendRequestType {
    
    private string smsField;
    
    private System.Nullable<bool> binField;
    
    private string[] mobileField;
    
    private contactType[] contactField;
    
    private string codeField;
    
    private string paysField;
    
    private string tpoaField;
    
    private string nomField;
    
    private System.Nullable<System.DateTime> dateField;
    
    private System.Nullable<int> typeField;
    
    /// <remarks/>
    public string sms {
        get {
            return this.smsField;
        }
        set {
            this.smsField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public System.Nullable<bool> bin {
        get {
            return this.binField;
        }
        set {
            this.binField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("mobile")]
    public string[] mobile {
        get {
            return this.mobileField;
        }
        set {
            this.mobileField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("contact")]
    public contactType[] contact {
        get {
            return this.contactField;
        }
        set {
            this.contactField = value;
        }
    }
    
    /// <remarks/>
    public string code {
        get {
            return this.codeField;
        }
        set {
            this.codeField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public string pays {
        get {
            return this.paysField;
        }
        set {
            this.paysField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public string tpoa {
        get {
            return this.tpoaField;
        }
        set {
            this.tpoaField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public string nom {
        get {
            return this.nomField;
        }
        set {
            this.nomField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public System.Nullable<System.DateTime> date {
        get {
            return this.dateField;
        }
        set {
            this.dateField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public System.Nullable<int> type {
        get {
            return this.typeField;
        }
        set {
            this.typeField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ecosms.fr")]
public class contactType {
    
    private string mobileField;
    
    private paramType[] paramField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string mobile {
        get {
            return this.mobileField;
        }
        set {
            this.mobileField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("param", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
    public paramType[] param {
        get {
            return this.paramField;
        }
        set {
            this.paramField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ecosms.fr")]
public class paramType {
    
    private string nomField;
    
    private string valueField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string nom {
        get {
            return this.nomField;
        }
        set {
            this.nomField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTextAttribute()]
    public string Value {
        get {
            return this.valueField;
        }
        set {
            this.valueField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ecosms.fr")]
public class mobilesCheckType {
    
    private string checkField;
    
    private string prefixField;
    
    private string internationalField;
    
    private string valueField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string check {
        get {
            return this.checkField;
        }
        set {
            this.checkField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string prefix {
        get {
            return this.prefixField;
        }
        set {
            this.prefixField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string international {
        get {
            return this.internationalField;
        }
        set {
            this.internationalField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTextAttribute()]
    public string Value {
        get {
            return this.valueField;
        }
        set {
            this.valueField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ecosms.fr")]
public class mobilesCheckRequestType {
    
    private string[] mobileField;
    
    private string codeField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("mobile", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string[] mobile {
        get {
            return this.mobileField;
        }
        set {
            this.mobileField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string code {
        get {
            return this.codeField;
        }
        set {
            this.codeField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ecosms.fr")]
public class smsStatusQueueRequestType {
    
    private int nField;
    
    private string codeField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public int n {
        get {
            return this.nField;
        }
        set {
            this.nField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string code {
        get {
            return this.codeField;
        }
        set {
            this.codeField = value;
        }
    }
}

#pragma warning restore 1591
