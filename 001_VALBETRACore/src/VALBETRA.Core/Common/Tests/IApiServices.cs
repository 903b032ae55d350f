using VALBETRA.Core.Units.Authorization.API.Interfaces;

namespace VALBETRA.Core.Common.Tests
{
    /// <summary>
    /// The API services that the tests' setup resolves through the container.
    /// </summary>
    public interface IApiServices
    {
        IAuthorizationApiService AuthorizationApiService { get; }

        Units.ProfileInformation.API.Interfaces.IProfileApiService ProfileApiService { get; }

        ITokenApiService TokenApiService { get; }

        Units.Associations.API.Interfaces.IAssociationsApiService AssociationsApiService { get; }

        Units.Publications.API.Interfaces.IPublicationsApiService PublicationsApiService { get; }
    }
}
