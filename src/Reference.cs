[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
public delegate void smsSendCompletedEventHandler(object sender, smsSendCompletedEventArgs e);

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
public delegate void smsSendMultipleCompletedEventHandler(object sender, smsSendMultipleCompletedEventArgs e);

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
public delegate void smsStatusCompletedEventHandler(object sender, smsStatusCompletedEventArgs e);

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
public delegate void smsStatusQueueCompletedEventHandler(object sender, smsStatusQueueCompletedEventArgs e);

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class smsSendCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
    
    private object[] results;
    
    internal smsSendCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
            base(exception, cancelled, userState) {
        this.results = results;
    }
    
    /// <remarks/>
    public smsStatusResponseType Result {
        get {
            this.RaiseExceptionIfNecessary();
            return ((smsStatusResponseType)(this.results[0]));
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class smsSendMultipleCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
    
    private object[] results;
    
    internal smsSendMultipleCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
            base(exception, cancelled, userState) {
        this.results = results;
    }
    
    /// <remarks/>
    public smsStatusResponseType Result {
        get {
            this.RaiseExceptionIfNecessary();
            return ((smsStatusResponseType)(this.results[0]));
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class smsStatusCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
    
    private object[] results;
    
    internal smsStatusCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
            base(exception, cancelled, userState) {
        this.results = results;
    }
    
    /// <remarks/>
    public smsStatusResponseType Result {
        get {
            this.RaiseExceptionIfNecessary();
            return ((smsStatusResponseType)(this.results[0]));
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class smsStatusQueueCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
    
    private object[] results;
    
    internal smsStatusQueueCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
            base(exception, cancelled, userState) {
        this.results = results;
    }
    
    /// <remarks/>
    public smsStatusResponseType Result {
        get {
            this.RaiseExceptionIfNecessary();
            return ((smsStatusResponseType)(this.results[0]));
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class mobilesCheckCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
    
    private object[] results;
    
    internal mobilesCheckCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
            base(exception, cancelled, userState) {
        this.results = results;
    }
    
    /// <remarks/>
    public mobilesCheckType[] Result {
        get {
            this.RaiseExceptionIfNecessary();
            return ((mobilesCheckType[])(this.results[0]));
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ecosms.fr")]
public partial class smsStatusRequestType {
    
    private int[] sms_idField;
    
    private int[] mailing_idField;
    
    private string nomField;
    
    private int last_nField;
    
    private System.Nullable<bool> stopField;
    
    private string codeField;
    
    [System.Xml.Serialization.XmlElementAttribute("sms_id")]
    public int[] sms_id {
        get {
            return this.sms_idField;
        }
        set {
            this.sms_idField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("mailing_id")]
    public int[] mailing_id {
        get {
            return this.mailing_idField;
        }
        set {
            this.mailing_idField = value;
        }
    }
    
    public string nom {
        get {
            return this.nomField;
        }
        set {
            this.nomField = value;
        }
    }
    
    public int last_n {
        get {
            return this.last_nField;
        }
        set {
            this.last_nField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
    public System.Nullable<bool> stop {
        get {
            return this.stopField;
        }
        set {
            this.stopField = value;
        }
    }
    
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

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ecosms.fr")]
public partial class statusType {
    
    private string codeField;
    
    private string etatField;
    
    private string valueField;
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string code {
        get {
            return this.codeField;
        }
        set {
            this.codeField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string etat {
        get {
            return this.etatField;
        }
        set {
            this.etatField = value;
        }
    }
    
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

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ecosms.fr")]
public partial class smsStatusType {
    
    private string sms_statusField;
    
    private int sms_idField;
    
    private statusType statusField;
    
    private string mobileField;
    
    private System.Nullable<System.DateTime> dateField;
    
    private string reponseField;
    
    private System.Nullable<int> mailing_idField;
    
    private System.Nullable<int> partsField;
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string sms_status {
        get {
            return this.sms_statusField;
        }
        set {
            this.sms_statusField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public int sms_id {
        get {
            return this.sms_idField;
        }
        set {
            this.sms_idField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
    public statusType status {
        get {
            return this.statusField;
        }
        set {
            this.statusField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
    public string mobile {
        get {
            return this.mobileField;
        }
        set {
            this.mobileField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
    public System.Nullable<System.DateTime> date {
        get {
            return this.dateField;
        }
        set {
            this.dateField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
    public string reponse {
        get {
            return this.reponseField;
        }
        set {
            this.reponseField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
    public System.Nullable<int> mailing_id {
        get {
            return this.mailing_idField;
        }
        set {
            this.mailing_idField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
    public System.Nullable<int> parts {
        get {
            return this.partsField;
        }
        set {
            this.partsField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ecosms.fr")]
public partial class smsStatusResponseType {
    
    private smsStatusType[] smsStatusField;
    
    private System.Nullable<int>[] mailing_idField;
    
    [System.Xml.Serialization.XmlElementAttribute("smsStatus", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
    public smsStatusType[] smsStatus {
        get {
            return this.smsStatusField;
        }
        set {
            this.smsStatusField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("mailing_id", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
    public System.Nullable<int>[] mailing_id {
        get {
            return this.mailing_idField;
        }
        set {
            this.mailing_idField = value;
        }
    }
}
