/*
 * Turns a socket payload with a publication's answer percentages into an
 * AnswerOnPublicationNotification and hands it, with its publication id, to the publication answer
 * service resolved from the MvvmCross container.
 */
using VALBETRA.Core.Units.Network.Models;
using VALBETRA.Core.Units.Publications.DTO;
using VALBETRA.Core.Units.Publications.Services.Abstractions;
using MvvmCross;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace VALBETRA.Core.Handlers.Publications
{
    public class AnswerOnPublicationPercentageHandler : BaseSocketHandler
    {
        public override async Task HandleMessageAsync(SocketResponseData messageData)
        {
            var answers = ((JToken)messageData.Data).ToObject<AnswerOnPublicationNotification>();
            // A payload that converts to null updates nothing.
            if (answers == null)
            {
                return;
            }

            Mvx.IoCProvider.Resolve<IPublicationAnswerService>().UpdatePublicationAnswers(answers.PublicationId, answers);
        }
    }
}
