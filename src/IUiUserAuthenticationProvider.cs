namespace GALREVAN.MvcModules.UserAuth
{
    /// <summary>
    /// This is a authentication provider the is shown on the user interface
    /// </summary>
    public interface IUiUserAuthenticationProvider
    {
        /// <summary>
        /// The login view copies these five values into one view model per provider.
        /// </summary>
        string ProviderName { get; set; }

        string Title { get; set; }

        string ImageUrl { get; set; }

        string HandleUrl { get; set; }

        string LogoClass { get; set; }
    }
}
