namespace ObbeNor.ShopApp.Droid.GoService_NoSSL {
    using System.Diagnostics;
    using System.Xml.Serialization;

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17020")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.parcel-service.example")]
    public class auth {

        public string clientNumber;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public object clientKey;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true, DataType = "integer")]
        public string typeAuth;

        public bool closeActiveSession;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool closeActiveSessionSpecified;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string gadgetId;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string typeDevice;
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17020")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.parcel-service.example")]
    public class response {

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string code;

        public string status;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string errorMessage;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string numberOrder;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string sessionId;

        public bool result;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string userId;
    }
}
