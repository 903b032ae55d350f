/*
 * Holds one attached file for a publication being edited: its link, display name and document
 * type, each raising change notifications. It can be built from an existing file record, a
 * publication file, or a file picked on the device, and ToPublicationFile turns it back into a
 * PublicationFile for sending. Deletion is not done here but published through the messenger.
 */
using System.Windows.Input;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Files.Models;
using VALBETRA.Core.Units.Publications.Models.Messages;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using System;
using Xamarin.Essentials;

namespace VALBETRA.Core.Units.Publications.Models.POCO
{
    public class PublicationFilePOCO : MvxNotifyPropertyChanged
    {
        private DocumentType _type = new DocumentType();
        private string _name;
        private string _fileLink;

        public PublicationFilePOCO() { }

        public PublicationFilePOCO(File file, string name)
        {
            // A null argument leaves an empty object with null link and name and the
            // default-constructed type.
            if (file == null)
                return;

            FileLink = file.Link;
            Name = name;
            Type = file.DocumentType;
        }

        public PublicationFilePOCO(PublicationFile file)
        {
            if (file == null)
                return;

            FileLink = file.Link;
            Name = file.Name;
            Type = file.DocumentType;
        }

        public PublicationFilePOCO(FileResult file)
        {
            if (file == null)
                return;

            try
            {
                FileLink = file.FullPath;
                Name = file.FileName;

                // The type is detected from the path; if detection does not succeed, Type keeps
                // its default.
                var type = file.FullPath.GetFileType();
                if(type.OperationSucceeded)
                {
                    Type = type.Result;
                }
            }
            catch (Exception ex)
            {
                // Any exception is only written to the console, leaving whatever fields were set
                // before it was thrown.
                Console.WriteLine(ex);
            }
        }

        public DocumentType Type
        {
            get => _type;
            set => SetProperty(ref _type, value);
        }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public string FileLink
        {
            get => _fileLink;
            set => SetProperty(ref _fileLink, value);
        }

        private MvxCommand _deleteFileCommand;
        public ICommand DeleteFileCommand =>
            _deleteFileCommand ??= (_deleteFileCommand = new MvxCommand(() =>
                {
                    Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new DeleteFileMessage(this, this));
                }));

        public PublicationFile ToPublicationFile() => new PublicationFile(FileLink, Name, false, Type);
    }
}
