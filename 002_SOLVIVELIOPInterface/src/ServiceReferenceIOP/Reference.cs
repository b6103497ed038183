namespace SOLVIVEL.IOPInterface.ServiceReferenceIOP {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="Modules", Namespace="http://schemas.datacontract.org/2004/07/SOLVIVEL.IOP")]
    public partial class Modules : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string name_DEUField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string name_ENUField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool hiddenField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ApplicationModules[] applicationModulesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Bills[] billsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Functions[] functionsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Licences[] licencesField;
        
        [System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ID {
            get {
                return this.iDField;
            }
            set {
                if ((this.iDField.Equals(value) != true)) {
                    this.iDField = value;
                    this.RaisePropertyChanged("ID");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name_DEU {
            get {
                return this.name_DEUField;
            }
            set {
                if ((object.ReferenceEquals(this.name_DEUField, value) != true)) {
                    this.name_DEUField = value;
                    this.RaisePropertyChanged("Name_DEU");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name_ENU {
            get {
                return this.name_ENUField;
            }
            set {
                if ((object.ReferenceEquals(this.name_ENUField, value) != true)) {
                    this.name_ENUField = value;
                    this.RaisePropertyChanged("Name_ENU");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public bool Hidden {
            get {
                return this.hiddenField;
            }
            set {
                if ((this.hiddenField.Equals(value) != true)) {
                    this.hiddenField = value;
                    this.RaisePropertyChanged("Hidden");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public ApplicationModules[] ApplicationModules {
            get {
                return this.applicationModulesField;
            }
            set {
                if ((object.ReferenceEquals(this.applicationModulesField, value) != true)) {
                    this.applicationModulesField = value;
                    this.RaisePropertyChanged("ApplicationModules");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public Bills[] Bills {
            get {
                return this.billsField;
            }
            set {
                if ((object.ReferenceEquals(this.billsField, value) != true)) {
                    this.billsField = value;
                    this.RaisePropertyChanged("Bills");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
        public Functions[] Functions {
            get {
                return this.functionsField;
            }
            set {
                if ((object.ReferenceEquals(this.functionsField, value) != true)) {
                    this.functionsField = value;
                    this.RaisePropertyChanged("Functions");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
        public Licences[] Licences {
            get {
                return this.licencesField;
            }
            set {
                if ((object.ReferenceEquals(this.licencesField, value) != true)) {
                    this.licencesField = value;
                    this.RaisePropertyChanged("Licences");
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="Functions", Namespace="http://schemas.datacontract.org/2004/07/SOLVIVEL.IOP")]
    public partial class Functions : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> moduleIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string nameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string descriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private MachineFunctionCounters[] machineFunctionCountersField;
        
        [System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ID {
            get {
                return this.iDField;
            }
            set {
                if ((this.iDField.Equals(value) != true)) {
                    this.iDField = value;
                    this.RaisePropertyChanged("ID");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> ModuleID {
            get {
                return this.moduleIDField;
            }
            set {
                if ((this.moduleIDField.Equals(value) != true)) {
                    this.moduleIDField = value;
                    this.RaisePropertyChanged("ModuleID");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                if ((object.ReferenceEquals(this.nameField, value) != true)) {
                    this.nameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.descriptionField, value) != true)) {
                    this.descriptionField = value;
                    this.RaisePropertyChanged("Description");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public MachineFunctionCounters[] MachineFunctionCounters {
            get {
                return this.machineFunctionCountersField;
            }
            set {
                if ((object.ReferenceEquals(this.machineFunctionCountersField, value) != true)) {
                    this.machineFunctionCountersField = value;
                    this.RaisePropertyChanged("MachineFunctionCounters");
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

    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="Countries", Namespace="http://schemas.datacontract.org/2004/07/SOLVIVEL.IOP")]
    public partial class Countries : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string name_DEUField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string name_ENUField;
        
        [System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ID {
            get {
                return this.iDField;
            }
            set {
                if ((this.iDField.Equals(value) != true)) {
                    this.iDField = value;
                    this.RaisePropertyChanged("ID");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name_DEU {
            get {
                return this.name_DEUField;
            }
            set {
                if ((object.ReferenceEquals(this.name_DEUField, value) != true)) {
                    this.name_DEUField = value;
                    this.RaisePropertyChanged("Name_DEU");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name_ENU {
            get {
                return this.name_ENUField;
            }
            set {
                if ((object.ReferenceEquals(this.name_ENUField, value) != true)) {
                    this.name_ENUField = value;
                    this.RaisePropertyChanged("Name_ENU");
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="Applications", Namespace="http://schemas.datacontract.org/2004/07/SOLVIVEL.IOP")]
    public partial class Applications : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string nameField;
        
        [System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ID {
            get {
                return this.iDField;
            }
            set {
                if ((this.iDField.Equals(value) != true)) {
                    this.iDField = value;
                    this.RaisePropertyChanged("ID");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                if ((object.ReferenceEquals(this.nameField, value) != true)) {
                    this.nameField = value;
                    this.RaisePropertyChanged("Name");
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ApplicationModules", Namespace="http://schemas.datacontract.org/2004/07/SOLVIVEL.IOP")]
    public partial class ApplicationModules : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iDField;
        
        [System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ID {
            get {
                return this.iDField;
            }
            set {
                if ((this.iDField.Equals(value) != true)) {
                    this.iDField = value;
                    this.RaisePropertyChanged("ID");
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="Bills", Namespace="http://schemas.datacontract.org/2004/07/SOLVIVEL.IOP")]
    public partial class Bills : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iDField;
        
        [System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ID {
            get {
                return this.iDField;
            }
            set {
                if ((this.iDField.Equals(value) != true)) {
                    this.iDField = value;
                    this.RaisePropertyChanged("ID");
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="Licences", Namespace="http://schemas.datacontract.org/2004/07/SOLVIVEL.IOP")]
    public partial class Licences : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iDField;
        
        [System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ID {
            get {
                return this.iDField;
            }
            set {
                if ((this.iDField.Equals(value) != true)) {
                    this.iDField = value;
                    this.RaisePropertyChanged("ID");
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="MachineFunctionCounters", Namespace="http://schemas.datacontract.org/2004/07/SOLVIVEL.IOP")]
    public partial class MachineFunctionCounters : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iDField;
        
        [System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ID {
            get {
                return this.iDField;
            }
            set {
                if ((this.iDField.Equals(value) != true)) {
                    this.iDField = value;
                    this.RaisePropertyChanged("ID");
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


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ServiceReferenceIOP.IIOP")]
    public interface IIOP {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IIOP/GetId", ReplyAction="http://tempuri.org/IIOP/GetIdResponse")]
        System.Guid GetId();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IIOP/Login", ReplyAction="http://tempuri.org/IIOP/LoginResponse")]
        IOPUtils.IOPResult Login(out System.Guid loginToken, out System.Nullable<int> CompanyID, string guid, string cryptedLogin, string cryptedPassword, System.Nullable<int> AppID, System.Nullable<int> MachineID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IIOP/Login2", ReplyAction="http://tempuri.org/IIOP/Login2Response")]
        IOPUtils.IOPResult Login2(out System.Guid loginToken, out System.Nullable<int> CompanyID, string guid, string cryptedLogin, string cryptedPassword, System.Nullable<int> AppID, System.Nullable<int> MachineID, bool CretaeHistory);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IIOP/Login3", ReplyAction="http://tempuri.org/IIOP/Login3Response")]
        IOPUtils.IOPResult Login3(out System.Guid loginToken, out System.Nullable<int> CompanyID, string sessionID, string cryptedLogin, string cryptedPassword, System.Nullable<int> AppID, System.Nullable<int> MachineID, bool createHistory, float clientAPIVersion);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IIOP/Logout", ReplyAction="http://tempuri.org/IIOP/LogoutResponse")]
        IOPUtils.IOPResult Logout(System.Guid loginToken, System.Nullable<int> AppID, System.Nullable<int> MachineID, System.Nullable<int> PoolID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IIOP/CreateAccount2", ReplyAction="http://tempuri.org/IIOP/CreateAccount2Response")]
        IOPUtils.IOPResult CreateAccount2(string guid, string cryptedLoginName, string cryptedLoginPassword, string cryptedEMail, ref string msg, ref int CompanyID, string fingerPrint);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IIOP/CreateAccount", ReplyAction="http://tempuri.org/IIOP/CreateAccountResponse")]
        IOPUtils.IOPResult CreateAccount(string guid, string cryptedLoginName, string cryptedLoginPassword, string cryptedEMail, ref string msg, ref int CompanyID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IIOP/EditCompany", ReplyAction="http://tempuri.org/IIOP/EditCompanyResponse")]
        IOPUtils.IOPResult EditCompany(string sessionID, int CompanyID, string IACompany1, string IACompany2, string IACompany3, string IAStreet, string IAZip, string IACity, string IARegion, int IACountry, string DACompany1, string DACompany2, string DACompany3, string DAStreet, string DAZip, string DACity, string DARegion, int DACountry, string Salutation, string Name, string FirstName, string Telephon);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IIOP/RegisterMachine", ReplyAction="http://tempuri.org/IIOP/RegisterMachineResponse")]
        IOPUtils.IOPResult RegisterMachine(System.Guid loginToken, int AppID, string MachineName, string MachineEmail, string Language, string UserName, string UserFirstName, string FingerPrint, ref int MachineID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IIOP/UpdateLicenceData", ReplyAction="http://tempuri.org/IIOP/UpdateLicenceDataResponse")]
        IOPUtils.IOPResult UpdateLicenceData(System.Guid loginToken, ref string data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IIOP/LicencePoolOrderSubscription", ReplyAction="http://tempuri.org/IIOP/LicencePoolOrderSubscriptionResponse")]
        IOPUtils.IOPResult LicencePoolOrderSubscription(System.Guid loginToken, int PoolID, int LicenceCount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IIOP/LicencePoolPurchaseModules", ReplyAction="http://tempuri.org/IIOP/LicencePoolPurchaseModulesResponse")]
        IOPUtils.IOPResult LicencePoolPurchaseModules(System.Guid loginToken, int PoolID, int LicenceCount, int[] moduleIDs);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IIOP/LicencePoolIncreaseLicenceCount", ReplyAction="http://tempuri.org/IIOP/LicencePoolIncreaseLicenceCountResponse")]
        IOPUtils.IOPResult LicencePoolIncreaseLicenceCount(System.Guid loginToken, int PoolID, int NewLicenceCount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IIOP/LicencePoolAddModules", ReplyAction="http://tempuri.org/IIOP/LicencePoolAddModulesResponse")]
        IOPUtils.IOPResult LicencePoolAddModules(System.Guid loginToken, int PoolID, int[] moduleIDs);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IIOP/GetCountries", ReplyAction="http://tempuri.org/IIOP/GetCountriesResponse")]
        Countries[] GetCountries();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IIOP/GetApplications", ReplyAction="http://tempuri.org/IIOP/GetApplicationsResponse")]
        Applications[] GetApplications();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IIOP/GetModules", ReplyAction="http://tempuri.org/IIOP/GetModulesResponse")]
        Modules[] GetModules();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IIOP/GetApplicationModules", ReplyAction="http://tempuri.org/IIOP/GetApplicationModulesResponse")]
        Modules[] GetApplicationModules(int AppID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IIOP/GetApplicationFunctions", ReplyAction="http://tempuri.org/IIOP/GetApplicationFunctionsResponse")]
        Functions[] GetApplicationFunctions(int AppID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IIOP/GetAddableModulesForLicencePool", ReplyAction="http://tempuri.org/IIOP/GetAddableModulesForLicencePoolResponse")]
        Modules[] GetAddableModulesForLicencePool(int AppID, int LicencePoolID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IIOP/Test", ReplyAction="http://tempuri.org/IIOP/TestResponse")]
        IOPUtils.IOPResult Test();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IIOP/GetApplicationLink", ReplyAction="http://tempuri.org/IIOP/GetApplicationLinkResponse")]
        IOPUtils.IOPResult GetApplicationLink(int AppID, int linkType, ref string url);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IIOP/GetApplicationLinkByVersion", ReplyAction="http://tempuri.org/IIOP/GetApplicationLinkByVersionResponse")]
        IOPUtils.IOPResult GetApplicationLinkByVersion(int appID, string appVersion, int linkType, ref string url);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IIOP/GetApplicationPriceListURL", ReplyAction="http://tempuri.org/IIOP/GetApplicationPriceListURLResponse")]
        IOPUtils.IOPResult GetApplicationPriceListURL(int AppID, string Language, ref string priceListURL);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IIOP/ActivateLicenceCode", ReplyAction="http://tempuri.org/IIOP/ActivateLicenceCodeResponse")]
        IOPUtils.IOPResult ActivateLicenceCode(System.Guid loginToken, int CompanyID, int MachineID, int AppID, string encrLicencecode);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IIOP/ActivateSubscription", ReplyAction="http://tempuri.org/IIOP/ActivateSubscriptionResponse")]
        IOPUtils.IOPResult ActivateSubscription(System.Guid loginToken, int licensePoolID, int machineID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IIOP/CanActivateSubscription", ReplyAction="http://tempuri.org/IIOP/CanActivateSubscriptionResponse")]
        bool CanActivateSubscription(System.Guid loginToken, int licencePoolID);
    }

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class IOPClient : System.ServiceModel.ClientBase<SOLVIVEL.IOPInterface.ServiceReferenceIOP.IIOP>, SOLVIVEL.IOPInterface.ServiceReferenceIOP.IIOP {
        
        public IOPClient() {
        }
        
        public IOPClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public IOPClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public IOPClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public IOPClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.Guid GetId() {
            return base.Channel.GetId();
        }
        
        public IOPUtils.IOPResult Login(out System.Guid loginToken, out System.Nullable<int> CompanyID, string guid, string cryptedLogin, string cryptedPassword, System.Nullable<int> AppID, System.Nullable<int> MachineID) {
            return base.Channel.Login(out loginToken, out CompanyID, guid, cryptedLogin, cryptedPassword, AppID, MachineID);
        }
        
        public IOPUtils.IOPResult Login2(out System.Guid loginToken, out System.Nullable<int> CompanyID, string guid, string cryptedLogin, string cryptedPassword, System.Nullable<int> AppID, System.Nullable<int> MachineID, bool CretaeHistory) {
            return base.Channel.Login2(out loginToken, out CompanyID, guid, cryptedLogin, cryptedPassword, AppID, MachineID, CretaeHistory);
        }
        
        public IOPUtils.IOPResult Login3(out System.Guid loginToken, out System.Nullable<int> CompanyID, string sessionID, string cryptedLogin, string cryptedPassword, System.Nullable<int> AppID, System.Nullable<int> MachineID, bool createHistory, float clientAPIVersion) {
            return base.Channel.Login3(out loginToken, out CompanyID, sessionID, cryptedLogin, cryptedPassword, AppID, MachineID, createHistory, clientAPIVersion);
        }
        
        public IOPUtils.IOPResult Logout(System.Guid loginToken, System.Nullable<int> AppID, System.Nullable<int> MachineID, System.Nullable<int> PoolID) {
            return base.Channel.Logout(loginToken, AppID, MachineID, PoolID);
        }
        
        public IOPUtils.IOPResult CreateAccount2(string guid, string cryptedLoginName, string cryptedLoginPassword, string cryptedEMail, ref string msg, ref int CompanyID, string fingerPrint) {
            return base.Channel.CreateAccount2(guid, cryptedLoginName, cryptedLoginPassword, cryptedEMail, ref msg, ref CompanyID, fingerPrint);
        }
        
        public IOPUtils.IOPResult CreateAccount(string guid, string cryptedLoginName, string cryptedLoginPassword, string cryptedEMail, ref string msg, ref int CompanyID) {
            return base.Channel.CreateAccount(guid, cryptedLoginName, cryptedLoginPassword, cryptedEMail, ref msg, ref CompanyID);
        }
        
        public IOPUtils.IOPResult EditCompany(string sessionID, int CompanyID, string IACompany1, string IACompany2, string IACompany3, string IAStreet, string IAZip, string IACity, string IARegion, int IACountry, string DACompany1, string DACompany2, string DACompany3, string DAStreet, string DAZip, string DACity, string DARegion, int DACountry, string Salutation, string Name, string FirstName, string Telephon) {
            return base.Channel.EditCompany(sessionID, CompanyID, IACompany1, IACompany2, IACompany3, IAStreet, IAZip, IACity, IARegion, IACountry, DACompany1, DACompany2, DACompany3, DAStreet, DAZip, DACity, DARegion, DACountry, Salutation, Name, FirstName, Telephon);
        }
        
        public IOPUtils.IOPResult RegisterMachine(System.Guid loginToken, int AppID, string MachineName, string MachineEmail, string Language, string UserName, string UserFirstName, string FingerPrint, ref int MachineID) {
            return base.Channel.RegisterMachine(loginToken, AppID, MachineName, MachineEmail, Language, UserName, UserFirstName, FingerPrint, ref MachineID);
        }
        
        public IOPUtils.IOPResult UpdateLicenceData(System.Guid loginToken, ref string data) {
            return base.Channel.UpdateLicenceData(loginToken, ref data);
        }
        
        public IOPUtils.IOPResult LicencePoolOrderSubscription(System.Guid loginToken, int PoolID, int LicenceCount) {
            return base.Channel.LicencePoolOrderSubscription(loginToken, PoolID, LicenceCount);
        }
        
        public IOPUtils.IOPResult LicencePoolPurchaseModules(System.Guid loginToken, int PoolID, int LicenceCount, int[] moduleIDs) {
            return base.Channel.LicencePoolPurchaseModules(loginToken, PoolID, LicenceCount, moduleIDs);
        }
        
        public IOPUtils.IOPResult LicencePoolIncreaseLicenceCount(System.Guid loginToken, int PoolID, int NewLicenceCount) {
            return base.Channel.LicencePoolIncreaseLicenceCount(loginToken, PoolID, NewLicenceCount);
        }
        
        public IOPUtils.IOPResult LicencePoolAddModules(System.Guid loginToken, int PoolID, int[] moduleIDs) {
            return base.Channel.LicencePoolAddModules(loginToken, PoolID, moduleIDs);
        }
        
        public Countries[] GetCountries() {
            return base.Channel.GetCountries();
        }
        
        public Applications[] GetApplications() {
            return base.Channel.GetApplications();
        }
        
        public Modules[] GetModules() {
            return base.Channel.GetModules();
        }
        
        public Modules[] GetApplicationModules(int AppID) {
            return base.Channel.GetApplicationModules(AppID);
        }
        
        public Functions[] GetApplicationFunctions(int AppID) {
            return base.Channel.GetApplicationFunctions(AppID);
        }
        
        public Modules[] GetAddableModulesForLicencePool(int AppID, int LicencePoolID) {
            return base.Channel.GetAddableModulesForLicencePool(AppID, LicencePoolID);
        }
        
        public IOPUtils.IOPResult Test() {
            return base.Channel.Test();
        }
        
        public IOPUtils.IOPResult GetApplicationLink(int AppID, int linkType, ref string url) {
            return base.Channel.GetApplicationLink(AppID, linkType, ref url);
        }
        
        public IOPUtils.IOPResult GetApplicationLinkByVersion(int appID, string appVersion, int linkType, ref string url) {
            return base.Channel.GetApplicationLinkByVersion(appID, appVersion, linkType, ref url);
        }
        
        public IOPUtils.IOPResult GetApplicationPriceListURL(int AppID, string Language, ref string priceListURL) {
            return base.Channel.GetApplicationPriceListURL(AppID, Language, ref priceListURL);
        }
        
        public IOPUtils.IOPResult ActivateLicenceCode(System.Guid loginToken, int CompanyID, int MachineID, int AppID, string encrLicencecode) {
            return base.Channel.ActivateLicenceCode(loginToken, CompanyID, MachineID, AppID, encrLicencecode);
        }
        
        public IOPUtils.IOPResult ActivateSubscription(System.Guid loginToken, int licensePoolID, int machineID) {
            return base.Channel.ActivateSubscription(loginToken, licensePoolID, machineID);
        }
        
        public bool CanActivateSubscription(System.Guid loginToken, int licencePoolID) {
            return base.Channel.CanActivateSubscription(loginToken, licencePoolID);
        }
    }
}
