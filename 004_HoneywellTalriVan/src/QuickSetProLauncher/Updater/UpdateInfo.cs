namespace Honeywell.TalriVan.QuickSetProLauncher.Updater {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="UpdateRequestInfo", Namespace="http://schemas.datacontract.org/2004/07/Honeywell.EDS.SoftwareUpdateService" +
        "")]
    [System.SerializableAttribute()]
    public partial class UpdateRequestInfo : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {

        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string KeyField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int SoftwareIdField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int UpdateTypeIdField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Key {
            get {
                return this.KeyField;
            }
            set {
                if ((object.ReferenceEquals(this.KeyField, value) != true)) {
                    this.KeyField = value;
                    this.RaisePropertyChanged("Key");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int SoftwareId {
            get {
                return this.SoftwareIdField;
            }
            set {
                if ((this.SoftwareIdField.Equals(value) != true)) {
                    this.SoftwareIdField = value;
                    this.RaisePropertyChanged("SoftwareId");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int UpdateTypeId {
            get {
                return this.UpdateTypeIdField;
            }
            set {
                if ((this.UpdateTypeIdField.Equals(value) != true)) {
                    this.UpdateTypeIdField = value;
                    this.RaisePropertyChanged("UpdateTypeId");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="UpdateInfo", Namespace="http://schemas.datacontract.org/2004/07/Honeywell.EDS.SoftwareUpdateService" +
        "")]
    [System.SerializableAttribute()]
    public partial class UpdateInfo : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {

        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int SoftwareIdField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int UpdateTypeIdField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string VersionNumberField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int SoftwareId {
            get {
                return this.SoftwareIdField;
            }
            set {
                if ((this.SoftwareIdField.Equals(value) != true)) {
                    this.SoftwareIdField = value;
                    this.RaisePropertyChanged("SoftwareId");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int UpdateTypeId {
            get {
                return this.UpdateTypeIdField;
            }
            set {
                if ((this.UpdateTypeIdField.Equals(value) != true)) {
                    this.UpdateTypeIdField = value;
                    this.RaisePropertyChanged("UpdateTypeId");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string VersionNumber {
            get {
                return this.VersionNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.VersionNumberField, value) != true)) {
                    this.VersionNumberField = value;
                    this.RaisePropertyChanged("VersionNumber");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
