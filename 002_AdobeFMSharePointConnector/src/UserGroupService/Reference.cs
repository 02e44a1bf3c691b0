using System.Xml.Serialization;
using System.ServiceModel;
using System.Diagnostics;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml;
using System.CodeDom.Compiler;
namespace Adobe.FM.SharePoint.Connector.UserGroupService {
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    [DebuggerStepThroughAttribute()]
    public class GetRoleCollectionFromUserResponse {
        [MessageBodyMember(Namespace="http://schemas.microsoft.com/sharepoint/soap/directory/", Name="GetRoleCollectionFromUserResponse", Order=0)]
        public GetRoleCollectionFromUserResponseBody Body;
        public GetRoleCollectionFromUserResponse() {
        }
        public GetRoleCollectionFromUserResponse(GetRoleCollectionFromUserResponseBody Body) {
            this.Body = Body;
        }
    }
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Namespace="http://schemas.microsoft.com/sharepoint/soap/directory/")]
    public class GetRoleCollectionResponseBody {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public System.Xml.XmlElement GetRoleCollectionResult;
        public GetRoleCollectionResponseBody() {
        }
        public GetRoleCollectionResponseBody(System.Xml.XmlElement GetRoleCollectionResult) {
            this.GetRoleCollectionResult = GetRoleCollectionResult;
        }
    }
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    [DebuggerStepThroughAttribute()]
    public class GetRoleInfoRequest {
        [MessageBodyMember(Namespace="http://schemas.microsoft.com/sharepoint/soap/directory/", Name="GetRoleInfo", Order=0)]
        public GetRoleInfoRequestBody Body;
        public GetRoleInfoRequest() {
        }
        public GetRoleInfoRequest(GetRoleInfoRequestBody Body) {
            this.Body = Body;
        }
    }
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Namespace="http://schemas.microsoft.com/sharepoint/soap/directory/")]
    public class GetRoleInfoRequestBody {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string roleName;
        public GetRoleInfoRequestBody() {
        }
        public GetRoleInfoRequestBody(string roleName) {
            this.roleName = roleName;
        }
    }
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    [DebuggerStepThroughAttribute()]
    public class GetRoleInfoResponse {
        [MessageBodyMember(Namespace="http://schemas.microsoft.com/sharepoint/soap/directory/", Name="GetRoleInfoResponse", Order=0)]
        public GetRoleInfoResponseBody Body;
        public GetRoleInfoResponse() {
        }
        public GetRoleInfoResponse(GetRoleInfoResponseBody Body) {
            this.Body = Body;
        }
    }
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    [DebuggerStepThroughAttribute()]
    public class AddRoleRequest {
        [MessageBodyMember(Namespace="http://schemas.microsoft.com/sharepoint/soap/directory/", Name="AddRole", Order=0)]
        public AddRoleRequestBody Body;
        public AddRoleRequest() {
        }
        public AddRoleRequest(AddRoleRequestBody Body) {
            this.Body = Body;
        }
    }
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    [DebuggerStepThroughAttribute()]
    public class AddRoleResponse {
        [MessageBodyMember(Namespace="http://schemas.microsoft.com/sharepoint/soap/directory/", Name="AddRoleResponse", Order=0)]
        public AddRoleResponseBody Body;
        public AddRoleResponse() {
        }
        public AddRoleResponse(AddRoleResponseBody Body) {
            this.Body = Body;
        }
    }
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    [DebuggerStepThroughAttribute()]
    public class AddRoleDefRequest {
        [MessageBodyMember(Namespace="http://schemas.microsoft.com/sharepoint/soap/directory/", Name="AddRoleDef", Order=0)]
        public AddRoleDefRequestBody Body;
        public AddRoleDefRequest() {
        }
        public AddRoleDefRequest(AddRoleDefRequestBody Body) {
            this.Body = Body;
        }
    }
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    [DebuggerStepThroughAttribute()]
    public class AddRoleDefResponse {
        [MessageBodyMember(Namespace="http://schemas.microsoft.com/sharepoint/soap/directory/", Name="AddRoleDefResponse", Order=0)]
        public AddRoleDefResponseBody Body;
        public AddRoleDefResponse() {
        }
        public AddRoleDefResponse(AddRoleDefResponseBody Body) {
            this.Body = Body;
        }
    }
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    [DebuggerStepThroughAttribute()]
    public class UpdateRoleInfoRequest {
        [MessageBodyMember(Namespace="http://schemas.microsoft.com/sharepoint/soap/directory/", Name="UpdateRoleInfo", Order=0)]
        public UpdateRoleInfoRequestBody Body;
        public UpdateRoleInfoRequest() {
        }
        public UpdateRoleInfoRequest(UpdateRoleInfoRequestBody Body) {
            this.Body = Body;
        }
    }
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    [DebuggerStepThroughAttribute()]
    public class UpdateRoleInfoResponse {
        [MessageBodyMember(Namespace="http://schemas.microsoft.com/sharepoint/soap/directory/", Name="UpdateRoleInfoResponse", Order=0)]
        public UpdateRoleInfoResponseBody Body;
        public UpdateRoleInfoResponse() {
        }
        public UpdateRoleInfoResponse(UpdateRoleInfoResponseBody Body) {
            this.Body = Body;
        }
    }
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute]
    public class UpdateRoleInfoResponseBody {
        public UpdateRoleInfoResponseBody() {
        }
    }
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    [DebuggerStepThroughAttribute()]
    public class UpdateRoleDefInfoRequest {
        [MessageBodyMember(Namespace="http://schemas.microsoft.com/sharepoint/soap/directory/", Name="UpdateRoleDefInfo", Order=0)]
        public UpdateRoleDefInfoRequestBody Body;
        public UpdateRoleDefInfoRequest() {
        }
        public UpdateRoleDefInfoRequest(UpdateRoleDefInfoRequestBody Body) {
            this.Body = Body;
        }
    }
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    [DebuggerStepThroughAttribute()]
    public class UpdateRoleDefInfoResponse {
        [MessageBodyMember(Namespace="http://schemas.microsoft.com/sharepoint/soap/directory/", Name="UpdateRoleDefInfoResponse", Order=0)]
        public UpdateRoleDefInfoResponseBody Body;
        public UpdateRoleDefInfoResponse() {
        }
        public UpdateRoleDefInfoResponse(UpdateRoleDefInfoResponseBody Body) {
            this.Body = Body;
        }
    }
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    [DebuggerStepThroughAttribute()]
    public class RemoveRoleRequest {
        [MessageBodyMember(Namespace="http://schemas.microsoft.com/sharepoint/soap/directory/", Name="RemoveRole", Order=0)]
        public RemoveRoleRequestBody Body;
        public RemoveRoleRequest() {
        }
        public RemoveRoleRequest(RemoveRoleRequestBody Body) {
            this.Body = Body;
        }
    }
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    [DebuggerStepThroughAttribute()]
    public class RemoveRoleResponse {
        [MessageBodyMember(Namespace="http://schemas.microsoft.com/sharepoint/soap/directory/", Name="RemoveRoleResponse", Order=0)]
        public RemoveRoleResponseBody Body;
        public RemoveRoleResponse() {
        }
        public RemoveRoleResponse(RemoveRoleResponseBody Body) {
            this.Body = Body;
        }
    }
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    [DebuggerStepThroughAttribute()]
    public class GetUserLoginFromEmailRequest {
        [MessageBodyMember(Namespace="http://schemas.microsoft.com/sharepoint/soap/directory/", Name="GetUserLoginFromEmail", Order=0)]
        public GetUserLoginFromEmailRequestBody Body;
        public GetUserLoginFromEmailRequest() {
        }
        public GetUserLoginFromEmailRequest(GetUserLoginFromEmailRequestBody Body) {
            this.Body = Body;
        }
    }
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    [DebuggerStepThroughAttribute()]
    public class GetRolesAndPermissionsForSiteRequest {
        [MessageBodyMember(Namespace="http://schemas.microsoft.com/sharepoint/soap/directory/", Name="GetRolesAndPermissionsForSite", Order=0)]
        public GetRolesAndPermissionsForSiteRequestBody Body;
        public GetRolesAndPermissionsForSiteRequest() {
        }
        public GetRolesAndPermissionsForSiteRequest(GetRolesAndPermissionsForSiteRequestBody Body) {
            this.Body = Body;
        }
    }
}
