using System.Collections.Generic;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.ProfileInformation.Enums;
using VALBETRA.Core.Units.ProfileInformation.Models.UserTransport;

namespace VALBETRA.Core.Units.ProfileInformation.API.Interfaces
{
    /// <summary>
    /// Vehicle create, read, update and delete, plus paged lookup of brands, models and colours.
    /// The search calls default to page 0 with 20 records, so callers that omit paging get only the
    /// first 20. Brands are filtered by TransportType and models by brandId. AddCar returns the
    /// added Transport. EditCar relies on carUserId being set, and DeleteCar takes the car id as a
    /// string.
    /// </summary>
    public interface ITransportApiService
    {
        /// <summary>
        /// Gets all user vehicles from the server
        /// </summary>
        /// <returns>User transport or error code</returns>
        Task<TryApiResult<List<Transport>>> GetUserCars();

        /// <summary>
        /// Adds a car to the server
        /// </summary>
        /// <param name="transport">Filled transport</param>
        /// <returns>Added transport or error code</returns>
        Task<TryApiResult<Transport>> AddCar(Transport transport);

        /// <summary>
        /// Edits the user's car
        /// </summary>
        /// <param name="transport">Edited field must have carUserId</param>
        /// <returns>Request status</returns>
        Task<TryApiResult<ResponseStatus>> EditCar(Transport transport);
        
        /// <summary>
        /// Deletes a car on the server
        /// </summary>
        /// <param name="userCarId">ID of the car to be deleted</param>
        /// <returns>Request status</returns>
        Task<TryApiResult<ResponseStatus>> DeleteCar(string userCarId);

        /// <summary>
        /// Searching for transport brand
        /// </summary>
        /// <param name="name">Filter by brand name</param>
        /// <param name="transportType">Filter by transport type</param>
        /// <param name="page">Page number</param>
        /// <param name="count">Number of records in response</param>
        /// <returns>Transport brand or error code</returns>
        Task<TryApiResult<PageableResponse<TransportBrand>>> SearchCarBrands(
            string name,
            TransportType transportType,
            int page = 0, int count = 20);

        /// <summary>
        /// Search for transport brand models
        /// </summary>
        /// <param name="name">Filter by brand name</param>
        /// <param name="brandId">Filter byu brand id</param>
        /// <param name="page">Page number</param>
        /// <param name="count">Number of records in response</param>
        /// <returns>Transport models or error code</returns>
        Task<TryApiResult<PageableResponse<TransportModel>>> SearchCarModels(
            string name,
            string brandId,
            int page = 0, int count = 20);

        /// <summary>
        /// Search for vehicle colors
        /// </summary>
        /// <param name="name">Name of transport color</param>
        /// <param name="page">Page number</param>
        /// <param name="count">Number of records on the page</param>
        /// <returns>Transport color or error code</returns>
        Task<TryApiResult<PageableResponse<TransportColor>>> SearchCarColors(
            string name,
            int page = 0, int count = 20);
        }
    }
