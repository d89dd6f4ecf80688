/// <summary>
/// 登陆返回结果
/// </summary>
public class LoginResponse
{
    public int LoginResult { get; set; }
    public string ServerMessage { get; set; }
}

/// <summary>
/// 注册返回结果
/// </summary>
public class RegisterResponse
{
    public bool LoginResult { get; set; }
    public string ServerMessage { get; set; }
}

/// <summary>
/// 查询邮箱是否存在的返回结果
/// </summary>
public struct QueryEmailResult
{
    /// <summary>
    /// The lowercase name matches the JSON field; VerifyEmail treats only a status of 1 as
    /// existing.
    /// </summary>
    public int status { get; set; }
}
