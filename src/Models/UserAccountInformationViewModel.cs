/*
 * Holds the account page's profile fields and, on save, the posted form. The tests post fields
 * under these exact names, so binding fills them by name. Birthdate stays a string, for example
 * 20/05/1990, and AvatarFile carries the uploaded image.
 */
using System;
using Microsoft.AspNetCore.Http;
using GALREVAN.Framework.MvcModules;

namespace GALREVAN.MvcModules.UserAuth.Models;

public class UserAccountInformationViewModel : ModuleViewModel
{
    public Guid UserId { get; set; }
    public string UserName { get; set; }
    public string Name { get; set; }
    public string Email { get; set; }
    public string PhoneNumber { get; set; }
    public string Birthdate { get; set; }
    public int? Gender { get; set; }
    public Guid? GroupId { get; set; }
    public string GroupName { get; set; }
    public string GroupType { get; set; }
    public string Address { get; set; }
    public string AvatarUrl { get; set; }
    public IFormFile AvatarFile { get; set; }
    public string ErrorMessage { get; set; }
}
