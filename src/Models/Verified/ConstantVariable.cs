/*
 * Shared string constants: a verification endpoint address and three action names, "upload",
 * "login" and "submit".
 */
namespace GALREVAN.MvcModules.UserAuth.Models.Verified
{
    public static class ConstantVariable
    {
        public const string VerifyUrl = "https://www.google.com/recaptcha/api/siteverify";
        public const string UploadAction = "upload";
        public const string LoginAction = "login";
        public const string SubmitAction = "submit";
    }
}
