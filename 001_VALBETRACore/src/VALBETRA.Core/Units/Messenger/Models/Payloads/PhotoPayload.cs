/*
 * Bindable photo attachment built from JSON. It exposes the image URL and description, a bound
 * command that records whether the image has loaded, and a height-to-width coefficient that the
 * view uses to size the image, clamped to a fixed range.
 */
using VALBETRA.Core.Units.Messenger.Models.FilePayloads;
using Microsoft.Extensions.Logging;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using System;

namespace VALBETRA.Core.Units.Messenger.Models.Payloads
{
    public class PhotoPayload : MvxNotifyPropertyChanged, IPayload
    {
        /// <summary>
        /// Used whenever the payload has no usable dimensions.
        /// </summary>
        public float HeightCoefficient { get; set; } = 0.65f;

        public PhotoPayload()
        {
            ImageLoadedCommand = new MvxCommand<bool>(isLoaded =>
            {
                IsLoaded = isLoaded;
            });
        }

        /// <summary>
        /// The command is created first, so it exists even if the JSON fails to parse. A parse
        /// failure is logged and leaves ImageUrl, Description and the default coefficient as they
        /// are.
        /// </summary>
        public PhotoPayload(string payload)
        {
            try
            {
                ImageLoadedCommand = new MvxCommand<bool>(isLoaded =>
                {
                    IsLoaded = isLoaded;
                });

                RawPayload = payload;
                var filePayload = JsonConvert.DeserializeObject<PhotoPayloadDTO>(payload);

                ImageUrl = filePayload.Code;

                Description = filePayload.Description;
                SetHeightCoefficient(filePayload.Width, filePayload.Height);
            }
            catch(Exception ex)
            {
                var _logger = Mvx.IoCProvider.Resolve<Microsoft.Extensions.Logging.ILogger<PhotoPayload>>();
                _logger.LogError(ex, "Constructor");
            }
        }

        public string Name => nameof(PhotoPayload);

        public string ImageUrl { get; set; }

        public string Description { get; set; }

        public string RawPayload { get; set; }

        /// <summary>
        /// A plain property: changes made through ImageLoadedCommand raise no change notification.
        /// </summary>
        public bool IsLoaded { get; set; }

        public MvxCommand<bool> ImageLoadedCommand { get; }

        public string GetTextString() => Description;

        /// <summary>
        /// Ignores later payload changes; the photo keeps what the constructor read.
        /// </summary>
        public void Update(string payload)
        {

        }

        /// <summary>
        /// Rejects a missing dimension or one below 0.1. The ratio is then clamped to between 0.5
        /// and 1.5 and rounded to two decimals. For example, 800 wide and 600 high gives 0.75,
        /// while 400 wide and 1000 high gives 2.5, which is clamped to 1.5.
        /// </summary>
        private void SetHeightCoefficient(float? width, float? height)
        {
            if (width == null || width < 0.1 ||
                height == null || height < 0.1)
                return;

            var coefficient = (float)height.Value / width;
            var roundedCoefficient = coefficient > 1.5f ? 1.5f : coefficient < 0.5f ? 0.5f : coefficient.Value;

            HeightCoefficient = (float)Math.Round(roundedCoefficient, 2);
        }
    }
}
