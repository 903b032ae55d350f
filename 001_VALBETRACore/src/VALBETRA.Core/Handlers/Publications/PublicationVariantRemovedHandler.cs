/*
 * Handles a socket event removing a publication variant. Only the variant id is read from the
 * payload, and it is passed to LocalDeleteVariant.
 */
using VALBETRA.Core.Units.Network.Models;
using VALBETRA.Core.Units.Publications.DTO;
using VALBETRA.Core.Units.Publications.Services.Abstractions;
using MvvmCross;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace VALBETRA.Core.Handlers.Publications
{
    public class PublicationVariantRemovedHandler : BaseSocketHandler
    {
        public override async Task HandleMessageAsync(SocketResponseData messageData)
        {
            var variant = ((JToken)messageData.Data).ToObject<VariantIdDTO>();
            // A null payload ends the handler before the service is called.
            if (variant == null)
            {
                return;
            }

            Mvx.IoCProvider.Resolve<IVariantsService>().LocalDeleteVariant(variant.VariantId);
        }
    }
}
