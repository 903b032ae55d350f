/*
 * Handles a socket event adding a publication variant by giving the parsed variant data to the
 * variants service's LocalAddVariant.
 */
using VALBETRA.Core.Units.Network.Models;
using VALBETRA.Core.Units.Publications.DTO;
using VALBETRA.Core.Units.Publications.Services.Abstractions;
using MvvmCross;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace VALBETRA.Core.Handlers.Publications
{
    public class PublicationVariantAddedHandler : BaseSocketHandler
    {
        public override async Task HandleMessageAsync(SocketResponseData messageData)
        {
            var variantData = ((JToken)messageData.Data).ToObject<PublicationVariantData>();
            if (variantData == null)
            {
                return;
            }

            // Id is set from VariantId before the call, so the data carries the variant's id in
            // both fields.
            variantData.Id = variantData.VariantId;
            Mvx.IoCProvider.Resolve<IVariantsService>().LocalAddVariant(variantData);
        }
    }
}
