/*
 * Turns a raw payload string and its content type into the matching payload model. File payloads
 * also receive a download service. That service is resolved from the MvvmCross IoC container in
 * the static initializer, so it must be registered before this class is first touched.
 */
using VALBETRA.Core.Units.Files.Enums;
using VALBETRA.Core.Units.Files.Interfaces;
using VALBETRA.Core.Units.Messenger.Models.Payloads;
using MvvmCross;
using System;

namespace VALBETRA.Core.Units.Messenger.Factories
{
    public static class MessagePayloadFactory
    {
        private static IDownloadFileService _downloadFileService =
            Mvx.IoCProvider.Resolve<IDownloadFileService>();

        public static IPayload GetPayload(string payload, ContentType type)
        {
            switch (type)
            {
                case ContentType.TEXT:
                    return new TextPayload(payload);
                case ContentType.DATE:
                    return new DatePayload(payload);
                case ContentType.PHOTO:
                    return new PhotoPayload(payload);
                case ContentType.SYSTEM:
                    return new SystemPayload(payload);
                case ContentType.FILE:
                    return new FilePayload(payload, _downloadFileService);
                default:
                    // An unmatched content type throws a plain Exception naming the type, so each
                    // new ContentType member needs its own case here.
                    throw new Exception("Type not found: " + type.ToString());
            }
        }
    }
}
