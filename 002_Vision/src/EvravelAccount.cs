/// <summary>
/// 客户端当前的账户:邮箱,密码以及登陆状态
/// </summary>
public class EvravelAccount
{
    /// <summary>
    /// 账户邮箱
    /// </summary>
    public string Email { get; set; }

    /// <summary>
    /// 账户密码
    /// </summary>
    public string passwd { get; set; }

    /// <summary>
    /// 当前登陆状态
    /// </summary>
    public AccountState State { get; private set; }

    /// <summary>
    /// 设置登陆状态
    /// </summary>
    public void SetAccountState(AccountState state)
    {
        State = state;
    }
}
