namespace Valdavio.WinApp.Core
{
    /// <summary>
    /// Конфигурация пользователя.
    /// </summary>
    public class AppConfiguration
    {
        /// <summary>
        /// Логин.
        /// </summary>
        public string Login { get; set; }

        /// <summary>
        /// Пароль.
        /// </summary>
        public string Password { get; set; }
    }
}
