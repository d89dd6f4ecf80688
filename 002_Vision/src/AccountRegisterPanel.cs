/// <summary>
/// The panel of the register form.
/// </summary>
public class AccountRegisterPanel : MonoUISingleton<AccountRegisterPanel>
{
}
