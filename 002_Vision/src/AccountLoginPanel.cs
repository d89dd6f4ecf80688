/// <summary>
/// The panel of the sign-in form.
/// </summary>
public class AccountLoginPanel : MonoUISingleton<AccountLoginPanel>
{
}
