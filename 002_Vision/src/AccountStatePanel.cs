/// <summary>
/// The panel of the signed-in account.
/// </summary>
public class AccountStatePanel : MonoUISingleton<AccountStatePanel>
{
}
