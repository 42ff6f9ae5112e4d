using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using Valdavio.WinApp.Properties;

namespace Valdavio.WinApp.Core
{
    /// <summary>
    /// Rest api клиент.
    /// </summary>
    public class ApiClient
    {
        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="conf">Конфигурация пользователя.</param>
        public ApiClient(AppConfiguration conf)
        {
            AppConfiguration = conf;
        }

        /// <summary>
        /// Конфигурация пользователя.
        /// </summary>
        public AppConfiguration AppConfiguration { get; set; }

        /// <summary>
        /// Отправляет логин и пароль сервису.
        /// </summary>
        /// <returns>Ответ сервиса: параметр: значение.</returns>
        public Dictionary<string, string> Echo()
        {
            var fields = new NameValueCollection();

            if (AppConfiguration != null)
            {
                fields.Add("login", AppConfiguration.Login);
                fields.Add("password", AppConfiguration.Password);
            }

            using (WebClient webClient = new WebClient())
            {
                byte[] answer = webClient.UploadValues(Settings.Default.ServerUrl + "api/echo", fields);
                return Encoding.UTF8.GetString(answer).ParseJson();
            }
        }
    }
}
