using UnityEngine;
using Svelto.ServiceLayer;

/// <summary>
/// Registers which service request class serves each request interface, and with which dependency
/// type where one is given. Requests without a third type take no injected dependency.
/// </summary>
internal sealed class ServiceRelationRegistry : ServiceRequestFactory, ServiceHub
{
	public ServiceRelationRegistry()
	{
		this.AddRelation<InviteRequest, InviteServiceRequest, InviteDependency>();
		this.AddRelation<FriendRequest, FriendServiceRequest, string>();
		this.AddRelation<StatusRequest, StatusServiceRequest, StatusDependency>();
		this.AddRelation<GroupRequest, GroupServiceRequest, GroupDependency>();
		this.AddRelation<SearchRequest, SearchServiceRequest, SearchDependency>();
		this.AddRelation<NameListRequest, NameListServiceRequest>();
		this.AddRelation<UserLookupRequest, UserLookupServiceRequest, string>();
		this.AddRelation<NameRemovalRequest, NameRemovalServiceRequest, string>();
		this.AddRelation<AvatarRequest, AvatarServiceRequest>();
		this.AddRelation<BlockRequest, BlockServiceRequest>();
	}
}
