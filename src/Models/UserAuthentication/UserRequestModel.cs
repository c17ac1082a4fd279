/*
 * UserRequestModel is an empty type with no members to bind.
 */
namespace GALREVAN.MvcModules.UserAuth.Models.UserAuthentication;

public class UserRequestModel;
