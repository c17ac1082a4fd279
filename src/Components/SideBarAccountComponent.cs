/*
 * Renders the account sidebar using the view path carried on the model. When that path is null or
 * empty it falls back to the default sidebar view, writing the fallback back into the model so the
 * view sees the path it was rendered with.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using GALREVAN.MvcModules.UserAuth.Models;
using GALREVAN.MvcModules.UserAuth.Models.UserAuthentication;

namespace GALREVAN.MvcModules.UserAuth.Components;

public class SideBarAccountComponent : ViewComponent
{
    public async Task<IViewComponentResult> InvokeAsync(SideBarAccountViewModel viewModel)
    {
        if (String.IsNullOrEmpty(viewModel.ViewMvc))
        {
            viewModel.ViewMvc = "~/Views/PortalModules/SideBarAccount/SideBarAccount.cshtml";
        }

        return View(viewModel.ViewMvc, viewModel);
    }
}
