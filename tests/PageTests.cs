/*
 * Renders each page that needs no signed-in user through WebApplicationFactory<Program>. It checks
 * the HTML for values taken from the query string, cookies and configuration. Get builds a new
 * client for each call and can attach a raw Cookie header, which is how the login test supplies
 * remembered credentials. EnsureSuccessStatusCode makes any non-2xx response fail the test before
 * its HTML is read.
 */
using System.Text;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

namespace Tests;

/// <summary>The pages that need nobody signed in, through the example host.</summary>
public class PageTests : IDisposable
{
    private readonly WebApplicationFactory<Program> _factory = new();

    public void Dispose() => _factory.Dispose();

    private async Task<string> Get(string url, string cookie = null)
    {
        var request = new HttpRequestMessage(HttpMethod.Get, url);
        if (cookie is not null)
        {
            // The header is added verbatim, so the cookies go out exactly as the test joined them,
            // separated by "; ".
            request.Headers.Add("Cookie", cookie);
        }
        // A new client for each call starts with no cookies from earlier calls.
        var response = await _factory.CreateClient().SendAsync(request);
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadAsStringAsync();
    }

    /// <summary>
    /// The login page expects the remembered cookies as Base64 of UTF-8 text; for example, mk123
    /// becomes bWsxMjM=.
    /// </summary>
    private static string Base64(string text) => Convert.ToBase64String(Encoding.UTF8.GetBytes(text));

    /// <summary>
    /// The box should be ticked only when both cookies are sent. The username should appear
    /// whenever its cookie is sent, and the password never.
    /// </summary>
    [Theory]
    [InlineData("an.nguyen", "mk123", true)]
    [InlineData(null, null, false)]
    [InlineData("an.nguyen", null, false)]
    [InlineData(null, "mk123", false)]
    public async Task Login_FillsRememberedUserNameButNeverPasswordErrorReturnUrlAndProviders(string username, string password, bool ticked)
    {
        var cookies = new List<string>();
        if (username is not null) cookies.Add("username=" + Base64(username));
        if (password is not null) cookies.Add("password=" + Base64(password));

        // The query's + decodes to a space, so the error alert shows the words separated by
        // spaces, and returnUrl /x should land in the hidden ReturnUrl field.
        var html = await Get("/dang-nhap?error=Sai+mat+khau&returnUrl=/x", cookies.Count > 0 ? string.Join("; ", cookies) : null);

        // Builds the exact input markup. A null value means the markup has no value attribute,
        // which is how the password field is checked to stay empty.
        string Field(string name, string type, string value) =>
            $"name=\"{name}\" type=\"{type}\" class=\"form-control\"" + (value is null ? " />" : $" value=\"{value}\" />");
        Assert.Contains(Field("Username", "text", username), html);
        Assert.Contains(Field("Password", "password", null), html);
        Assert.Equal(ticked, html.Contains("checked=\"checked\""));
        Assert.Contains("<div class=\"alert alert-danger\">Sai mat khau</div>", html);
        Assert.Contains("name=\"ReturnUrl\" value=\"/x\"", html);
        // The login page should list the host's configured sign-in providers, this link among
        // them.
        Assert.Contains("href=\"/sso/login\"", html);
    }

    [Fact]
    public async Task Register_TicksMaleAndShowsError()
    {
        var html = await Get("/dang-ky?error=Trung+ten");

        // With no input, the Gender-1 option should be ticked.
        Assert.Contains("<input checked=\"checked\" id=\"Gender-1\"", html);
        Assert.Contains("<div class=\"alert alert-danger\">Trung ten</div>", html);
    }

    [Fact]
    public async Task ForgotPassword_ShowsMessagesAndLoginLink()
    {
        // A success message and an error sent together should both be shown.
        var html = await Get("/quen-mat-khau?success=Da+gui&error=Khong+co+email");

        Assert.Contains("<div class=\"alert alert-success\">Da gui</div>", html);
        Assert.Contains("<div class=\"alert alert-danger\">Khong co email</div>", html);
        Assert.Contains("href=\"/dang-nhap\"", html);
    }

    [Fact]
    public async Task PasswordRecovery_ShowsError()
    {
        var html = await Get("/khoi-phuc-mat-khau?error=Het+han");

        Assert.Contains("<div class=\"alert alert-danger\">Het han</div>", html);
    }

    [Fact]
    public async Task ChangePassword_ShowsTitleAndError()
    {
        // The page title is taken from the title query parameter.
        var html = await Get("/doi-mat-khau?title=Doi+ngay&error=Sai+mat+khau");

        Assert.Contains("<h3 class=\"text-primary text-center\">Doi ngay</h3>", html);
        Assert.Contains("<div class=\"alert alert-danger\">Sai mat khau</div>", html);
    }

    [Fact]
    public async Task CooperativeRegister_ListsEachTypeInItsSelectAndProvince60Districts()
    {
        var html = await Get("/dang-ky-hop-tac-xa");
        // Cuts the HTML from the select's opening tag to its first closing tag, so each check sees
        // only that list. A missing select makes IndexOf return -1, and the range then throws.
        string Select(string id) => html[html.IndexOf($"<select id=\"{id}\"")..html.IndexOf("</select>", html.IndexOf($"<select id=\"{id}\""))];

        Assert.Contains("Hop tac xa", Select("EnterpriseType"));
        Assert.Contains("Doanh nghiep tu nhan", Select("EnterpriseType"));
        // Each category should appear only in the select for its own type.
        Assert.DoesNotContain("Nong san", Select("EnterpriseType"));
        Assert.Contains("Nong san", Select("BusinessIndustry"));
        Assert.DoesNotContain("Thuy san", Select("BusinessIndustry"));
        Assert.Contains("Thuy san", Select("ActivityField"));
        Assert.DoesNotContain("Hop tac xa", Select("ActivityField"));
        // Kilogam must appear nowhere on the page, so categories outside the three listed types
        // are left out.
        Assert.DoesNotContain("Kilogam", html);
        // Only districts of the province named in the test are listed, and a district from another
        // province must be absent.
        Assert.Contains("Thanh pho Phan Thiet", Select("District"));
        Assert.Contains("Huyen Tuy Phong", Select("District"));
        Assert.DoesNotContain("Quan Ba Dinh", html);
        Assert.Contains("href=\"/dang-nhap\"", html);
    }

    [Fact]
    public async Task SideBar_LinksToAccountPages()
    {
        var html = await Get("/menu-tai-khoan");

        // The sidebar should link to both the account information page and the change-password
        // page.
        Assert.Contains("href=\"/thong-tin-ca-nhan\"", html);
        Assert.Contains("href=\"/doi-mat-khau\"", html);
    }
}
