/*
 * Drives the account information pages end to end through WebApplicationFactory<Program>, so
 * requests pass through the real host, its configuration and its in-memory user store. xUnit
 * builds a new instance, and so a new factory, for each test, so edits saved by one test do not
 * carry over to another. Each test signs in as AnId through /sign-in, and the client's cookie
 * handling then sends the auth cookie on later calls. Post builds the multipart form the account
 * controller binds. The tests read the redirect and the rendered HTML to check saved values and
 * errors.
 */
using System.Net;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

namespace Tests;

/// <summary>Showing and saving the signed-in user's account information, through the example host.</summary>
public class AccountTests : IDisposable
{
    /// <summary>
    /// These are the ids of two users seeded by the host's Users configuration. SignIn answers 404
    /// for any id it cannot find.
    /// </summary>
    private const string AnId = "11111111-1111-1111-1111-111111111111";
    private const string BinhId = "22222222-2222-2222-2222-222222222222";
    /// <summary>
    /// The test expects this value in the X-ApplicationId cookie that a successful save sets.
    /// </summary>
    private const string ApplicationId = "6f1c2a9e-3b4d-4c5e-8f70-112233445566";
    private static readonly byte[] Png = Convert.FromBase64String(
        "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4z8AAAAMBAQDJ/pLvAAAAAElFTkSuQmCC");

    private readonly WebApplicationFactory<Program> _factory = new();
    private readonly HttpClient _client;

    public AccountTests()
    {
        // AllowAutoRedirect is off so the tests can inspect the 302 and its Location header
        // instead of following it.
        _client = _factory.CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });
    }

    /// <summary>
    /// Disposing the factory shuts down the in-process server built for this test.
    /// </summary>
    public void Dispose() => _factory.Dispose();

    /// <summary>
    /// A 302 shows the user was found and the cookie issued; an unknown id would give 404 and fail
    /// here.
    /// </summary>
    private async Task SignInAsAn() =>
        Assert.Equal(HttpStatusCode.Redirect, (await _client.GetAsync($"/sign-in/{AnId}")).StatusCode);

    /// <summary>
    /// The defaults make a valid save for AnId. The birthdate is in the dd/MM/yyyy form the page
    /// shows, and returnUrl deliberately lacks a leading slash.
    /// </summary>
    private Task<HttpResponseMessage> Post(string email, string phone, string fileName, byte[] file,
        string userId = AnId, string birthdate = "02/03/1991", string returnUrl = "thong-tin-ca-nhan")
    {
        // Part names match UserAccountInformationViewModel's properties so binding fills them. The
        // AvatarFile part carries fileName, which the refusal cases vary to hit the image check.
        var form = new MultipartFormDataContent
        {
            { new StringContent(userId), "UserId" },
            { new StringContent("an.nguyen"), "UserName" },
            { new StringContent("Le Van Moi"), "Name" },
            { new StringContent(email), "Email" },
            { new StringContent(phone), "PhoneNumber" },
            { new StringContent("9 Hung Vuong"), "Address" },
            { new StringContent("2"), "Gender" },
            { new StringContent(birthdate), "Birthdate" },
            { new StringContent(returnUrl), "returnUrl" },
            { new ByteArrayContent(file), "AvatarFile", fileName }
        };
        return _client.PostAsync("/account-information", form);
    }

    [Fact]
    public async Task Show_SignedInUserInBothViews_AndAsksToSignInOtherwise()
    {
        Assert.Contains("Vui lòng đăng nhập", await _client.GetStringAsync("/tai-khoan"));
        await SignInAsAn();

        var html = await _client.GetStringAsync("/thong-tin-ca-nhan");
        Assert.Contains("value=\"Nguyen Van An\"", html);
        Assert.Contains("value=\"an@example.com\"", html);
        Assert.Contains("value=\"0901000001\"", html);
        // Carriage returns are stripped so the textarea check holds whether the view uses CRLF or
        // LF line endings.
        Assert.Contains(">\n12 Le Loi, Hue</textarea>", html.Replace("\r", ""));
        // The stored gender 1 must tick the radio with id Gender-1.
        Assert.Contains("checked=\"checked\" class=\"form-control mr-2 gender-radio\" id=\"Gender-1\"", html);
        Assert.Contains($"id=\"UserId\" name=\"UserId\" type=\"hidden\" value=\"{AnId}\"", html);
        Assert.Contains("id=\"UserName\" name=\"UserName\" type=\"hidden\" value=\"an.nguyen\"", html);

        var defaultView = await _client.GetStringAsync("/tai-khoan");
        Assert.Contains("value=\"Nguyen Van An\"", defaultView);
        // The default view shows the stored birthdate formatted as dd/MM/yyyy.
        Assert.Contains("value=\"20/05/1990\"", defaultView);
    }

    [Fact]
    public async Task Save_UpdatesUserStoresAvatarAndRenewsSignIn()
    {
        await SignInAsAn();

        var response = await Post("moi@example.com", "0909000009", "anh.png", Png);

        // A save redirects to returnUrl with a slash added, so thong-tin-ca-nhan becomes
        // /thong-tin-ca-nhan.
        Assert.Equal("/thong-tin-ca-nhan", response.Headers.Location?.OriginalString);
        var cookies = string.Join("\n", response.Headers.GetValues("Set-Cookie"));
        // The regex needs at least one character after =, so an emptied cookie, as a sign-out
        // would leave, fails. This proves the sign-in was renewed.
        Assert.Matches(@"\.AspNetCore\.Cookies=[^;]", cookies);
        Assert.Contains($"X-ApplicationId={ApplicationId}", cookies);

        var html = await _client.GetStringAsync("/thong-tin-ca-nhan");
        // The view writes the posted status into a script comparison, and after a save the literal
        // reads success.
        Assert.Contains("if (\"success\" == \"success\")", html);
        Assert.Contains("value=\"Le Van Moi\"", html);
        Assert.Contains("value=\"moi@example.com\"", html);
        Assert.Contains("value=\"0909000009\"", html);
        Assert.Contains("checked=\"checked\" class=\"form-control mr-2 gender-radio\" id=\"Gender-2\"", html);

        var defaultView = await _client.GetStringAsync("/tai-khoan");
        Assert.Contains("value=\"02/03/1991\"", defaultView);
        // The avatar URL is read from the img tag and fetched back through static files, proving
        // the upload was written under the web root with identical bytes.
        var avatarUrl = Regex.Match(defaultView, "<img src=\"(/uploads/[^\"]+\\.png)\"").Groups[1].Value;
        Assert.Equal(Png, await _client.GetByteArrayAsync(avatarUrl));
    }

    [Fact]
    public async Task Save_ChangesOnlyTheSignedInUserKeepsBirthdateLeftEmptyAndTakesSlashedReturnUrl()
    {
        await SignInAsAn();

        // Posts BinhId as UserId and an empty birthdate while signed in as AnId, with a returnUrl
        // that already starts with a slash.
        var response = await Post("moi@example.com", "0909000009", "anh.png", Png, BinhId, "", "/tai-khoan");

        // A slash that is already present is not doubled.
        Assert.Equal("/tai-khoan", response.Headers.Location?.OriginalString);
        var html = await _client.GetStringAsync("/tai-khoan");
        // The new name appears on the signed-in user's page, so the posted UserId was not used to
        // pick the user.
        Assert.Contains("value=\"Le Van Moi\"", html);
        // The empty birthdate leaves the stored 20/05/1990 in place.
        Assert.Contains("value=\"20/05/1990\"", html);
        // Switching to BinhId shows that user kept their own seeded name.
        Assert.Equal(HttpStatusCode.Redirect, (await _client.GetAsync($"/sign-in/{BinhId}")).StatusCode);
        Assert.Contains("value=\"Tran Thi Binh\"", await _client.GetStringAsync("/tai-khoan"));
    }

    /// <summary>
    /// Each row triggers one refusal: an email already held by another user, another user's phone
    /// number, a non-image extension, or a file one byte over 3 MB (3 * 1024 * 1024 + 1 = 3145729
    /// bytes).
    /// </summary>
    [Theory]
    [InlineData("binh@example.com", "0909000009", "anh.png", 1, "EmailUsed")]
    [InlineData("moi@example.com", "0901000002", "anh.png", 1, "PhoneNumberUsed")]
    [InlineData("moi@example.com", "0909000009", "notes.txt", 1, "UploadFileMustBeImage")]
    [InlineData("moi@example.com", "0909000009", "anh.png", 3 * 1024 * 1024 + 1, "FileTooLarge{3MB}")]
    public async Task Save_RefusedLeavesUserUnchangedAndShowsError(string email, string phone, string fileName, int size, string error)
    {
        await SignInAsAn();

        var response = await Post(email, phone, fileName, new byte[size]);

        // Refusals redirect back with the code escaped into the query; for example,
        // FileTooLarge{3MB} becomes FileTooLarge%7B3MB%7D.
        Assert.Equal($"/thong-tin-ca-nhan?error={Uri.EscapeDataString(error)}", response.Headers.Location?.OriginalString);
        var html = await _client.GetStringAsync(response.Headers.Location);
        // The view echoes the error into a script comparison against EmailUsed, so this pattern
        // appears for every error code.
        Assert.Contains($"if (\"{error}\" == \"EmailUsed\")", html);
        // The seeded values are still shown, so a refused save leaves the user unchanged.
        Assert.Contains("value=\"Nguyen Van An\"", html);
        Assert.Contains("value=\"an@example.com\"", html);
    }
}
