/*
 * Gives tests one object that holds the API services. Creating ApiServices builds
 * InternalApiServices, whose constructor runs TestsSetup to fill the static ServiceLocator and
 * then resolves each API interface from it into a property. The locator is static, so every new
 * instance registers again and overwrites the shared entries.
 */
using System;
using VALBETRA.Core.Units.Associations.API.Implementation;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Authorization.API.Implementation;
using VALBETRA.Core.Units.Authorization.API.Interfaces;
using VALBETRA.Core.Units.Network.Rest.Services;
using VALBETRA.Core.Units.Publications.API.Implementation;
using VALBETRA.Core.Units.Publications.API.Interfaces;

namespace VALBETRA.Core.Common.Tests
{
    public class ApiServices
    {
        public IApiServices Services { get; private set; }

        public ApiServices()
        {
            Services = new InternalApiServices();
        }

        internal class InternalApiServices : IApiServices
        {
            /// <summary>
            /// Only Setup reads this, and Setup runs only from the constructor, so it allows a
            /// single run per instance.
            /// </summary>
            bool Inited = false;

            public InternalApiServices()
            {
                Setup();
            }

            void Setup()
            {
                // Any exception, such as a missing registration reported by Resolve, is swallowed.
                // Properties resolved before the failure keep their values, later ones stay null,
                // and Inited stays false.
                try
                {
                    if (!Inited)
                    {
                        var testsSetup = new TestsSetup();

                        testsSetup.Setup();

                        AuthorizationApiService = ServiceLocator.Resolve<IAuthorizationApiService>();
                        ProfileApiService = ServiceLocator.Resolve<Units.ProfileInformation.API.Interfaces.IProfileApiService>();
                        TokenApiService = ServiceLocator.Resolve<ITokenApiService>();
                        AssociationsApiService = ServiceLocator.Resolve<Units.Associations.API.Interfaces.IAssociationsApiService>();
                        PublicationsApiService = ServiceLocator.Resolve<Units.Publications.API.Interfaces.IPublicationsApiService>();
                        Inited = true;
                    }
                }
                catch (Exception)
                {
                }
            }

            public IAuthorizationApiService AuthorizationApiService { get; private set; }

            public Units.ProfileInformation.API.Interfaces.IProfileApiService ProfileApiService { get; private set; }

            public ITokenApiService TokenApiService { get; private set; }

            public Units.Associations.API.Interfaces.IAssociationsApiService AssociationsApiService { get; private set; }

            public Units.Publications.API.Interfaces.IPublicationsApiService PublicationsApiService { get; private set; }
        }
    }
}
