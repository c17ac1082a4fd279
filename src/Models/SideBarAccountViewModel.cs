/*
 * Sidebar component model; PagesController sends it with ViewMvc null.
 */
namespace GALREVAN.MvcModules.UserAuth.Models;

public class SideBarAccountViewModel
{
    public string ViewMvc { get; set; }
}
