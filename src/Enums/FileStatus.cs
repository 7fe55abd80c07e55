namespace CopyDamagedData.Enums
{
    /// <summary>
    /// Статусы файлов для копирования
    /// </summary>
    public enum FileStatus : int
    {
        /// <summary>
        /// В ожидании
        /// </summary>
        Wait = 1,

        /// <summary>
        /// Копируется
        /// </summary>
        Copying = 2,

        /// <summary>
        /// Скопирован
        /// </summary>
        Finished = 3,

        /// <summary>
        /// в процессе копирования ошибка
        /// </summary>
        Error = 4,

        /// <summary>
        /// Остановлен пользователем
        /// </summary>
        Stopped = 5,
    }
}
