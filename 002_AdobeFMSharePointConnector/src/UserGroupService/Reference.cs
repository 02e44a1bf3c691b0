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
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Namespace="http://schemas.microsoft.com/sharepoint/soap/directory/")]
    public class GetRoleCollectionFromUserResponseBody {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public System.Xml.XmlElement GetRoleCollectionFromUserResult;
        public GetRoleCollectionFromUserResponseBody() {
        }
        public GetRoleCollectionFromUserResponseBody(System.Xml.XmlElement GetRoleCollectionFromUserResult) {
            this.GetRoleCollectionFromUserResult = GetRoleCollectionFromUserResult;
        }
    }
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Namespace="http://schemas.microsoft.com/sharepoint/soap/directory/")]
    public class GetRoleInfoResponseBody {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public System.Xml.XmlElement GetRoleInfoResult;
        public GetRoleInfoResponseBody() {
        }
        public GetRoleInfoResponseBody(System.Xml.XmlElement GetRoleInfoResult) {
            this.GetRoleInfoResult = GetRoleInfoResult;
        }
    }
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Namespace="http://schemas.microsoft.com/sharepoint/soap/directory/")]
    public class AddRoleRequestBody {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string roleName;
        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string description;
        [DataMemberAttribute(Order=2)]
        public int permissionMask;
        public AddRoleRequestBody() {
        }
        public AddRoleRequestBody(string roleName, string description, int permissionMask) {
            this.roleName = roleName;
            this.description = description;
            this.permissionMask = permissionMask;
        }
    }
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute]
    public class AddRoleResponseBody {
        public AddRoleResponseBody() {
        }
    }
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Namespace="http://schemas.microsoft.com/sharepoint/soap/directory/")]
    public class AddRoleDefRequestBody {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string roleName;
        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string description;
        [DataMemberAttribute(Order=2)]
        public ulong permissionMask;
        public AddRoleDefRequestBody() {
        }
        public AddRoleDefRequestBody(string roleName, string description, ulong permissionMask) {
            this.roleName = roleName;
            this.description = description;
            this.permissionMask = permissionMask;
        }
    }
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute]
    public class AddRoleDefResponseBody {
        public AddRoleDefResponseBody() {
        }
    }
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Namespace="http://schemas.microsoft.com/sharepoint/soap/directory/")]
    public class UpdateRoleInfoRequestBody {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string oldRoleName;
        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string roleName;
        [DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string description;
        [DataMemberAttribute(Order=3)]
        public int permissionMask;
        public UpdateRoleInfoRequestBody() {
        }
        public UpdateRoleInfoRequestBody(string oldRoleName, string roleName, string description, int permissionMask) {
            this.oldRoleName = oldRoleName;
            this.roleName = roleName;
            this.description = description;
            this.permissionMask = permissionMask;
        }
    }
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Namespace="http://schemas.microsoft.com/sharepoint/soap/directory/")]
    public class UpdateRoleDefInfoRequestBody {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string oldRoleName;
        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string roleName;
        [DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string description;
        [DataMemberAttribute(Order=3)]
        public ulong permissionMask;
        public UpdateRoleDefInfoRequestBody() {
        }
        public UpdateRoleDefInfoRequestBody(string oldRoleName, string roleName, string description, ulong permissionMask) {
            this.oldRoleName = oldRoleName;
            this.roleName = roleName;
            this.description = description;
            this.permissionMask = permissionMask;
        }
    }
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute]
    public class UpdateRoleDefInfoResponseBody {
        public UpdateRoleDefInfoResponseBody() {
        }
    }
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Namespace="http://schemas.microsoft.com/sharepoint/soap/directory/")]
    public class RemoveRoleRequestBody {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string roleName;
        public RemoveRoleRequestBody() {
        }
        public RemoveRoleRequestBody(string roleName) {
            this.roleName = roleName;
        }
    }
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute]
    public class RemoveRoleResponseBody {
        public RemoveRoleResponseBody() {
        }
    }
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Namespace="http://schemas.microsoft.com/sharepoint/soap/directory/")]
    public class GetUserLoginFromEmailRequestBody {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public System.Xml.XmlElement emailXml;
        public GetUserLoginFromEmailRequestBody() {
        }
        public GetUserLoginFromEmailRequestBody(System.Xml.XmlElement emailXml) {
            this.emailXml = emailXml;
        }
    }
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute]
    public class GetRolesAndPermissionsForSiteRequestBody {
        public GetRolesAndPermissionsForSiteRequestBody() {
        }
    }
}
