/// <summary>
/// Three outcomes for a platform operation: success, failure, or already logged in.
/// </summary>
public enum PlatformResult
{
    Successed,
    Failed,
    AlreadyLoggedIn
}
