using CommonLibrary.BaseClasses;
using System.ComponentModel;

namespace CopyDamagedData
{
    /// <summary>
    /// Создаем настройки приложения
    /// </summary>
    public class Settings : BaseSettings<Settings>
    {
        /// <summary>
        /// Выбранная настройка копирования
        /// </summary>
        [DefaultValue(0)]
        public int SelectedPreset { get; set; }

        /// <summary>
        /// True when no stored value exists, which marks the first launch.
        /// </summary>
        [DefaultValue(true)]
        public bool FirstStart { get; set; }

        public Settings()
            : base("")
        { }
    }
}
