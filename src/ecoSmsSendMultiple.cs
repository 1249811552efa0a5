[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
public delegate void mobilesCheckCompletedEventHandler(object sender, mobilesCheckCompletedEventArgs e);

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ecosms.fr")]
public partial class smsSendMultipleRequestType {
    
    private smsMultiple[] smsMultipleField;
    
    private string codeField;
    
    private string paysField;
    
    private string tpoaField;
    
    private string nomField;
    
    private System.Nullable<System.DateTime> dateField;
    
    private System.Nullable<int> typeField;
    
    [System.Xml.Serialization.XmlElementAttribute("smsMultiple", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public smsMultiple[] smsMultiple {
        get {
            return this.smsMultipleField;
        }
        set {
            this.smsMultipleField = value;
        }
    }
    
    public string code {
        get {
            return this.codeField;
        }
        set {
            this.codeField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public string pays {
        get {
            return this.paysField;
        }
        set {
            this.paysField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public string tpoa {
        get {
            return this.tpoaField;
        }
        set {
            this.tpoaField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public string nom {
        get {
            return this.nomField;
        }
        set {
            this.nomField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public System.Nullable<System.DateTime> date {
        get {
            return this.dateField;
        }
        set {
            this.dateField = value;
        }
    }
    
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

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ecosms.fr")]
public partial class smsMultiple {
    
    private string[] smsField;
    
    private System.Nullable<bool>[] binField;
    
    private string[] mobileField;
    
    private contactType[] contactField;
    
    [System.Xml.Serialization.XmlElementAttribute("sms")]
    public string[] sms {
        get {
            return this.smsField;
        }
        set {
            this.smsField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("bin", IsNullable=true)]
    public System.Nullable<bool>[] bin {
        get {
            return this.binField;
        }
        set {
            this.binField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("mobile")]
    public string[] mobile {
        get {
            return this.mobileField;
        }
        set {
            this.mobileField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("contact")]
    public contactType[] contact {
        get {
            return this.contactField;
        }
        set {
            this.contactField = value;
        }
    }
}
