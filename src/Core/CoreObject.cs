using System;
using System.IO;

namespace Valdavio.WinApp.Core
{
    /// <summary>
    /// Ядро приложения.
    /// </summary>
    public class CoreObject : IDisposable
    {
        /// <summary>
        /// Volatile, together with the double check under the lock, means at most one instance is
        /// created when several threads hit Instance at once.
        /// </summary>
        private static volatile CoreObject _coreObject;
        private static readonly object _syncDisposeObj = new object();
        private static readonly object _syncSingleton = new object();
        private bool _disposed;

        /// <summary>
        /// Rest api клиент.
        /// </summary>
        public ApiClient ApiClient { get; }

        /// <summary>
        /// Апдейтер приложения.
        /// </summary>
        public AppUpdater AppUpdater { get; }

        /// <summary>
        /// Конфигурация приложения.
        /// </summary>
        public AppConfiguration AppConfiguration { get; private set; }

        /// <summary>
        /// Рабочие файлы приложения.
        /// </summary>
        public string StoragePath { get; }

        /// <summary>
        /// Экземпляр ядра.
        /// </summary>
        public static CoreObject Instance
        {
            get
            {
                if (_coreObject == null)
                {
                    lock (_syncSingleton)
                    {
                        if (_coreObject == null)
                        {
                            _coreObject = new CoreObject();
                        }
                    }
                }

                return _coreObject;
            }
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        private CoreObject()
        {
            // All working files live under %AppData%\Valdavio, which is created on first use.
            StoragePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Valdavio");

            if (!Directory.Exists(StoragePath))
            {
                Directory.CreateDirectory(StoragePath);
            }

            string confFileName = Path.Combine(StoragePath, "conf.dat");

            // Without conf.dat, AppConfiguration stays null and the ApiClient is built with null.
            if (File.Exists(confFileName))
            {
                AppConfiguration = Extensions.BinaryDeSerializeObject<AppConfiguration>(confFileName);
            }


            ApiClient = new ApiClient(AppConfiguration);
            AppUpdater = new AppUpdater(ApiClient);
        }

        /// <summary>
        /// Сохраняет конфигурацию пользователя.
        /// </summary>
        /// <param name="conf">Конфигурация.</param>
        public void SaveAppConfiguration(AppConfiguration conf)
        {
            string confFileName = Path.Combine(StoragePath, "conf.dat");

           

            // A null configuration is ignored. Otherwise the file, this object and the ApiClient
            // are updated together so they agree.
            if (conf != null)
            {
                Extensions.BinarySerializeObject(conf, confFileName);
                AppConfiguration = conf;
                ApiClient.AppConfiguration = conf;
            }
        }

        /// <summary>
        /// Освобождает объект.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Освобождает объект.
        /// </summary>
        /// <param name="disposing"></param>
        private void Dispose(bool disposing)
        {
            // Repeated or concurrent Dispose calls only set the flag once. No resources are
            // released here.
            lock (_syncDisposeObj)
            {
                if (_disposed)
                {
                    return;
                }

                _disposed = true;
            }
        }
    }
}
