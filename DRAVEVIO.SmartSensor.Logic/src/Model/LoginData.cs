namespace DRAVEVIO.SmartSensor.Logic.Model
{
    /// <summary>
    /// Login data that holds login credentials.
    /// </summary>
    public class LoginData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LoginData"/> data model.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        public LoginData(string username, string password)
        {
            Username = username;
            // The password is held as plain text for as long as this object lives.
            Password = password;
        }

        /// <summary>
        /// Gets the username.
        /// </summary>
        /// <value>
        /// The username.
        /// </value>
        public string Username { get; private set; }

        /// <summary>
        /// Gets the password.
        /// </summary>
        /// <value>
        /// The password.
        /// </value>
        public string Password { get; private set; }
    }
}
