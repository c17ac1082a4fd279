// Stand-in for the portal management library (GALREVAN.PortalMng), which cannot be had here.
namespace GALREVAN.PortalMng.Business.Models;

public class WebPortalSetting
{
    public string LoginPageUrl { get; set; }

    public string AccountProfileEditUrl { get; set; }
}
