namespace Honeywell.TalriVan.QuickSetProLauncher.Updater {
    using System.Diagnostics;
    using System.ServiceModel;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="Update", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class Update1 {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public string Description;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public string FileName;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public double FileSize;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public int Id;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public string Key;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public int SoftwareId;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public int UpdateTypeId;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public string UserId;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public string VersionNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public System.IO.Stream FileStream;
        
        public Update1() {
        }
        
        public Update1(string Description, string FileName, double FileSize, int Id, string Key, int SoftwareId, int UpdateTypeId, string UserId, string VersionNumber, System.IO.Stream FileStream) {
            this.Description = Description;
            this.FileName = FileName;
            this.FileSize = FileSize;
            this.Id = Id;
            this.Key = Key;
            this.SoftwareId = SoftwareId;
            this.UpdateTypeId = UpdateTypeId;
            this.UserId = UserId;
            this.VersionNumber = VersionNumber;
            this.FileStream = FileStream;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class UpdateProviderClient : System.ServiceModel.ClientBase<IUpdateProvider>, IUpdateProvider {
        
        public UpdateProviderClient() {
        }
        
        public UpdateProviderClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public UpdateProviderClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public UpdateProviderClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public UpdateProviderClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Update1 IUpdateProvider.GetLatestVersion(UpdateRequest request) {
            return base.Channel.GetLatestVersion(request);
        }
        
        public string GetLatestVersion(ref int Id, ref string Key, ref int SoftwareId, ref int UpdateTypeId, out string FileName, out double FileSize, out string UserId, out string VersionNumber, out System.IO.Stream FileStream) {
            UpdateRequest inValue = new UpdateRequest();
            inValue.Id = Id;
            inValue.Key = Key;
            inValue.SoftwareId = SoftwareId;
            inValue.UpdateTypeId = UpdateTypeId;
            Update1 retVal = ((IUpdateProvider)(this)).GetLatestVersion(inValue);
            FileName = retVal.FileName;
            FileSize = retVal.FileSize;
            Id = retVal.Id;
            Key = retVal.Key;
            SoftwareId = retVal.SoftwareId;
            UpdateTypeId = retVal.UpdateTypeId;
            UserId = retVal.UserId;
            VersionNumber = retVal.VersionNumber;
            FileStream = retVal.FileStream;
            return retVal.Description;
        }
        
        public UpdateInfo GetLatestVersionInfo(UpdateRequestInfo updateRequest) {
            return base.Channel.GetLatestVersionInfo(updateRequest);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Update1 IUpdateProvider.GetUpdate(UpdateRequest request) {
            return base.Channel.GetUpdate(request);
        }
        
        public string GetUpdate(ref int Id, ref string Key, ref int SoftwareId, ref int UpdateTypeId, out string FileName, out double FileSize, out string UserId, out string VersionNumber, out System.IO.Stream FileStream) {
            UpdateRequest inValue = new UpdateRequest();
            inValue.Id = Id;
            inValue.Key = Key;
            inValue.SoftwareId = SoftwareId;
            inValue.UpdateTypeId = UpdateTypeId;
            Update1 retVal = ((IUpdateProvider)(this)).GetUpdate(inValue);
            FileName = retVal.FileName;
            FileSize = retVal.FileSize;
            Id = retVal.Id;
            Key = retVal.Key;
            SoftwareId = retVal.SoftwareId;
            UpdateTypeId = retVal.UpdateTypeId;
            UserId = retVal.UserId;
            VersionNumber = retVal.VersionNumber;
            FileStream = retVal.FileStream;
            return retVal.Description;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PublishUpdateResponse IUpdateProvider.PublishUpdate(Update1 request) {
            return base.Channel.PublishUpdate(request);
        }
        
        public void PublishUpdate(string Description, string FileName, double FileSize, int Id, string Key, int SoftwareId, int UpdateTypeId, string UserId, string VersionNumber, System.IO.Stream FileStream) {
            Update1 inValue = new Update1();
            inValue.Description = Description;
            inValue.FileName = FileName;
            inValue.FileSize = FileSize;
            inValue.Id = Id;
            inValue.Key = Key;
            inValue.SoftwareId = SoftwareId;
            inValue.UpdateTypeId = UpdateTypeId;
            inValue.UserId = UserId;
            inValue.VersionNumber = VersionNumber;
            inValue.FileStream = FileStream;
            PublishUpdateResponse retVal = ((IUpdateProvider)(this)).PublishUpdate(inValue);
        }
        
        public bool IsLive(string key) {
            return base.Channel.IsLive(key);
        }
        
        public Update[] GetUpdateForLocalStore(string key) {
            return base.Channel.GetUpdateForLocalStore(key);
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="Updater.IUpdateProvider")]
    public interface IUpdateProvider {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUpdateProvider/GetLatestVersion", ReplyAction="http://tempuri.org/IUpdateProvider/GetLatestVersionResponse")]
        Update1 GetLatestVersion(UpdateRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUpdateProvider/GetLatestVersionInfo", ReplyAction="http://tempuri.org/IUpdateProvider/GetLatestVersionInfoResponse")]
        UpdateInfo GetLatestVersionInfo(UpdateRequestInfo updateRequest);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUpdateProvider/GetUpdate", ReplyAction="http://tempuri.org/IUpdateProvider/GetUpdateResponse")]
        Update1 GetUpdate(UpdateRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUpdateProvider/PublishUpdate", ReplyAction="http://tempuri.org/IUpdateProvider/PublishUpdateResponse")]
        PublishUpdateResponse PublishUpdate(Update1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUpdateProvider/IsLive", ReplyAction="http://tempuri.org/IUpdateProvider/IsLiveResponse")]
        bool IsLive(string key);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUpdateProvider/GetUpdateForLocalStore", ReplyAction="http://tempuri.org/IUpdateProvider/GetUpdateForLocalStoreResponse")]
        Update[] GetUpdateForLocalStore(string key);
    }
}
