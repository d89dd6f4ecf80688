/// <summary>
/// 账户的登陆状态
/// </summary>
public enum AccountState
{
    未登录,
    注册中,
    登陆中,
    登陆成功,
}
