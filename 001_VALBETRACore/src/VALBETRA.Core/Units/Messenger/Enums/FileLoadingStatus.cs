namespace VALBETRA.Core.Units.Messenger.Enums
{
    /// <summary>
    /// Статусы загрузки файлов.
    /// </summary>
    public enum FileLoadingStatus
    {
        /// <summary>
        /// Отправка файла на сервер.
        /// </summary>
        Uploading,

        /// <summary>
        /// Ошибка загрузки файло на сервер.
        /// </summary>
        UploadingFailed,

        /// <summary>
        /// Файл не загружен
        /// </summary>
        NotLoaded,

        /// <summary>
        /// Загрузка файла
        /// </summary>
        Downloading,

        /// <summary>
        /// Ошибка при скачивании файла.
        /// </summary>
        DownloadingFailed,

        /// <summary>
        /// Файл загружен
        /// </summary>
        Loaded
    }
}
